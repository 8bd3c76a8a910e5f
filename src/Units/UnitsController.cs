using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the live units and updates them each frame.
/// </summary>
public class UnitsController : MonoSingleton<UnitsController>
{
    public static float deltaTime;

    public List<EnemyUnit> enemyUnits = new List<EnemyUnit>();
    public List<DefensiveUnit> defensiveUnits = new List<DefensiveUnit>();
    // The scene's enemy prefabs, named as their UnitType.
    public EnemyUnit[] prefabs;

    private void Update()
    {
        deltaTime = Time.deltaTime;

        foreach (var unit in enemyUnits.ToArray()) if (unit.state != UnitState.Dead) unit.Man_Update();
        foreach (var unit in defensiveUnits.ToArray()) if (unit.state != UnitState.Dead) unit.Man_Update();
    }

    /// <summary>
    /// The nearest live, visible enemy within _range of _position, or null.
    /// </summary>
    public EnemyUnit FindNearestEnemyUnit(Vector3 _position, float _range)
    {
        EnemyUnit nearest = null;
        var nearestDistance = _range;

        foreach (var unit in enemyUnits)
        {
            if (unit.state == UnitState.Dead || unit.visibility == Visibility.Invisible) continue;

            var distance = Vector2.Distance(unit.position, _position);
            if (distance > nearestDistance) continue;

            nearest = unit;
            nearestDistance = distance;
        }

        return nearest;
    }

    /// <summary>
    /// A new enemy of _type from the prefab of that name, at the start of _path; its tip is seen.
    /// </summary>
    public EnemyUnit Spawn(Waves.UnitType _type, Path _path)
    {
        var prefab = System.Array.Find(prefabs, _prefab => _prefab.name == _type.ToString());
        var unit = Object.Instantiate(prefab);
        unit.SetActive(true);
        unit.path = _path;
        unit.Reset();
        Tips.EnemyTipContent.SetAlreadySeen(_type.ToString());
        return unit;
    }
}
