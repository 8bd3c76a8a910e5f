using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Waves;

namespace Example
{
    /// <summary>
    /// `-- waves`: the level scene from GameController.Play() until after its last wave: launches, spawns,
    /// the next-wave indicator and a click on it.
    /// </summary>
    public static class WavesScenario
    {
        public static Path[] paths;
        public static WaveLauncher[] launchers;
        public static WaveIndicator indicator;

        /// <summary>The level scene: camera, config, controllers, enemy prefabs, two paths with a launcher each, the indicator.</summary>
        public static void BuildScene()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.gameObject.tag = "MainCamera";
            camera.orthographicSize = 5;
            LevelScenario.BuildConfig();
            new GameObject("WaveController").AddComponent<WaveController>();

            var units = Inactive("UnitsController");
            units.AddComponent<UnitsController>().prefabs = Enum.GetValues(typeof(UnitType)).Cast<UnitType>().Select(BuildPrefab).ToArray();
            units.SetActive(true);

            paths = new[] { BuildPath(new Vector3(-9, 2, 0), new Vector3(6, 2, 0)), BuildPath(new Vector3(3, -7, 0), new Vector3(-6, -1, 0)) };
            indicator = BuildIndicator(new Vector3(-9, 3, 0));
            launchers = new WaveLauncher[2];
            for (var i = 0; i < 2; i++)
            {
                var go = Inactive("WaveLauncher " + i);
                launchers[i] = go.AddComponent<WaveLauncher>();
                launchers[i].pathIndex = i;
                launchers[i].path = paths[i];
                launchers[i].waveIndicator = indicator;
                go.SetActive(true);
            }
        }

        static GameObject Inactive(string _name, GameObject _parent = null)
        {
            var go = new GameObject(_name);
            go.SetActive(false);
            if (_parent != null) go.transform.parent = _parent.transform;
            return go;
        }

        static EnemyUnit BuildPrefab(UnitType _type)
        {
            var go = Inactive(_type.ToString());
            go.AddComponent<tk2dSprite>();
            return (EnemyUnit)go.AddComponent(Type.GetType("NewUnits." + _type + ", Game"));
        }

        static Path BuildPath(Vector3 _from, Vector3 _to)
        {
            var path = new GameObject("Path").AddComponent<Path>();
            path.points = new[] { _from, _to };
            return path;
        }

        /// <summary>The indicator: arrow, fill, top sprites, a clickable item and its "+N" icon.</summary>
        public static WaveIndicator BuildIndicator(Vector3 _position)
        {
            var go = Inactive("WaveIndicator");
            go.AddComponent<tk2dUIItem>();
            var icon = Inactive("WaveIndicatorIcon", go).AddComponent<WaveIndicatorIcon>();
            icon.content = Inactive("Content", icon.gameObject);
            icon.content.SetActive(true);
            icon.content.AddComponent<Animation>().clip = new AnimationClip();
            icon.icon = Inactive("Icon", icon.content).AddComponent<tk2dSprite>();
            icon.text = Inactive("Text", icon.content).AddComponent<tk2dTextMesh>();
            var waveIndicator = go.AddComponent<WaveIndicator>();
            waveIndicator.arrow = Inactive("Arrow", go).transform;
            waveIndicator.indicator = Inactive("Indicator", go).transform;
            waveIndicator.time = Inactive("Time", go).AddComponent<tk2dClippedSprite>();
            waveIndicator.topSprite = Inactive("Top", go).AddComponent<tk2dSprite>();
            waveIndicator.topCriticalSprite = Inactive("TopCritical", go).AddComponent<tk2dSprite>();
            waveIndicator.waveIndicatorIcon = icon;
            foreach (Transform child in go.transform) child.gameObject.SetActive(true);
            go.transform.position = _position;
            go.SetActive(true);
            return waveIndicator;
        }

        public static WaveLauncher Owner(WaveIndicator _indicator)
        {
            return (WaveLauncher)typeof(WaveIndicator).GetField("ownedByWaveLauncher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_indicator);
        }

        public static void Run()
        {
            Engine.AddScene("Level1", BuildScene);
            GameController.isInMenu = false;
            WaveConfig.SetConfigDifficulty("Levels.Level1", UIDifficultySettings.Difficulty.Hard);
            Application.LoadLevel("Level1");
            Engine.onAudio += (_source, _action) => { if (_source.clip.name.StartsWith("SND_")) Program.Print("sound " + _source.clip.name + ": " + _action); };
            var waveController = WaveController.GetInstance();
            waveController.OnFirstWaveLaunchedEvent += () => Program.Print("first wave launched");
            var player = Player.GetInstance();
            GameController.Play();

            var next = new WaveData[launchers.Length];
            Action printLaunches = () =>
            {
                for (var i = 0; i < launchers.Length; i++)
                {
                    if (next[i] != null && launchers[i].nextWave != next[i]) Program.Print("path " + i + " launched wave " + next[i].id + " (" + LevelScenario.Units(next[i]) + "), waves counted " + waveController.currWave);
                    next[i] = launchers[i].nextWave;
                }
            };
            var seen = new HashSet<EnemyUnit>();
            for (var frame = 0; frame < 57 * 30; frame++)
            {
                if (frame == 10 * 30)
                {
                    Program.Print("click on the indicator, oxygen " + player.oxygen.ToString("0.0"));
                    indicator.GetComponent<tk2dUIItem>().SimulateClick();
                    Program.Print("icon " + indicator.waveIndicatorIcon.text.text + ", oxygen " + player.oxygen.ToString("0.0"));
                    printLaunches();
                    indicator.GetComponent<tk2dUIItem>().SimulateClick();
                    Program.Print("second click in the same showing, oxygen " + player.oxygen.ToString("0.0"));
                }
                Engine.Step(1f / 30);
                printLaunches();
                foreach (var unit in UnitsController.GetInstance().enemyUnits.Where(seen.Add).ToList())
                    Program.Print("spawned " + unit.name + " on path " + Array.IndexOf(paths, unit.path) + " at " + unit.position);
                if (frame % (3 * 30) == 0)
                {
                    var owner = Owner(indicator);
                    Program.Print("indicator " + indicator.status + ", owner " + (owner != null ? owner.name : "none") + ", fill top " + indicator.time.clipTopRight.y.ToString("0.00") + ", arrow " + indicator.arrow.rotation.eulerAngles.z.ToString("0") + " deg, scale " + indicator.localScale.x.ToString("0.00") + ", at " + indicator.position);
                }
            }
            Program.Print("lives " + player.lives + ", enemies alive " + UnitsController.GetInstance().enemyUnits.Count);
        }
    }
}
