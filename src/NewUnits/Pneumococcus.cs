using System;
using System.Collections.Generic;
using Levels.Level9;

namespace NewUnits
{
    /// <summary>
    /// Enemy that heals damaged allies within defendRange, hides while defenders are near, and
    /// raises slower allies to its own initial speed.
    /// </summary>
    public class Pneumococcus : EnemyUnit
    {
        protected override void Awake()
        {
            lives = Global.Config.Units.Pneumococcus.lives;
            attack = Global.Config.Units.Pneumococcus.attack;
            defense = Global.Config.Units.Pneumococcus.defense;
            teleportWeight = Global.Config.Units.Pneumococcus.teleportWeight;
            speed = Global.Config.Units.Pneumococcus.speed;
            oxygenAddition = Global.Config.Units.Pneumococcus.oxygenAddition;
            livesAttack = Global.Config.Units.Pneumococcus.livesAttack;
            // Defenders cannot engage it in melee; when registered for attack it hides and keeps
            // walking instead.
            attackState = AttackState.NotAtackableByDefensiveUnit;
            clickRadius = 0.08f;
			
            base.Awake();
        }

        public override void Man_Update() 
        {
            base.Man_Update();

            Heal();

#if UNITY_EDITOR
            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.A))
            {
                Kill();
            }
#endif
        }

        public override void OnAnimationEvent(string _eventInfo)
        {
            base.OnAnimationEvent(_eventInfo);

            // Healing is applied on the "HealingEvent" frame of the animation, and only during a
            // heal round.
            if(_eventInfo == "HealingEvent" && _healing) HealUnits();
        }

        public override void OnAnimationEnd(string _animationName)
        {
            base.OnAnimationEnd(_animationName);

            // Any finished animation whose name contains "Healing" ends the heal round.
            if (_animationName.Contains("Healing") && _healing) OnHealingEnd();
        }
        public override void OnStay() { }
        /// <summary>
        /// While stopped, it plays the healing clip during a heal round and the idle clip
        /// otherwise.
        /// </summary>
        public override void OnStayAnimation() { PlayAnimationOnUnit(!_healing ? PneumococcusAnimations.idle : PneumococcusAnimations.healing); }

        public override void OnNoneEnemyForAttack()
        {
            // During a heal it stays put; OnHealingEnd is what resumes the path.
            if (!_healing) ContinueOnPath();
        }

        //healing
        private float _waitForHealingTimer;
        private bool _healing;
        public float healingPower = Global.Config.Units.Pneumococcus.healingPower;
        public float waitBeforeHealTime = Global.Config.Units.Pneumococcus.waitBeforeHealTime;
        private List<EnemyUnit> _unitsToHeal = new List<EnemyUnit>();

        private void Heal()
        {
            if (state != UnitState.Dead) _searchingTimer.Delay(0.2f, () => 
            { 
                FindNearbyAllyUnits(); 
                FindNearbyEnemyUnits(); 
            });

            // It reappears only once no defender is left in range.
            if (_hidden) _unhideTimer.Delay(0.2f, () => 
            { 
                if (enemyUnitsInRadius.Count < 1) Show(); 
            });

            // Cooldown phase: waitBeforeHealTime must pass before a heal round can start.
            // Meanwhile an idle unit that is not healing is pushed back onto its path.
            if (_waitForHealingTimer < waitBeforeHealTime)
            {
                _waitForHealingTimer += UnitsController.deltaTime;

                if (!_healing && state == UnitState.Idle) ForceContinueOnPath();
            }

            else
            {
                // A round starts only when the unit is alive, not already healing, moving on its
                // path, and has another living ally below full lives.
                if (_healing) return;

                if (allyUnitsInRadius.Count < 1) return;

                if (state == UnitState.Dead) return;

                if (state != UnitState.MoveOnPath) return;

                _unitsToHeal.Clear();

                for (var i = 0; i < allyUnitsInRadius.Count; i++)
                {
                    var allyUnit = allyUnitsInRadius[i];

                    if (allyUnit == null) continue;

                    if (allyUnit == this) continue;

                    if (allyUnit.state == UnitState.Dead) continue;

                    // A normalizedLives value below 1 marks a damaged ally. Written as a negation,
                    // it also skips NaN.
                    if (!(allyUnit.normalizedLives < 1)) continue;

                    _unitsToHeal.Add(allyUnit);
                }

                if (_unitsToHeal.Count < 1) return;

                // Stopping lets the heal play in place. The cooldown restarts at the start of the
                // round, not at its end.
                _healing = true;
                
                SetState(UnitState.Idle);

                _waitForHealingTimer = 0.0f;
            }
        }

        private void HealUnits()
        {
            for (var i = 0; i < _unitsToHeal.Count; i++)
            {
                var unit = _unitsToHeal[i];

                if (unit == null) continue;

                // The amount comes from config, not from the public healingPower field, so editing
                // that field does not change the heal.
                unit.Heal(Global.Config.Units.Pneumococcus.healingPower);
            }
        }

        private void OnHealingEnd()
        {
            ContinueOnPath();
            _healing = false;
            // After each heal round the unit gets a temporary speed-up.
            SpeedUpByPercentsForSeconds(0.81f, 1.77f);
        }

        //hiding animation
        public override void OnRegisteredForAttack(DefensiveUnit _enemyUnit)
        {
            base.OnRegisteredForAttack(_enemyUnit);

            Hide();
            ForceContinueOnPath();
        }

        //searching units
        public float defendRange => Global.Config.Units.Pneumococcus.range.x;

        protected override void FindNearbyAllyUnits()
        {
            if (unitsController == null || unitsController.enemyUnits == null) return;

            FindNearbyUnits(unitsController.enemyUnits, OnAllyInRadius, OnAllyOutRadius, ref allyUnitsInRadius, defendRange);
        }
        protected override void FindNearbyEnemyUnits()
        {
            if (unitsController == null || unitsController.defensiveUnits == null) return;

            FindNearbyUnits(unitsController.defensiveUnits, OnEnemyInRadius, OnEnemyOutRadius, ref enemyUnitsInRadius, defendRange);
        }

        protected override void OnAllyInRadius(EnemyUnit _allyUnit)
        {
            base.OnAllyInRadius(_allyUnit);
            OnSetHealed(_allyUnit);
        }

        protected override void OnAllyOutRadius(EnemyUnit _allyUnit)
        {
            base.OnAllyOutRadius(_allyUnit);
            OnUnsetHealed(_allyUnit);
        }

        private void SpeedUpUnit(EnemyUnit _allyUnit)
        {
            // Only allies slower than this unit are raised to its initial speed, and not while
            // this unit is affected by a speeding turnstile.
            if (_allyUnit.initSpeed < initSpeed && speedingTurnstile == null)
                _allyUnit.speedOnly = initSpeed;
        }

        private void RestoreUnitSpeed(EnemyUnit _allyUnit)
        {
            _allyUnit.speedOnly = _allyUnit.initSpeed;
        }

        protected virtual void OnSetHealed(EnemyUnit _allyUnit)
        {
            if (state == UnitState.Dead) return;

            // The first Pneumococcus covering an ally turns on the ally's healing-radius effect.
            // The last one to leave turns it off.
            if (_allyUnit.pneumococcusesInRadius.Count < 1) _allyUnit.SetHealingRadiusActive(true);

            SpeedUpUnit(_allyUnit);
            _allyUnit.pneumococcusesInRadius.Add(this);
        }

        protected virtual void OnUnsetHealed(EnemyUnit _allyUnit)
        {
            // A dead unit skips this; OnDeath detaches it from allies.
            if (state == UnitState.Dead) return;

            _allyUnit.pneumococcusesInRadius.Remove(this);
            if (_allyUnit.pneumococcusesInRadius.Count > 0) return;

            _allyUnit.SetHealingRadiusActive(false);
            RestoreUnitSpeed(_allyUnit);
        }

        public override void OnSpeededBySpeedingTurnstile(SpeedingTurnstile _speedingTurnstile)
        {
            base.OnSpeededBySpeedingTurnstile(_speedingTurnstile);

            // When affected by a turnstile, it releases every ally in range from its effect.
            if (allyUnitsInRadius == null || allyUnitsInRadius.Count < 1) return;

            foreach (var unit in allyUnitsInRadius)
                if (unit != null) OnUnsetHealed(unit);
        }

        protected override void OnEnemyInRadius(DefensiveUnit _enemyUnit)
        {
            base.OnEnemyInRadius(_enemyUnit);

            ForceContinueOnPath();
            Hide();
        }

        protected override void OnEnemyOutRadius(DefensiveUnit _enemyUnit)
        {
            base.OnEnemyOutRadius(_enemyUnit);

            if (enemyUnitsInRadius.Count < 1) Show();
        }

        public override void OnDeath()
        {
            base.OnDeath();

            // On death it detaches from every ally. Only allies left with no Pneumococcus lose the
            // effect and get their speed back.
            if (allyUnitsInRadius != null && allyUnitsInRadius.Count > 0)
            {
                foreach (var unit in allyUnitsInRadius)
                {
                    if (unit == null) continue;
                    unit.pneumococcusesInRadius.Remove(this);

                    if (unit.pneumococcusesInRadius.Count > 0) continue;

                    unit.SetHealingRadiusActive(false);
                    RestoreUnitSpeed(unit);
                }
            }
        }

        //alpha addition
        protected void Hide()
        {
            if (_hidden) return;

            // Visibility turns Invisible only in the fade's completion callback, so _hidden keeps
            // its old value while the fade runs.
            Fade(currAnimationID, 1f, 0.2f, 0.5f, EaseType.In, () => { visibility = Visibility.Invisible; });
        }

        protected void Show()
        {
            if (!_hidden) return;

            Fade(currAnimationID, 0.2f, 1f, 0.5f, EaseType.Out, () => { visibility = Visibility.VisibleAll; });
        }

        private bool _hidden => visibility == Visibility.Invisible;

        private Timer _searchingTimer = new Timer();
        private Timer _unhideTimer = new Timer();
        
        public override void Reset()
        {
            base.Reset();

            _waitForHealingTimer = 0;
            _healing = false;

            // Restores full opacity because the unit may have been faded out before the reset.
            SetAlpha(1);
        }

        //animations
        private class PneumococcusAnimations : UnitAnimations
        {
            public const string healing = "Healing";
        }
    }
}
