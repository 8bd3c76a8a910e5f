/*
 * Enemy unit with config stats that ignores electric shocks and takes building damage from every
 * source except shooting buildings flagged isLevelA.
 */
using NewUnits;
using Bonuses;
using Buildings;
using UnityEngine;

namespace NewUnits
{
    public class Volt : EnemyUnit
    {
        protected override void Awake()
        {
            lives = Global.Config.Units.Volt.lives;
            attack = Global.Config.Units.Volt.attack;
            defense = Global.Config.Units.Volt.defense;
            teleportWeight = Global.Config.Units.Volt.teleportWeight;
            speed = Global.Config.Units.Volt.speed;
            oxygenAddition = Global.Config.Units.Volt.oxygenAddition;
            livesAttack = Global.Config.Units.Volt.livesAttack;
			
            base.Awake();
        }

        public override void HitByBuilding(float _damage, Building _building)
        {
            // A building that is not a ShootingBuilding casts to null and always deals damage. A
            // shooting building deals damage only when isLevelA is false.
            var building = _building as ShootingBuilding;
            if (building == null || (building != null && !building.isLevelA)) base.HitByBuilding(_damage, _building);
        }

        /// <summary>
        /// Both shock entry points are empty, so no shock damage or effect reaches this unit.
        /// </summary>
        public override void HitByElectricShock(float _duration, float _damage, Bonus _shock) {}

        protected override void OnHitByElectricShock(float _damage, Bonus _shock) {}
    }
}
