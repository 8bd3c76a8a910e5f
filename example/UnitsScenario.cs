/*
 * Builds small scenes by hand from GameObjects and components, steps them frame by frame, and
 * prints only what changed. For each case, Run calls Scene first, which resets the engine, reseeds
 * Random and restarts play. It then builds a path, enemies, defenders and shocks, and hands over
 * to Play. Play collects the enemies and defenders that exist when it starts and steps 30 frames a
 * second. For each object it compares a list of state strings with the one stored the frame before
 * and prints the entries that differ.
 */
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Linq;
using Bonuses;
using Buildings;
using Levels.Level9;
using NewUnits;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// `-- units`: one short scene per enemy on a straight path, printing what changed each frame.
    /// </summary>
    public static class UnitsScenario
    {
        public static Path BuildPath(float _length)
        {
            // A two-point path along +x, from the origin to (_length, 0, 0); BuildEnemy sets
            // pointIndex to 1, the path's end point.
            var path = new GameObject("Path").AddComponent<Path>();
            path.points = new[] { Vector3.zero, new Vector3(_length, 0, 0) };
            return path;
        }

        /// <summary>An enemy as a level scene holds it: sprite, animator clips, healing-radius effect.</summary>
        public static T BuildEnemy<T>(Path _path, float _x, string _name = null) where T : EnemyUnit
        {
            var go = new GameObject(_name ?? typeof(T).Name);
            // The object stays inactive while components are added, so Unity holds back T's Awake
            // and OnEnable until path, pointIndex and healingRadius are set and the object is
            // activated below.
            go.SetActive(false);
            go.transform.position = new Vector3(_x, 0, 0);
            go.AddComponent<tk2dSprite>();
            // Three clips of four frames each at 4 fps; only Healing carries an event, so only it
            // plays once while Walk and Idle loop.
            go.AddComponent<tk2dSpriteAnimator>().clips = new[] { Clip("Walk", 4, null), Clip("Idle", 4, null), Clip("Healing", 4, "HealingEvent") };
            var radius = new GameObject("HealingRadius");
            radius.transform.parent = go.transform;
            radius.SetActive(false);
            var unit = go.AddComponent<T>();
            unit.path = _path;
            unit.pointIndex = 1;
            unit.healingRadius = radius;
            go.SetActive(true);
            return unit;
        }

        static tk2dSpriteAnimationClip Clip(string _name, int _frames, string _eventInfo)
        {
            var frames = new tk2dSpriteAnimationFrame[_frames];
            for (var i = 0; i < _frames; i++) frames[i] = new tk2dSpriteAnimationFrame();
            // Indexing frames[2] needs at least three frames whenever _eventInfo is given; every
            // call here passes 4.
            if (_eventInfo != null) { frames[2].triggerEvent = true; frames[2].eventInfo = _eventInfo; }
            var once = _eventInfo != null ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
            return new tk2dSpriteAnimationClip { name = _name, fps = 4, frames = frames, wrapMode = once };
        }

        /// <summary>
        /// The object is active from creation, so T's Awake runs inside AddComponent, before the
        /// caller sets any field.
        /// </summary>
        public static T Build<T>(float _x, float _y, string _name = null) where T : MonoBehaviourAG
        {
            var go = new GameObject(_name ?? typeof(T).Name);
            go.transform.position = new Vector3(_x, _y, 0);
            return go.AddComponent<T>();
        }

        public static DefensiveUnit BuildDefender(float _x, float _lives, float _attack, float _range)
        {
            var defender = Build<DefensiveUnit>(_x, 0.3f, "Defender@" + _x);
            defender.lives = _lives; defender.attack = _attack; defender.range = _range;
            return defender;
        }

        public static ElectricShock BuildShock(float _x, float _radius, float _damage, float _duration)
        {
            var shock = Build<ElectricShock>(_x, 0);
            shock.radius = _radius; shock.damage = _damage; shock.duration = _duration;
            return shock;
        }

        public static ShootingBuilding BuildShooter(float _x, bool _isLevelA)
        {
            // Named A or B from _isLevelA, at y 0.5.
            var building = Build<ShootingBuilding>(_x, 0.5f, "ShootingBuilding " + (_isLevelA ? "A" : "B"));
            building.isLevelA = _isLevelA;
            return building;
        }

        public static void Run()
        {
            Scene("Pneumococcus heals, speeds allies and hides from a defender");
            var path = BuildPath(12);
            var tuberculosis = BuildEnemy<Tuberculosis>(path, 1f);
            var pneumococcus = BuildEnemy<Pneumococcus>(path, 0.6f);
            BuildDefender(5.5f, 200, 10, 1.5f);
            BuildDefender(8f, 200, 10, 1.5f);
            var shock = BuildShock(0.8f, 1f, 20, 1f);
            // 19 s is 570 frames; the strike comes at frame 15, half a second in, and reaches
            // enemies within 1 of x 0.8.
            Play(19, _f => { if (_f == 15) Strike(shock); });

            Scene("Pneumococcus: one dies while another covers Rocky, a turnstile on the other releases it");
            path = BuildPath(8);
            BuildEnemy<Rocky>(path, 1.2f);
            var first = BuildEnemy<Pneumococcus>(path, 0.8f, "Pneumococcus 1");
            BuildEnemy<Pneumococcus>(path, 0.4f, "Pneumococcus 2");
            Build<SpeedingTurnstile>(3f, 0);
            // Radius 0.2 and damage 100; at frame 30, one second in, the shock is moved onto the
            // first Pneumococcus, so the strike is centred on it wherever it has walked.
            shock = BuildShock(0, 0.2f, 100, 0);
            Play(6, _f => { if (_f == 30) { shock.position = first.position; Strike(shock); } });

            Scene("Rocky kills the defenders it meets");
            path = BuildPath(6);
            BuildEnemy<Rocky>(path, 0);
            BuildDefender(2f, 50, 10, 1.5f);
            BuildDefender(4f, 50, 10, 1.5f);
            // No callback: the scene runs untouched for 16 s, 480 frames.
            Play(16, null);

            Scene("Volt shrugs off a shock and a level-A building");
            path = BuildPath(6);
            BuildEnemy<Volt>(path, 0.3f);
            BuildEnemy<Tuberculosis>(path, 0);
            BuildShooter(1.5f, true);
            BuildShooter(4.5f, false);
            shock = BuildShock(0.2f, 1f, 20, 0.5f);
            Play(9, _f => { if (_f == 15) Strike(shock); });

            Scene("Rabies_Mini barks while walking");
            BuildEnemy<Rabies_Mini>(BuildPath(20), 0);
            Play(16, null);

            Scene("Tuberculosis fights a defender; another reaches the path's end");
            path = BuildPath(6);
            BuildEnemy<Tuberculosis>(path, 0, "Tuberculosis 1");
            BuildEnemy<Tuberculosis>(path, 3.5f, "Tuberculosis 2");
            BuildDefender(2f, 30, 30, 0.6f);
            Play(8, null);
        }

        static void Scene(string _title)
        {
            // Every scene starts from Engine.Reset and seed 1, so its Random draws repeat from run
            // to run.
            Engine.Reset();
            Random.InitState(1);
            Engine.onAudio += (_source, _action) => Program.Print("sound " + _source.clip.name + " " + _action);
            // Sets timeScale to 1 and raises OnPlay before this scene's objects are built.
            GameController.Play();
            Console.WriteLine("-- " + _title);
        }

        static void Strike(ElectricShock _shock)
        {
            Program.Print("electric shock strikes at " + _shock.position.x.ToString("0.00"));
            _shock.Strike();
        }

        /// <summary>Runs frames, printing each change the game made to the units and the player.</summary>
        static void Play(float _seconds, Action<int> _atFrame)
        {
            // Found once: enemies and defenders created later are not tracked.
            var enemies = Object.FindObjectsOfType<EnemyUnit>();
            var defenders = Object.FindObjectsOfType<DefensiveUnit>();
            var player = Player.GetInstance();
            var last = new Dictionary<Object, string[]>();
            // Lives and oxygen in a fixed order, so old and new arrays compare by index.
            Func<Player, string[]> playerState = _p => new[] { "lives " + _p.lives, "oxygen " + _p.oxygen };
            var lastPlayer = playerState(player);
            Program.Print("player " + string.Join(", ", lastPlayer));
            for (var frame = 0; frame < _seconds * 30; frame++)
            {
                // The callback runs before the step, so a strike at frame 15 shows in the changes
                // printed for frame 15.
                if (_atFrame != null) _atFrame(frame);
                Engine.Step(1f / 30);
                // On the first frame Changes only stores each state; from then on it prints
                // differences.
                foreach (var unit in enemies) Changes(unit, last, State(unit));
                foreach (var defender in defenders) Changes(defender, last, new[] { "lives " + defender.lives, defender.state == UnitState.Dead ? "killed" : "alive", "targets " + (defender.target != null ? defender.target.name : "none") });
                var now = playerState(player);
                for (var i = 0; i < now.Length; i++) if (now[i] != lastPlayer[i]) Program.Print("player " + now[i]);
                lastPlayer = now;
                // Lazy query, enumerated only when the line below prints it.
                var walking = enemies.Where(_u => _u.state != UnitState.Dead).Select(_u => _u.name + " x " + _u.position.x.ToString("0.00") + " lives " + _u.lives);
                // Frames 59, 119 and so on give a position summary every 2 s of game time, skipped
                // once every enemy is dead.
                if (frame % 60 == 59 && walking.Any()) Program.Print(string.Join(" | ", walking));
            }
        }

        static string[] State(EnemyUnit _unit)
        {
            var rocky = _unit as Rocky;
            // Seven entries in a fixed order; Changes compares by index, so the order and count
            // must stay the same. Rocky alone adds its hit count to the lives entry.
            return new[]
            {
                "lives " + _unit.lives + (rocky != null ? " (hits " + rocky.hits + ")" : ""),
                "speed " + _unit.speed.ToString("0.00"),
                _unit.state.ToString(),
                _unit.visibility.ToString(),
                Alpha(_unit.GetComponent<tk2dSprite>().color.a),
                "healing radius " + (_unit.healingRadius.activeSelf ? "on" : "off"),
                "plays " + _unit.currAnimationID
            };
        }

        /// <summary>
        /// Alpha 1 or more is opaque, 0.2001 or less is faded (0.2 counts as faded), and anything
        /// between, such as 0.5, is fading, so the word changes only when the band changes.
        /// </summary>
        static string Alpha(float _alpha) { return _alpha >= 1f ? "opaque" : _alpha <= 0.2001f ? "faded" : "fading"; }

        static void Changes(Object _unit, Dictionary<Object, string[]> _last, string[] _now)
        {
            string[] before;
            // With no stored state yet, the first call only records _now.
            if (_last.TryGetValue(_unit, out before))
                for (var i = 0; i < _now.Length; i++)
                    if (_now[i] != before[i]) Program.Print(_unit.name + ": " + _now[i]);
            // Always overwritten, so the next frame compares against this one.
            _last[_unit] = _now;
        }
    }
}
