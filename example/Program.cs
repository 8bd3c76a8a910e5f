using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part: runs each scenario (a class named after it, e.g. WorkersScenario.Run) and
    /// prints what the game did.
    /// </summary>
    public static class Program
    {
        static readonly string[] scenarios = { "workers", "units", "level", "waves", "help", "pause", "encyclopedia", "shop", "discount", "share" };

        public static int Main(string[] _args)
        {
            var names = _args.Length > 0 ? _args : scenarios;
            foreach (var name in names)
            {
                var type = Type.GetType("Example." + char.ToUpper(name[0]) + name.Substring(1) + "Scenario");
                if (type == null && _args.Length == 0) continue;
                if (type == null || !scenarios.Contains(name))
                {
                    Console.WriteLine("unknown scenario: " + name + " (known: " + string.Join(", ", scenarios) + ")");
                    return 1;
                }
                Console.WriteLine("== " + name);
                Engine.Reset();
                UnityEngine.Random.InitState(1);
                type.GetMethod("Run").Invoke(null, null);
            }
            return 0;
        }

        /// <summary>A new object named _name under _parent (or at the root) with a T on it.</summary>
        public static T Add<T>(GameObject _parent, string _name) where T : Component
        {
            var go = new GameObject(_name);
            if (_parent != null) go.transform.parent = _parent.transform;
            return go.AddComponent<T>();
        }

        /// <summary>One printed line, game time first.</summary>
        public static void Print(string _text)
        {
            Console.WriteLine(Time.unscaledTime.ToString("0.00").PadLeft(6) + "s  " + _text);
        }
    }
}
