/*
 * Tests worker animations and the ambient sound tied to them. The constructor resets the engine,
 * seeds Random with 3 and records each audio event as "clip action" in _audio, which the tests
 * compare against. Workers come from WorkersScenario and are stepped frame by frame at 1/30 s.
 * Playing counts the animations that are both active and playing.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Units;
using UnityEngine;
using Xunit;

namespace Tests
{
    using Assert = Xunit.Assert;

    public class WorkersTests
    {
        readonly List<string> _audio = new List<string>();

        public WorkersTests()
        {
            Engine.Reset();
            Random.InitState(3);
            // Entries take the form clip name, a space, then the action, for example
            // "SND_Cleaner_Ambient Play".
            Engine.onAudio += (_source, _action) => _audio.Add(_source.clip.name + " " + _action);
        }

        static int Playing(Worker _worker) => _worker.animations.Count(_a => _a.activeSelf && _a.Playing);

        [Fact]
        public void WorkersShowOneAnimationAtATimeAndTieTheirAmbientSound()
        {
            var cleaner = WorkersScenario.BuildWorker<WorkerWithCleaner>();
            var starts = 0;
            var wasPlaying = false;
            GameController.Play();
            Assert.Equal(new[] { "SND_Cleaner_Ambient Play" }, _audio);
            // Twenty seconds of frames at 30 per second.
            for (var i = 0; i < 20 * 30; i++)
            {
                Engine.Step(1f / 30);
                Assert.True(cleaner.animations.Count(_a => _a.activeSelf) <= 1);
                var playing = Playing(cleaner) == 1;
                // Checked only when an animation starts: Idle must have paused the ambient sound,
                // and any other animation must have resumed it.
                if (playing && !wasPlaying)
                {
                    starts++;
                    var name = cleaner.animations.First(_a => _a.activeSelf).name;
                    Assert.Equal(name == "Idle" ? "SND_Cleaner_Ambient Pause" : "SND_Cleaner_Ambient Play", _audio.Last());
                }
                wasPlaying = playing;
            }
            Assert.True(starts >= 4, "animations started: " + starts);
        }

        [Fact]
        public void NoNewAnimationStartsWhileOnePlays()
        {
            // A seed whose first wait (0–4 s) is shorter than the 2 s clip.
            var seed = 0;
            for (; ; seed++)
            {
                Random.InitState(seed);
                // One draw is discarded, so the value tested is the seed's second draw. It must be
                // under 0.5 s, well inside the 2 s clip.
                Random.Range(0, 2);
                if (Random.Range(0, 4.0f) < 0.5f) break;
            }
            Random.InitState(seed);
            var drill = WorkersScenario.BuildWorker<WorkerWithDrill>();
            Engine.Step(1f / 30);
            var first = drill.animations.Single(_a => _a.activeSelf);
            var completed = 0;
            first.AnimationCompleted += (_animator, _clip) => completed++;
            // The clip runs 4 frames at 2 fps: 2 s in which nothing else may start or restart.
            for (var i = 0; i < 61; i++)
            {
                Engine.Step(1f / 30);
                Assert.Same(first, drill.animations.Single(_a => _a.activeSelf));
            }
            Assert.Equal(1, completed);
        }

        [Fact]
        public void AmbientSoundIsLeftAloneWhilePaused()
        {
            WorkersScenario.BuildWorker<WorkerWithRammer>();
            GameController.Play();
            GameController.Pause();
            // Cleared after pausing, so only sound from the paused step is checked.
            _audio.Clear();
            // The first animation is picked on the first frame even with the game paused.
            Engine.Step(1f / 30);
            Assert.Empty(_audio);
            GameController.Play();
        }

        [Fact]
        public void PickaxeSoundsOnHitEventsOnly()
        {
            var pickaxe = WorkersScenario.BuildWorker<WorkerWithPickaxe>();
            GameController.Play();
            Assert.Empty(_audio);
            var hits = 0;
            // Each hit event on animations[1] must match one pickaxe Play, and the sound is never
            // paused.
            pickaxe.animations[1].AnimationEventTriggered += (_animator, _clip, _frame) => hits++;
            Engine.Run(20);
            Assert.True(hits > 0);
            Assert.Equal(hits, _audio.Count(_a => _a == "SND_Pickaxe_Ambient Play"));
            Assert.DoesNotContain("SND_Pickaxe_Ambient Pause", _audio);
        }
    }
}
