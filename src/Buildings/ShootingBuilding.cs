/*
 * Each frame feeds the reload timer; once reloadTime seconds of scaled time have built up, the
 * timer resets to 0. The building then asks UnitsController for the nearest enemy within range of
 * its position and hits it, if any, for damage.
 */
namespace Buildings
{
    /// <summary>
    /// Shoots the nearest visible enemy in range every reloadTime seconds.
    /// </summary>
    public class ShootingBuilding : Building
    {
        public static bool stopBuilding;

        public bool isLevelA = true;
        public float range = 1.5f;
        public float damage = 10f;
        public float reloadTime = 1f;

        private Timer _reloadTimer = new Timer();

        private void Update()
        {
            _reloadTimer.Delay(reloadTime, () =>
            {
                var target = UnitsController.GetInstance().FindNearestEnemyUnit(position, range);
                if (target != null) target.HitByBuilding(damage, this);
            });
        }
    }
}
