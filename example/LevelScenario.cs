/*
 * Loads the level scene at a chosen difficulty and prints everything its WaveConfig reports: waves
 * and their units, scores, diamond range, building stops and per-path wave lists. The difficulty
 * is set and isInMenu cleared before LoadLevel. The config is then read through
 * WaveConfig.GetInstance and compared with the one the scene built.
 */
using System.Linq;
using Buildings;
using UnityEngine;
using Waves;

namespace Example
{
    /// <summary>
    /// `-- level`: the level select sets the difficulty, the level scene loads, and its config prints its figures.
    /// </summary>
    public static class LevelScenario
    {
        /// <summary>The level scene's config object, holding its own Level1.</summary>
        public static Levels.Level1 BuildConfig()
        {
            // The object carries only the Level1 component, and the scene holds nothing else.
            return new GameObject("LevelConfig").AddComponent<Levels.Level1>();
        }

        public static string Units(WaveData _wave)
        {
            // Each unit is written as type@time s/p path, so a unit of type T spawned at 4 on path
            // 1 prints "T@4s/p1"; units are joined with ", ".
            return string.Join(", ", _wave.units.Select(_u => _u.unitType + "@" + _u.time + "s/p" + _u.pathIndex));
        }

        public static void Run()
        {
            Engine.AddScene("Level1", () => BuildConfig());
            GameController.isInMenu = false;
            // The difficulty is keyed by the config's full type name and set before LoadLevel,
            // ahead of the config being created.
            WaveConfig.SetConfigDifficulty("Levels.Level1", UIDifficultySettings.Difficulty.Hard);
            Application.LoadLevel("Level1");

            var scene = Object.FindObjectOfType(typeof(WaveConfig));
            var config = WaveConfig.GetInstance();
            // config != scene prints True when the instance GetInstance returns is not the
            // component the scene built.
            Program.Print("config " + config.type + " (scene's own replaced: " + (config != scene) + "), difficulty " + config.difficulty);
            Program.Print("level name " + config.levelName + ", localized \"" + config.levelNameLocalized + "\"");
            foreach (var wave in config.waves)
                Program.Print("wave " + wave.id + " at " + wave.time + "s, path " + wave.pathIndex + ", parent " + (wave.parentWave != null ? wave.parentWave.id.ToString() : "-") + ": " + Units(wave));
            Program.Print("scores " + string.Join("/", config.scores) + ", diamonds " + config.diamondsRange.Item1 + "-" + config.diamondsRange.Item2 + ", price for next wave " + config.priceForNextWave + ", hero panel " + config.heroPanelOrientation);
            Program.Print("stop building: oxygen " + OxygenBuilding.stopBuilding + ", blood elevator " + BloodElevator.stopBuilding + ", shooting " + ShootingBuilding.stopBuilding + ", artillery " + ArtilleryBuilding.stopBuilding + ", vitamine " + VitamineBuilding.stopBuilding);
            Program.Print("first wave " + config.firstWave.id + " at " + config.firstWave.time + "s, last wave " + config.lastWave.id + " at " + config.lastWaveTime + "s, its last unit at " + config.lastWaveTimeWithLastUnitSpawnTime + "s");
            // Only paths 0 and 1 are listed.
            for (var path = 0; path < 2; path++)
                Program.Print("waves for path " + path + ": " + string.Join(", ", config.GetWavesForPath(path).Select(_w => _w.id)));
            Program.Print("available units: " + string.Join(", ", config.availableUnits.Select(_p => _p.Key + " " + _p.Value)));
        }
    }
}
