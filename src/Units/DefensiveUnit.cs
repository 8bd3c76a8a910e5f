using UnityEngine;

/// <summary>
/// A defender: targets the nearest visible enemy in range, registers with it and trades hits.
/// </summary>
public class DefensiveUnit : MonoBehaviourAG
{
    public float lives = 50f;
    public float attack = 10f;
    public float range = 1f;

    public EnemyUnit target { get; private set; }
    public UnitState state { get; private set; }

    private Timer _attackTimer = new Timer();

    protected UnitsController unitsController => UnitsController.GetInstance();

    protected virtual void Awake()
    {
        unitsController.defensiveUnits.Add(this);
    }

    public virtual void Man_Update()
    {
        // A dead, invisible or far target is dropped for the nearest one in range.
        if (target != null && (target.state == UnitState.Dead || target.visibility == Visibility.Invisible
            || Vector2.Distance(target.position, position) > range)) target = null;

        if (target == null)
        {
            target = unitsController.FindNearestEnemyUnit(position, range);
            if (target == null) return;

            _attackTimer.time = 0;
            target.OnRegisteredForAttack(this);
        }

        if (target.attackState == AttackState.NotAtackableByDefensiveUnit) return;

        _attackTimer.Delay(1f, () => target.Hit(attack));
    }

    public void Hit(float _damage)
    {
        if (state == UnitState.Dead) return;

        lives -= _damage;
        if (lives <= 0) Kill();
    }

    public void Kill()
    {
        if (state == UnitState.Dead) return;

        state = UnitState.Dead;
        target = null;
        unitsController.defensiveUnits.Remove(this);
        SetActive(false);
    }
}
