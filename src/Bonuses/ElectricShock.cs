using UnityEngine;

namespace Bonuses
{
    /// <summary>
    /// Stuns and damages every enemy within its radius.
    /// </summary>
    public class ElectricShock : Bonus
    {
        public float damage = 20f;
        public float duration = 2f;

        public void Strike()
        {
            foreach (var unit in UnitsController.GetInstance().enemyUnits.ToArray())
                if (Vector2.Distance(unit.position, position) <= radius) unit.HitByElectricShock(duration, damage, this);
        }
    }
}
