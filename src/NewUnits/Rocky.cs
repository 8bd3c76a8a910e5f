/*
 * Enemy unit that, while alive, scans for defenders every frame, kills each one that enters its
 * radius and keeps walking. It ignores being registered for attack and counts the hits it takes.
 */
namespace NewUnits
{
    public class Rocky : EnemyUnit
    {
        protected override void Awake()
        {
            lives = Global.Config.Units.Rocky.lives;
            attack = Global.Config.Units.Rocky.attack;
            defense = Global.Config.Units.Rocky.defense;
            teleportWeight = Global.Config.Units.Rocky.teleportWeight;
            speed = Global.Config.Units.Rocky.speed;
            oxygenAddition = Global.Config.Units.Rocky.oxygenAddition;
            livesAttack = Global.Config.Units.Rocky.livesAttack;
			
            base.Awake();
        }

        public override void Man_Update()
        {
            base.Man_Update();
            if (state == UnitState.Dead) return;

            FindNearbyEnemyUnits();
        }

        /// <summary>
        /// Empty override, so the base handling for being targeted is skipped.
        /// </summary>
        public override void OnRegisteredForAttack(DefensiveUnit _defensiveUnit) 
        { }

        protected override void OnEnemyInRadius(DefensiveUnit _enemyUnit)
        {
            if (state == UnitState.Dead) return;
            base.OnEnemyInRadius(_enemyUnit); 
            // The defender is killed outright, whatever its lives, and the unit resumes its path
            // instead of fighting.
            _enemyUnit.Kill(); 
            ContinueOnPath();
        }

        public int hits;
        public override void Hit(float _damage)
        {
            base.Hit(_damage);
            // Counts every call, whatever damage value is passed.
            hits++;
        }
    }
}
