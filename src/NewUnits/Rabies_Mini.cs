/*
 * Enemy unit whose stats come from config and which barks at random intervals while walking its
 * path. It uses a lazily built sound container with three clips and a timer whose delay is rolled
 * again after each bark.
 */
using SoundEffects;
using UnityEngine;

namespace NewUnits
{
    public class Rabies_Mini : EnemyUnit
    {
        protected override void Awake()
        {
            // The first bark waits a random 2 to 6 seconds. Later gaps are rolled in the bark
            // callback.
            _randomBarkTimer = Random.Range(2f, 6.0f);
            lives = Global.Config.Units.Rabies_Mini.lives;
            attack = Global.Config.Units.Rabies_Mini.attack;
            defense = Global.Config.Units.Rabies_Mini.defense;
            teleportWeight = Global.Config.Units.Rabies_Mini.teleportWeight;
            speed = Global.Config.Units.Rabies_Mini.speed;
            oxygenAddition = Global.Config.Units.Rabies_Mini.oxygenAddition;
            livesAttack = Global.Config.Units.Rabies_Mini.livesAttack;
			
            base.Awake();
        }

        protected SoundContainer _barkSound;
        protected SoundContainer barkSound
        {
            get
            {
                // Built on first access. The clips are named with suffixes 0, 1 and 2, and
                // PlayRandom plays from them.
                if (_barkSound == null)
                {
                    _barkSound = new SoundContainer("SNDC_Rabies_Bark");
                    for (var i = 0; i < 3; i++) _barkSound.AddSound("Units_Rabies_Bark" + i);
                }

                return _barkSound;
            }
        }
        
        private float _randomBarkTimer
        ;
        private Timer _barkTimer = new Timer();

        protected override void OnMoveOnPathState()
        {
            base.OnMoveOnPathState();
            // Each bark rolls the gap of 2 to 7 seconds that the next Delay call uses.
            if (barkSound != null) _barkTimer.Delay(_randomBarkTimer, () =>
            {
                barkSound.PlayRandom();
                _randomBarkTimer = Random.Range(2f, 7.0f);
            });
        }

        public override void SetState(UnitState _state)
        {
            base.SetState(_state);

        }
    }
}
