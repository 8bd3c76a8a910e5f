/*
 * Builds one worker of each of four types, each with an Idle and a Working animator as children,
 * and steps 600 frames at 30 a second. The game is paused at frame 360 and resumed at frame 450. A
 * line is printed each time one of a worker's animators goes from not playing to playing. The
 * sound handler is added for the run and removed at the end.
 */
using System;
using SoundEffects;
using Units;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// `-- workers`: one background worker of each kind, 20 s of frames with a pause in the middle.
    /// </summary>
    public static class WorkersScenario
    {
        /// <summary>A worker as the level scene holds it: "Idle" and "Working" animators under it.</summary>
        public static T BuildWorker<T>() where T : Worker
        {
            var root = new GameObject(typeof(T).Name);
            // The root stays inactive until animations is assigned, so T wakes with both animators
            // in place; animations[0] is Idle and [1] is Working, the order Run indexes by.
            root.SetActive(false);
            var idle = BuildAnimator(root, "Idle", null);
            var working = BuildAnimator(root, "Working", typeof(T) == typeof(WorkerWithPickaxe) ? "Hit" : null);
            root.AddComponent<T>().animations = new[] { idle, working };
            root.SetActive(true);
            return root.GetComponent<T>();
        }

        static tk2dSpriteAnimator BuildAnimator(GameObject _root, string _name, string _eventInfo)
        {
            var go = new GameObject(_name);
            go.transform.parent = _root.transform;
            var frames = new tk2dSpriteAnimationFrame[4];
            for (var i = 0; i < frames.Length; i++) frames[i] = new tk2dSpriteAnimationFrame();
            // Only the pickaxe worker's Working clip gets an event, Hit, on its third frame.
            if (_eventInfo != null) { frames[2].triggerEvent = true; frames[2].eventInfo = _eventInfo; }
            var animator = go.AddComponent<tk2dSpriteAnimator>();
            // Four frames at 2 fps, so each clip plays once for 2 s.
            animator.clips = new[] { new tk2dSpriteAnimationClip { name = _name, fps = 2, frames = frames, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } };
            return animator;
        }

        public static void Run()
        {
            var workers = new Worker[] { BuildWorker<WorkerWithCleaner>(), BuildWorker<WorkerWithDrill>(), BuildWorker<WorkerWithRammer>(), BuildWorker<WorkerWithPickaxe>() };
            Action<AudioSource, string> onAudio = (_source, _action) => Program.Print("sound " + _source.clip.name + ": " + _action);
            Engine.onAudio += onAudio;

            GameController.Play();
            // The previous frame's playing flag for each worker and animator, so only starts are
            // printed.
            var playing = new bool[workers.Length, 2];
            for (var frame = 0; frame < 20 * 30; frame++)
            {
                if (frame == 12 * 30) { GameController.Pause(); Program.Print("game paused"); }
                if (frame == 15 * 30) { GameController.Play(); Program.Print("game resumed"); }
                Engine.Step(1f / 30);
                for (var w = 0; w < workers.Length; w++)
                {
                    for (var a = 0; a < 2; a++)
                    {
                        var animator = workers[w].animations[a];
                        var now = animator.activeSelf && animator.Playing;
                        if (now && !playing[w, a]) Program.Print(workers[w].name + " plays " + animator.name);
                        playing[w, a] = now;
                    }
                }
            }
            Engine.onAudio -= onAudio;
        }
    }
}
