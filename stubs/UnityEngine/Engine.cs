// Stand-in for the Unity engine: the host's side (scenes, frames, input), which the stand-in alone has.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float frameSeconds = 1f / 30;
        public static readonly List<string> openedURLs = new List<string>();
        public static event Action<AudioSource, string> onAudio;
        internal static void Audio(AudioSource _source, string _what) { if (onAudio != null) onAudio(_source, _what); }
        // Every live GameObject in creation order, and the ScriptableObjects.
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        public static void AddScene(string _name, Action _build) { scenes[_name] = _build; }
        internal static Action Scene(string _name)
        {
            Action build;
            if (!scenes.TryGetValue(_name, out build)) throw new ArgumentException("Unknown scene: " + _name);
            return build;
        }

        // Calls the message method (any access, found from the runtime type up); exceptions propagate.
        internal static void Call(Object _target, string _method)
        {
            MethodInfo m;
            var key = new KeyValuePair<Type, string>(_target.GetType(), _method);
            if (!methods.TryGetValue(key, out m))
            {
                for (var t = key.Key; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            // An exception from one message ends the whole Step here, so later behaviours miss
            // that frame and the frame's keys are not cleared; Unity logs the exception and goes
            // on.
            try { m.Invoke(_target, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static List<Behaviour> Behaviours()
        {
            var r = new List<Behaviour>();
            foreach (var go in objects) foreach (var c in go.components) if (c is Behaviour) r.Add((Behaviour)c);
            return r;
        }
        static bool Live(Behaviour _b) { return !_b.destroyed && _b.enabled && _b.gameObject.activeInHierarchy; }

        // One frame: pending Starts, then Updates, then LateUpdates.
        public static void Step(float _seconds)
        {
            Time.unscaledDeltaTime = _seconds;
            Time.deltaTime = _seconds * Time.timeScale;
            Time.unscaled += _seconds;
            Time.scaled += Time.deltaTime;
            var all = Behaviours();
            foreach (var b in all) if (!b.started && b.awoken && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in all) if (b.started && Live(b)) Call(b, "Update");
            foreach (var b in Behaviours()) if (b.started && Live(b)) Call(b, "LateUpdate");
            Input.thisFrame.Clear();
        }

        // Frames of 1/30 s until the seconds have passed.
        public static void Run(float _seconds)
        {
            var n = (int)Math.Ceiling(_seconds / frameSeconds - 1e-4);
            // Each frame lasts exactly 1/30 s here, whereas Unity's frame times vary.
            for (var i = 0; i < n; i++) Step(frameSeconds);
        }

        public static void PressKey(KeyCode _key) { Input.thisFrame.Add(_key); }
        public static void SetTouches(params Touch[] _touches) { Input.touchList = _touches; }

        // Destroys every object (persistent ones too) and resets the engine's state; scenes stay.
        public static void Reset()
        {
            try
            {
                foreach (var go in objects.ToArray()) if (go.transform.parent == null) Object.Destroy(go);
                foreach (var a in assets.ToArray()) Object.Destroy(a);
            }
            finally
            {
                foreach (var go in objects) go.destroyed = true;
                foreach (var a in assets) a.destroyed = true;
                objects.Clear();
                assets.Clear();
                // Saved prefs are wiped here, though in Unity they outlive a run.
                PlayerPrefs.DeleteAll();
                Resources.loaded.Clear();
                Time.scaled = Time.unscaled = 0;
                Time.deltaTime = Time.unscaledDeltaTime = 0;
                Time.timeScale = 1;
                Input.thisFrame.Clear();
                Input.touchList = new Touch[0];
                // Seeding 0 makes each run draw the same numbers, whereas Unity seeds its
                // generator differently at each launch.
                Random.InitState(0);
                openedURLs.Clear();
                Application.loadedLevelName = "";
                onAudio = null;
            }
        }
    }
}
