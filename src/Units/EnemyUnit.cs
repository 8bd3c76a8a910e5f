/*
 * Runs one enemy from spawn to death. Awake records its full lives and speed, joins
 * UnitsController's enemy list and starts walking. Each Man_Update counts down the speed-up and
 * stun timers, then either walks the path or, while defenders hold it, trades hits with the first
 * live one through a timer. Kill pays the player oxygen, while reaching the path's end costs the
 * player livesAttack instead. Both go through Die, which leaves the list and deactivates the
 * object until Reset puts it back at the path's start.
 */
using System;
using System.Collections.Generic;
using Bonuses;
using Buildings;
using Levels.Level9;
using UnityEngine;

/// <summary>
/// An enemy that walks its path, fights the defenders that register with it, and takes the
/// player's lives at the path's end.
/// </summary>
public class EnemyUnit : MonoBehaviourAG
{
    public Path path;
    public int pointIndex;
    public GameObject healingRadius;

    public float lives;
    public float attack;
    public float defense;
    public float teleportWeight;
    public float speed;
    public float oxygenAddition;
    public int livesAttack;
    public float range = 0.5f;
    public float clickRadius;
    /// <summary>
    /// DefensiveUnit reads this: at NotAtackableByDefensiveUnit a defender still registers and so
    /// stops the enemy, but never hits it, while the enemy keeps hitting back in OnStay.
    /// </summary>
    public AttackState attackState;
    public Visibility visibility;

    public UnitState state { get; private set; }
    public float maxLives { get; private set; }
    public float initSpeed { get; private set; }
    /// <summary>
    /// Fraction of full lives, e.g. 45 of 60 gives 0.75; Kill sets lives to 0, so a killed unit
    /// reads 0.
    /// </summary>
    public float normalizedLives => lives / maxLives;
    public string currAnimationID { get; private set; }
    public SpeedingTurnstile speedingTurnstile { get; private set; }

    public List<EnemyUnit> allyUnitsInRadius = new List<EnemyUnit>();
    public List<DefensiveUnit> enemyUnitsInRadius = new List<DefensiveUnit>();
    public List<EnemyUnit> pneumococcusesInRadius = new List<EnemyUnit>();

    protected UnitsController unitsController => UnitsController.GetInstance();

    /// <summary>
    /// Defenders that registered through OnRegisteredForAttack; OnStay prunes them and hits only
    /// the first entry.
    /// </summary>
    private List<DefensiveUnit> _attackers = new List<DefensiveUnit>();
    private Timer _attackTimer = new Timer();
    /// <summary>
    /// Base speed before any speed-up; the speedOnly setter recomputes speed from it.
    /// </summary>
    private float _speedOnly;
    private float _speedUpPercents;
    private float _speedUpTime;
    private float _stunTime;
    private tk2dSpriteAnimator _animator;
    private tk2dSprite _sprite;

    protected virtual void Awake()
    {
        // Subclasses set their config values first; these are the full ones.
        maxLives = lives;
        // These copies are the values Heal, Reset and the speed-up expiry go back to.
        initSpeed = speed;
        _speedOnly = speed;

        _sprite = GetComponent<tk2dSprite>();
        _animator = GetComponent<tk2dSpriteAnimator>();
        if (_animator != null)
        {
            _animator.AnimationCompleted += (_a, _clip) => OnAnimationEnd(_clip.name);
            _animator.AnimationEventTriggered += (_a, _clip, _frame) => OnAnimationEvent(_clip.frames[_frame].eventInfo);
        }

        // Joining here puts it in the list turnstiles scan; SetState then starts the walk
        // animation.
        unitsController.enemyUnits.Add(this);
        SetState(UnitState.MoveOnPath);
    }

    /// <summary>
    /// Called by UnitsController each frame.
    /// </summary>
    public virtual void Man_Update()
    {
        if (state == UnitState.Dead) return;

        if (_speedUpTime > 0)
        {
            _speedUpTime -= UnitsController.deltaTime;
            // When the speed-up ends, zeroing the percents and reassigning speedOnly brings speed
            // back to base, so 0.75 returns to 0.5.
            if (_speedUpTime <= 0) { _speedUpPercents = 0; speedingTurnstile = null; speedOnly = _speedOnly; }
        }

        // A stunned unit stands until the stun ends.
        if (_stunTime > 0) { _stunTime -= UnitsController.deltaTime; return; }

        // Only walking and idle units act, and the speed-up timer above keeps running during a
        // stun.
        if (state == UnitState.MoveOnPath) OnMoveOnPathState();
        else if (state == UnitState.Idle) OnStay();
    }

    public virtual void SetState(UnitState _state)
    {
        state = _state;

        if (_state == UnitState.Idle) OnStayAnimation();
        else if (_state == UnitState.MoveOnPath) PlayAnimationOnUnit(UnitAnimations.walk);
    }

    //path
    protected virtual void OnMoveOnPathState()
    {
        if (path == null) return;

        var step = speed * UnitsController.deltaTime;
        // The step can pass several points in one frame: with step 0.5 and the next point 0.2
        // away, the unit lands on it and moves 0.3 toward the one after.
        while (pointIndex < path.points.Length)
        {
            var point = path.points[pointIndex];
            var distance = Vector2.Distance(position, point);
            if (distance > step)
            {
                position = Vector3.MoveTowards(position, point, step);
                return;
            }

            position = point;
            step -= distance;
            pointIndex++;
        }

        // The end of the path takes the player's lives.
        Player.GetInstance().lives -= livesAttack;
        // Die rather than Kill, so no oxygen is paid for an enemy that got through.
        Die();
    }

    public void ContinueOnPath()
    {
        if (state == UnitState.Idle) SetState(UnitState.MoveOnPath);
    }

    /// <summary>
    /// Walks on from any live state and leaves the defenders that hold it.
    /// </summary>
    public void ForceContinueOnPath()
    {
        // Defenders still aiming at it register again only when they pick a new target, so
        // clearing the list lets it walk on past them.
        _attackers.Clear();
        if (state != UnitState.Dead && state != UnitState.MoveOnPath) SetState(UnitState.MoveOnPath);
    }

    //fight
    public virtual void OnRegisteredForAttack(DefensiveUnit _defensiveUnit)
    {
        _attackers.Add(_defensiveUnit);
        // A walking unit stops to fight; an idle one just adds the defender.
        if (state == UnitState.MoveOnPath) SetState(UnitState.Idle);
    }

    /// <summary>
    /// Each frame while stopped: trades hits with a live defender that still targets it.
    /// </summary>
    public virtual void OnStay()
    {
        // A defender leaves the list when destroyed, dead, or now aiming at another enemy.
        _attackers.RemoveAll(_d => _d == null || _d.state == UnitState.Dead || _d.target != this);
        // With no defender left, the default OnNoneEnemyForAttack resumes walking.
        if (_attackers.Count < 1) { OnNoneEnemyForAttack(); return; }

        _attackTimer.Delay(1f, () => _attackers[0].Hit(attack));
    }

    public virtual void OnStayAnimation() { PlayAnimationOnUnit(UnitAnimations.idle); }

    public virtual void OnNoneEnemyForAttack() { ContinueOnPath(); }

    //lives
    public virtual void Hit(float _damage)
    {
        if (state == UnitState.Dead) return;

        // Defense comes off every hit and the result is floored at 0: damage 10 with defense 3
        // costs 7 lives, and damage 2 costs none.
        lives -= Mathf.Max(0, _damage - defense);
        if (lives <= 0) Kill();
    }

    public virtual void HitByBuilding(float _damage, Building _building) { Hit(_damage); }

    public virtual void HitByElectricShock(float _duration, float _damage, Bonus _shock)
    {
        // The stun is replaced, not added: a 1-second shock with 3 seconds left leaves 1.
        _stunTime = _duration;
        OnHitByElectricShock(_damage, _shock);
    }

    protected virtual void OnHitByElectricShock(float _damage, Bonus _shock) { Hit(_damage); }

    public void Heal(float _lives)
    {
        if (state == UnitState.Dead) return;

        // Capped at maxLives: 55 healed by 15 with a maximum of 60 gives 60.
        lives = Mathf.Min(lives + _lives, maxLives);
    }

    public void Kill()
    {
        // The dead check keeps a second Kill from paying oxygen twice.
        if (state == UnitState.Dead) return;

        lives = 0;
        Player.GetInstance().AddOxygen(oxygenAddition);
        Die();
    }

    private void Die()
    {
        // Setting Dead first makes Man_Update, Hit, Heal and Kill ignore the unit before OnDeath
        // runs.
        SetState(UnitState.Dead);
        OnDeath();
    }

    public virtual void OnDeath()
    {
        unitsController.enemyUnits.Remove(this);
        SetActive(false);
    }

    /// <summary>
    /// A new life: full lives and speed, at the start of its path.
    /// </summary>
    public virtual void Reset()
    {
        lives = maxLives;
        _speedUpTime = _speedUpPercents = _stunTime = 0;
        speedingTurnstile = null;
        // With the percents already at 0, reassigning through the setter sets speed back to its
        // Awake value.
        speedOnly = initSpeed;
        visibility = Visibility.VisibleAll;
        _attackers.Clear();
        allyUnitsInRadius.Clear();
        enemyUnitsInRadius.Clear();
        pneumococcusesInRadius.Clear();

        pointIndex = 0;
        if (path != null) position = path.points[0];

        SetActive(true);
        // The Contains check keeps a Reset of a live unit from listing it twice.
        if (!unitsController.enemyUnits.Contains(this)) unitsController.enemyUnits.Add(this);
        SetState(UnitState.MoveOnPath);
    }

    //speed
    /// <summary>
    /// The speed without a timed speed-up.
    /// </summary>
    public float speedOnly
    {
        get { return _speedOnly; }
        // Speed is the base times one plus the percents, so base 0.5 with 0.5 gives 0.75.
        set { _speedOnly = value; speed = value * (1 + _speedUpPercents); }
    }

    public void SpeedUpByPercentsForSeconds(float _percents, float _seconds)
    {
        // A new speed-up replaces the old one's percents and restarts its time rather than
        // stacking.
        _speedUpPercents = _percents;
        _speedUpTime = _seconds;
        speedOnly = _speedOnly;
    }

    public virtual void OnSpeededBySpeedingTurnstile(SpeedingTurnstile _speedingTurnstile)
    {
        SpeedUpByPercentsForSeconds(_speedingTurnstile.percents, _speedingTurnstile.seconds);
        speedingTurnstile = _speedingTurnstile;
    }

    //searching units
    protected virtual void FindNearbyAllyUnits()
    {
        FindNearbyUnits(unitsController.enemyUnits, OnAllyInRadius, OnAllyOutRadius, ref allyUnitsInRadius, range);
    }

    protected virtual void FindNearbyEnemyUnits()
    {
        FindNearbyUnits(unitsController.defensiveUnits, OnEnemyInRadius, OnEnemyOutRadius, ref enemyUnitsInRadius, range);
    }

    /// <summary>
    /// Keeps _inRadius to the units of _units within _range, calling _onIn and _onOut as they change.
    /// </summary>
    protected void FindNearbyUnits<T>(List<T> _units, Action<T> _onIn, Action<T> _onOut, ref List<T> _inRadius, float _range) where T : MonoBehaviourAG
    {
        // Walks backwards so RemoveAt never skips an entry; a unit leaves when it is gone from
        // _units or beyond _range, and _onOut runs after its removal.
        for (var i = _inRadius.Count - 1; i >= 0; i--)
        {
            var unit = _inRadius[i];
            if (_units.Contains(unit) && Vector2.Distance(unit.position, position) <= _range) continue;

            _inRadius.RemoveAt(i);
            _onOut(unit);
        }

        // Loops over a copy, so _onIn may change _units. The unit itself is skipped, and a
        // distance exactly equal to _range counts as inside in both passes.
        foreach (var unit in _units.ToArray())
        {
            if (unit == this || _inRadius.Contains(unit) || Vector2.Distance(unit.position, position) > _range) continue;

            _inRadius.Add(unit);
            _onIn(unit);
        }
    }

    protected virtual void OnAllyInRadius(EnemyUnit _allyUnit) { }
    protected virtual void OnAllyOutRadius(EnemyUnit _allyUnit) { }
    protected virtual void OnEnemyInRadius(DefensiveUnit _enemyUnit) { }
    protected virtual void OnEnemyOutRadius(DefensiveUnit _enemyUnit) { }

    public void SetHealingRadiusActive(bool _active)
    {
        if (healingRadius != null) healingRadius.SetActive(_active);
    }

    //animations
    public void PlayAnimationOnUnit(string _animationID)
    {
        currAnimationID = _animationID;
        if (_animator != null) _animator.Play(_animationID);
    }

    public virtual void OnAnimationEvent(string _eventInfo) { }

    public virtual void OnAnimationEnd(string _animationName) { }

    //alpha
    public void Fade(string _animationID, float _from, float _to, float _seconds, EaseType _easeType, Action _done)
    {
        // Each eased value goes through SetAlpha, which does nothing without a sprite.
        Ease.GetInstance().Alpha(_from, _to, _seconds, _easeType, SetAlpha, _done);
    }

    public void SetAlpha(float _alpha)
    {
        if (_sprite != null) _sprite.SetAlpha(_alpha);
    }
}
