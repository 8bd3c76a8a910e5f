/*
 * Each frame drops dead or departed units from its list, then speeds up each listed enemy within
 * radius that it has not yet recorded. A unit is sped once per entry, and again only after leaving
 * and coming back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Level9
{
    /// <summary>
    /// Speeds up each enemy passing within its radius by percents for seconds.
    /// </summary>
    public class SpeedingTurnstile : MonoBehaviourAG
    {
        public float radius = 0.5f;
        public float percents = 0.5f;
        public float seconds = 2f;

        private List<EnemyUnit> _passing = new List<EnemyUnit>();

        private void Update()
        {
            _passing.RemoveAll(_unit => _unit.state == UnitState.Dead || Vector2.Distance(_unit.position, position) > radius);

            // A copy, so callbacks that change enemyUnits don't disturb the loop.
            foreach (var unit in UnitsController.GetInstance().enemyUnits.ToArray())
            {
                if (_passing.Contains(unit) || Vector2.Distance(unit.position, position) > radius) continue;

                _passing.Add(unit);
                unit.OnSpeededBySpeedingTurnstile(this);
            }
        }
    }
}
