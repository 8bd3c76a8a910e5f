// Stand-in for the Unity engine: time, random numbers, input, logging, application, player prefs, screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Time
    {
        internal static double scaled, unscaled;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get { return (float)scaled; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static float timeScale { get; set; } = 1;
    }

    public static partial class Random
    {
        /// <summary>
        /// Seeded with 0, so every run repeats one sequence until InitState; Unity picks a
        /// different seed at each start.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int _seed) { rng = new System.Random(_seed); }
        public static int Range(int _min, int _max) { return _max <= _min ? _min : rng.Next(_min, _max); }
        public static float Range(float _min, float _max) { return _min + (float)rng.NextDouble() * (_max - _min); }
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public partial struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        A = 97
    }

    public static partial class Input
    {
        internal static readonly HashSet<KeyCode> thisFrame = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];
        // A key press lasts one frame: down, held and released within it.
        public static bool GetKeyUp(KeyCode _key) { return thisFrame.Contains(_key); }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int _index) { return touchList[_index]; }
    }

    public static partial class Debug
    {
        public static void Log(object _message) { System.Console.Error.WriteLine(_message); }
    }

    public static partial class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Only records the URL in Engine.openedURLs; Unity opens it.
        /// </summary>
        public static void OpenURL(string _url) { Engine.openedURLs.Add(_url); }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the scene.
        public static void LoadLevel(string _name)
        {
            var build = Engine.Scene(_name);
            foreach (var go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.persistent) Object.Destroy(go);
            loadedLevelName = _name;
            build();
        }
        public static void LoadLevelAdditive(string _name) { Engine.Scene(_name)(); }
    }

    public static partial class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only and lost with the process, whereas Unity keeps these on disk across
        /// sessions.
        /// </summary>
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string _key, T _default) { object v; return prefs.TryGetValue(_key, out v) && v is T ? (T)v : _default; }
        public static int GetInt(string _key, int _default = 0) { return Get(_key, _default); }
        public static string GetString(string _key, string _default = "") { return Get(_key, _default); }
        public static void SetInt(string _key, int _value) { prefs[_key] = _value; }
        public static void SetString(string _key, string _value) { prefs[_key] = _value; }
        public static bool HasKey(string _key) { return prefs.ContainsKey(_key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static partial class Screen
    {
        public static float dpi = 160;
    }
}
