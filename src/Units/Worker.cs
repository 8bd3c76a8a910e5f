/*
 * Background worker that loops: after a random pause it shows one randomly chosen sprite animator,
 * hides the rest and plays it. It then waits for that clip to finish before the next pause starts.
 * Animation changes drive an ambient sound. Subclasses set the sound's id before calling base
 * Awake so LoadAmbientSound sees it. The pickaxe variant instead plays a non-looping sound on each
 * animation event.
 */
using SoundEffects;
using UnityEngine;

namespace Units
{
    public class Worker : MonoBehaviour
    {
        public tk2dSpriteAnimator[] animations;

        protected string ambientSoundID;

        /// <summary>
        /// Pause length before the next animation. It starts at 0, so the first clip plays on the
        /// first Update.
        /// </summary>
        private float _randWait;

        private float _waitTimer;

        private bool _playingAnimation;
        private int _animID;

        protected SoundManager sound => SoundManager.GetInstance();

        protected virtual void Awake()
        {
            Assert.IsAssigned(animations);
            
            for (var i = 0; i < animations.Length; i++)
            {
                var animation = animations[i];

                if (animation == null) continue;

                // Completion clears _playingAnimation, and frame events reach OnAnimationEvent.
                // Animators start hidden until Update picks one.
                animation.AnimationCompleted += OnAnimationEnd;
                animation.AnimationEventTriggered += OnAnimationEvent;
                animation.SetActive(false);
            }

            // Runs last, after subclasses have set ambientSoundID.
            LoadAmbientSound();
        }

		protected Sound ambientSound;

        protected virtual void Update()
        {
            if (!_playingAnimation)
            {
                if (_waitTimer < _randWait)
                {
                    _waitTimer += Time.deltaTime;
                }

                else
                {
                    if (animations != null && animations.Length > 0)
                    {
                        var numAnims = animations.Length;
                        // The integer Range excludes its upper bound, so with 3 animators the
                        // index is 0, 1 or 2.
                        _animID = Random.Range(0, numAnims);
                        var currentAnimation = animations[_animID];

                        if (currentAnimation != null)
                        {
                            for (var i = 0; i < animations.Length; i++)
                            {
                                var animation = animations[i];

                                if (animation == null) continue;

                                animation.SetActive(false);
                            }
                                
                            currentAnimation.SetActive(true);
                            currentAnimation.Play();
                            _playingAnimation = true;

                            OnAnimationChanged(currentAnimation.name);

                            // The next pause is rolled now but only counts once this clip
                            // completes.
                            _randWait = Random.Range(0, 4.0f);
                        }
                    }

                    // Reset even when the chosen slot was null, so a null pick costs another full
                    // pause with the old _randWait.
                    _waitTimer = 0;
                }
            }
        }

        protected virtual void OnAnimationChanged(string _animName)
        {
            // Sound is left unchanged while paused or when no ambient sound was loaded. Only "Idle"
            // and "Working" affect it.
            if (GameController.gamePaused || ambientSound == null) return;
            switch (_animName)
            {
                case "Idle": ambientSound.Pause(); break;
                case "Working": ambientSound.Play(); break;
            }
        }

        void OnAnimationEvent(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip, int index)
        {
            // Frames without data are ignored. Otherwise the frame's eventInfo string goes to the
            // overridable handler.
            var frame = _clip.frames[index]; if (frame == null) return;

            OnAnimationEvent(frame.eventInfo);
        }

        protected virtual void OnAnimationEvent(string eventType) {}

        private void OnAnimationEnd(tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
        {
            _playingAnimation = false;
        }

        protected virtual void LoadAmbientSound()
        {
            if (ambientSoundID != null)
            {
                // Loaded looping and set to play on game start. With a null id no sound is loaded,
                // and OnAnimationChanged then does nothing.
                ambientSound = sound.Load(ambientSoundID, Sound.Tag.Ambient);
                if (ambientSound != null)
                {
                    ambientSound.SetLooping(true);
                    ambientSound.SetPlayOnGameStart();
                }
            }
        }
    }

    //sounds
    public class WorkerWithCleaner : Worker { protected override void Awake() { ambientSoundID = "SND_Cleaner_Ambient"; base.Awake(); }}
    public class WorkerWithDrill : Worker { protected override void Awake() { ambientSoundID = "SND_Drill_Ambient"; base.Awake(); }}
    public class WorkerWithRammer : Worker { protected override void Awake() { ambientSoundID = "SND_Rammer_Ambient"; base.Awake(); }}
    public class WorkerWithPickaxe : Worker
    {
        protected override void Awake() { ambientSoundID = "SND_Pickaxe_Ambient"; base.Awake(); }
        protected override void OnAnimationChanged(string _animName) { } //do not play ambient sound on hit animation
        /// <summary>
        /// Every animation event plays the sound once, whatever its event string.
        /// </summary>
        protected override void OnAnimationEvent(string eventType) { if(ambientSound != null) ambientSound.Play(); }
        /// <summary>
        /// Unlike the base, the sound does not loop and is not set to play on game start.
        /// </summary>
        protected override void LoadAmbientSound() {
            if (ambientSoundID != null)
            {
                ambientSound = sound.Load(ambientSoundID, Sound.Tag.Ambient);
                if (ambientSound != null)
                {
                    ambientSound.SetLooping(false);
                }
            }}
    }
}
