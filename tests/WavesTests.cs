/*
 * Tests a level's wave configuration and how waves are launched. LoadLevel registers a scene
 * builder, sets Level1 to Hard, loads the scene and returns WaveConfig.GetInstance(). Launchers
 * spawn waves on their paths, the indicator shows the time left before the next wave and can be
 * clicked to launch it early for oxygen, and WaveController counts launched waves. Static state
 * such as the buildings' stopBuilding flags and WaveConfig's config name outlives a single test,
 * so the tests set or reset it explicitly.
 */
using System.Linq;
using System.Reflection;
using Buildings;
using Example;
using UnityEngine;
using Waves;
using Xunit;

namespace Tests
{
    using Assert = Xunit.Assert;

    public class WavesTests
    {
        public WavesTests()
        {
            Engine.Reset();
            // Level restrictions are not applied while in the menu, as
            // ALevelsRestrictionsClearThePreviousLevelsFlagsButNotInTheMenu shows, so each test
            // starts outside it.
            GameController.isInMenu = false;
        }

        static WaveConfig LoadLevel(System.Action _build)
        {
            Engine.AddScene("Level1", _build);
            // The difficulty is set for this config name before the level loads, so the loaded
            // config reports Hard.
            WaveConfig.SetConfigDifficulty("Levels.Level1", UIDifficultySettings.Difficulty.Hard);
            Application.LoadLevel("Level1");
            return WaveConfig.GetInstance();
        }

        /// <summary>
        /// Copied into an array so the tests can index it and compare it as it stood at that
        /// moment.
        /// </summary>
        static EnemyUnit[] Enemies() => UnitsController.GetInstance().enemyUnits.ToArray();

        [Fact]
        public void LevelSetupPutsLevel1WithItsWavesDefaultsAndRestrictions()
        {
            var config = LoadLevel(() => LevelScenario.BuildConfig());
            Assert.IsType<Levels.Level1>(config);
            Assert.Single(Object.FindObjectsOfType<WaveConfig>());
            Assert.Equal(UIDifficultySettings.Difficulty.Hard, config.difficulty);
            Assert.Equal("The Lungs", config.levelNameLocalized);
            Assert.Equal(new[] { 0, 1, 2, 3 }, config.waves.Select(_w => _w.id));
            // Each wave's parent is the one before it; -1 marks wave 0, which has none.
            Assert.Equal(new[] { -1, 0, 1, 2 }, config.waves.Select(_w => _w.parentWave != null ? _w.parentWave.id : -1));
            Assert.Equal(new[] { 18, 10, 2 }, config.scores);
            Assert.Equal(33, config.priceForNextWave);
            Assert.Equal(UI.Heroes.HeroPanel.Orientation.Left, config.heroPanelOrientation);
            Assert.True(ArtilleryBuilding.stopBuilding);
            Assert.False(OxygenBuilding.stopBuilding || ShootingBuilding.stopBuilding || BloodElevator.stopBuilding || VitamineBuilding.stopBuilding);
            // lastWaveTime before lastWave was ever read.
            Assert.Equal(50f, config.lastWaveTime);
            // Exceeds lastWaveTime by 4 s.
            Assert.Equal(54f, config.lastWaveTimeWithLastUnitSpawnTime);
            Assert.Equal(5f, config.firstWave.time);
            // Only waves 1 and 3 belong to path 1.
            Assert.Equal(new[] { 1, 3 }, config.GetWavesForPath(1).Select(_w => _w.id));
            Assert.Equal(3, config.availableUnits["Rocky"]);
            Assert.Equal(2, config.availableUnits["Pneumococcus"]);
        }

        [Fact]
        public void LaunchersLaunchTheirWavesAndAClickLaunchesTheNextEarlyOnBothPaths()
        {
            var sounds = 0;
            Engine.onAudio += (_source, _action) => { if (_source.clip.name == "SND_Last_Wave_Launched") sounds++; };
            LoadLevel(WavesScenario.BuildScene);
            var indicator = WavesScenario.indicator;
            GameController.Play();
            // The first wave is due at 5 s, so 5.1 s is enough to launch it: one Rocky appears on
            // the first path.
            Engine.Run(5.1f);
            Assert.Equal(1, WaveController.GetInstance().currWave);
            Assert.Equal(new[] { "Rocky(Clone)" }, Enemies().Select(_e => _e.name));
            Assert.Equal(WavesScenario.paths[0], Enemies()[0].path);

            Engine.Run(2.9f);
            // 8 s in: 12 s of the 15 s wait for wave 1 remain.
            Assert.Equal(1 - 12f / 15, indicator.time.clipTopRight.y, 2);
            // Compared to 0 decimal places, that is, to the nearest degree.
            Assert.Equal(204f, indicator.arrow.rotation.eulerAngles.z, 0);
            var view = Camera.main.WorldToViewportPoint(indicator.position);
            Assert.True(view.x >= 0.05f && view.y <= 0.94f);

            var oxygen = Player.GetInstance().oxygen;
            indicator.GetComponent<tk2dUIItem>().SimulateClick();
            // Clicking with 12 of 15 s left pays priceForNextWave scaled by that fraction: 33 * 12
            // / 15 = 26.4, shown rounded as "+26".
            Assert.Equal(33 * 12f / 15, Player.GetInstance().oxygen - oxygen, 1);
            Assert.Equal("+26", indicator.waveIndicatorIcon.text.text);
            // Wave 1 sits on both paths, so a single click moves both launchers on, to waves 2 and
            // 3.
            Assert.Equal(new[] { 2, 3 }, WavesScenario.launchers.Select(_l => _l.nextWave.id));
            Engine.Run(0.1f);
            // The early wave puts one Tuberculosis on each path.
            Assert.Equal(WavesScenario.paths, Enemies().Where(_e => _e.name.StartsWith("Tuberculosis")).Select(_e => _e.path));
            // A click while the "+N" popup still fades grants its oxygen too.
            oxygen = Player.GetInstance().oxygen;
            indicator.GetComponent<tk2dUIItem>().SimulateClick();
            Assert.True(Player.GetInstance().oxygen > oxygen);

            // Forty more seconds launch all four waves; the last-wave sound plays once and the
            // indicator ends up hidden.
            Engine.Run(40);
            Assert.Equal(4, WaveController.GetInstance().currWave);
            Assert.Equal(1, sounds);
            Assert.Equal(UITweenAdjustedByDPI.TweenStatus.Hide, indicator.status);
        }

        [Fact]
        public void OnlyTheOwnerOrAnyoneWhileUnownedHidesOrUpdatesTheIndicator()
        {
            WavesScenario.BuildScene();
            var indicator = WavesScenario.indicator;
            var owner = WavesScenario.launchers[0];
            var other = WavesScenario.launchers[1];
            // While owned, the other launcher can neither update nor hide the indicator. The bar
            // shows 1 minus the remaining fraction, so 0.25 gives 0.75.
            indicator.Show(owner);
            indicator.SetRemainingWaveTime(other, 0.5f);
            indicator.Hide(other);
            Assert.Equal(UITweenAdjustedByDPI.TweenStatus.Showing, indicator.status);
            Assert.Equal(1f, indicator.time.clipTopRight.y);
            indicator.SetRemainingWaveTime(owner, 0.25f);
            Assert.Equal(0.75f, indicator.time.clipTopRight.y);
            indicator.Hide(owner);
            // After the owner hides it, the indicator is unowned, so the other launcher's update
            // applies and then it becomes the owner.
            indicator.SetRemainingWaveTime(other, 0.5f);
            Assert.Equal(0.5f, indicator.time.clipTopRight.y);
            indicator.Show(other);
            indicator.Hide(owner);
            Assert.Equal(UITweenAdjustedByDPI.TweenStatus.Showing, indicator.status);
        }

        [Fact]
        public void OneClickPerShowing()
        {
            LoadLevel(WavesScenario.BuildScene);
            GameController.Play();
            Engine.Step(1f / 30);
            var waveController = WaveController.GetInstance();
            // The second click is ignored; a click counts again only after the indicator has been
            // shown anew.
            waveController.OnNextWaveClicked(null);
            waveController.OnNextWaveClicked(null);
            Assert.Equal(1, waveController.currWave);
            waveController.OnShowWaveIndicator(null);
            waveController.OnNextWaveClicked(null);
            Assert.Equal(2, waveController.currWave);
        }

        [Fact]
        public void AWaveHeldByTwoPathsCountsOnce()
        {
            var sounds = 0;
            Engine.onAudio += (_source, _action) => { if (_source.clip.name == "SND_Last_Wave_Launched") sounds++; };
            // Wave 1, on both paths, becomes the last wave.
            LoadLevel(WavesScenario.BuildScene).waves.RemoveRange(2, 2);
            GameController.Play();
            // By 20.1 s both launchers have no next wave, currWave is 2 and the last-wave sound
            // played once, even though two paths share wave 1.
            Engine.Run(20.1f);
            Assert.All(WavesScenario.launchers, _l => Assert.Null(_l.nextWave));
            Assert.Equal(2, WaveController.GetInstance().currWave);
            Assert.Equal(1, sounds);
        }

        [Fact]
        public void ALevelsRestrictionsClearThePreviousLevelsFlagsButNotInTheMenu()
        {
            // BuildConfig clears the flag left by an earlier level and applies Level1's artillery
            // restriction; in the menu it changes neither flag.
            OxygenBuilding.stopBuilding = true;
            LevelScenario.BuildConfig();
            Assert.False(OxygenBuilding.stopBuilding);
            Assert.True(ArtilleryBuilding.stopBuilding);

            GameController.isInMenu = true;
            ArtilleryBuilding.stopBuilding = false;
            OxygenBuilding.stopBuilding = true;
            LevelScenario.BuildConfig();
            GameController.isInMenu = false;
            Assert.True(OxygenBuilding.stopBuilding);
            Assert.False(ArtilleryBuilding.stopBuilding);
        }

        [Fact]
        public void GetInstanceWithNoNameSetKeepsTheScenesConfig()
        {
            // The level select's name is static and no game call clears it; a fresh run has none.
            typeof(WaveConfig).GetField("_levelConfigName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var scene = LevelScenario.BuildConfig();
            WaveConfig.SetConfigDifficulty("", UIDifficultySettings.Difficulty.Hard);
            // GetInstance hands back the config built in the scene, and that config keeps Easy
            // rather than the Hard just passed.
            Assert.Same(scene, WaveConfig.GetInstance());
            Assert.Equal(UIDifficultySettings.Difficulty.Easy, scene.difficulty);
        }
    }
}
