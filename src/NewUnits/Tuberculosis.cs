/*
 * Enemy unit that only loads its lives, attack, defense, teleport weight, speed, oxygen addition
 * and lives attack from config. All other behaviour comes from EnemyUnit.
 */
namespace NewUnits
{
    public class Tuberculosis : EnemyUnit
    {
        protected override void Awake()
        {
            lives = Global.Config.Units.Tuberculosis.lives;
            attack = Global.Config.Units.Tuberculosis.attack;
            defense = Global.Config.Units.Tuberculosis.defense;
            teleportWeight = Global.Config.Units.Tuberculosis.teleportWeight;
            speed = Global.Config.Units.Tuberculosis.speed;
            oxygenAddition = Global.Config.Units.Tuberculosis.oxygenAddition;
            livesAttack = Global.Config.Units.Tuberculosis.livesAttack;
			
            base.Awake();
        }





    }
}
