/*
 * Tests for the in-game pause menu and the encyclopedia window: their show and hide animations,
 * the paused flag, the GameStateController state, analytics events and the encyclopedia's paging.
 * The constructor resets the engine and starts play before each test, and helpers open a window
 * and then run the engine long enough for its show animation to finish. Button clicks go through
 * PauseScenario.Click or tk2dUIItem.SimulateClick. Time is advanced with Engine.Run or a single
 * Engine.Step, so a status checked right after a click sees the window mid-animation.
 */
using System.Linq;
using Example;
using Tips;
using UI;
using UI.Encyclopedia;
using HUD;
using Levels;
using UI.Heroes;
using UnityEngine;
using WelsarioGames.Analytics;
using Xunit;

namespace Tests
{
    using Assert = Xunit.Assert;

    public class PauseTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from an Engine.Reset
        /// with the game playing.
        /// </summary>
        public PauseTests()
        {
            Engine.Reset();
            GameController.Play();
        }

        /// <summary>
        /// Loads LevelSelect with encyclopedia scenes whose item template holds _itemsPerPage
        /// entries, then runs 0.6 s so that the window reaches Shown.
        /// </summary>
        static UIEncyclopedia OpenEncyclopedia(int _itemsPerPage)
        {
            EncyclopediaScenario.AddScenes(_itemsPerPage);
            Application.LoadLevel("LevelSelect");
            UIEncyclopedia.LoadScene();
            Engine.Run(0.6f);
            return UIEncyclopedia.GetInstance();
        }

        static UIEncyclopediaCategory OpenEnemies(int _itemsPerPage)
        {
            OpenEncyclopedia(_itemsPerPage);
            // Index 1 is the category opened by the EnemiesCategory button, and one frame lets the
            // switch take effect.
            EncyclopediaScenario.Button("EnemiesCategory").SimulateClick();
            Engine.Step(Engine.frameSeconds);
            return UIEncyclopedia.GetInstance().categories[1];
        }

        /// <summary>
        /// Gives the names of the active items on a page in slot order, so hidden slots drop out.
        /// </summary>
        static string[] Shown(UIEncyclopediaPage _page) => _page.items.Where(_i => _i.activeSelf).Select(_i => _i.name).ToArray();

        static GamePaused OpenPause()
        {
            GamePaused.LoadScene();
            // 0.5 s is long enough for the pause window to reach Shown.
            Engine.Run(0.5f);
            return GamePaused.GetInstance();
        }

        [Fact]
        public void PauseMenuPausesTheGameAndResumeCloseAndBackgroundResumeIt()
        {
            PauseScenario.StartLevel();
            // Each button is tried on a freshly reopened window, which also checks that pause and
            // resume can repeat.
            foreach (var button in new[] { "Resume", "Close", "Background" })
            {
                var window = OpenPause();
                Assert.Equal(UIAnimatedWindowStatus.Shown, window.status);
                Assert.True(GameController.gamePaused);
                Assert.Equal(GameStateController.State.LevelPaused, GameStateController.Instance.state);
                PauseScenario.Click(button);
                // The pause lifts at the click, while the window is still hiding; it only reports
                // Hidden after 0.5 s.
                Assert.False(GameController.gamePaused);
                Engine.Run(0.5f);
                Assert.Equal(UIAnimatedWindowStatus.Hidden, window.status);
                Assert.Equal(GameStateController.State.Level, GameStateController.Instance.state);
            }
        }

        [Fact]
        public void RestartResetsTheSpeedAndPlaysTheLevelFromItsStart()
        {
            PauseScenario.StartLevel();
            // Six seconds in, the level has reached wave 1, as the next assertions confirm.
            Engine.Run(6f);
            var level = LevelController.Instance;
            Assert.Equal(1, level.currWave);
            var speed = SpeedMultiplier.Instance;
            speed.multiplier = 2f;
            OpenPause();
            PauseScenario.Click("Restart");
            Engine.Run(1f);
            // One second after Restart, the speed is back to 1, there is a new LevelController,
            // and its levelTime is about 1, so it counted from zero.
            Assert.Equal(1f, speed.multiplier);
            Assert.False(GameController.gamePaused);
            Assert.NotSame(level, LevelController.Instance);
            Assert.Equal(1f, LevelController.Instance.levelTime, 3);
            Assert.Equal(0, LevelController.Instance.currWave);
            Assert.Equal(GameStateController.State.Level, GameStateController.Instance.state);
            // The pause menu can be opened again after a restart.
            Assert.Equal(UIAnimatedWindowStatus.Shown, OpenPause().status);
        }

        [Fact]
        public void MenuLogsTheDefeatAndLoadsLevelSelectAndSupportOpensItsPage()
        {
            PauseScenario.StartLevel();
            EncyclopediaScenario.AddScenes(2);
            tk2dSwitchCollectionsByPlatform.usedHighResTextures = false;
            Engine.Run(6f);
            // Six seconds of play have marked Rocky as seen but not Volt.
            Assert.True(EnemyTipContent.AlreadySeen("Rocky"));
            Assert.False(EnemyTipContent.AlreadySeen("Volt"));
            OpenPause();
            PauseScenario.Click("Support");
            // OpenURL only adds to Engine.openedURLs, so this checks that exactly one URL was
            // opened.
            Assert.Equal(new[] { "http://www.game-site.example/support" }, Engine.openedURLs);
            PauseScenario.Click("Menu");
            // Single also asserts that Menu logged exactly one analytics event.
            var e = AutoSerializedAsset<AGAnalytics>.Instance.events.Single();
            Assert.Equal("userDefeat", e.name);
            // Parameters are joined as key=value in order; levelTime 6 comes from the 6 s run, and
            // lives are read from Player when the assertion runs.
            Assert.Equal("levelName=Level1 levelTime=6 waveId=1 defeatType=backToMenu remainingLives=" + Player.GetInstance().lives + " userTablets=0 userDiamonds=0 heroType=Nurse heroLevel=2",
                string.Join(" ", e.builder.parameters.Select(_p => _p.Key + "=" + _p.Value)));
            Assert.Equal("LevelSelect", Application.loadedLevelName);
            Assert.True(GameController.isInMenu);

            // The destroyed pause window's hide ends without it; the encyclopedia opens at level select.
            Engine.Step(Engine.frameSeconds);
            UIEncyclopedia.LoadScene();
            Engine.Run(0.6f);
            // Opening the encyclopedia at level select also brings up the heroes room.
            Assert.NotNull(UIHeroesRoom.GetInstance());
            EncyclopediaScenario.Button("Close").SimulateClick();
            Engine.Run(0.6f);
            Assert.Equal(GameStateController.State.LevelSelect, GameStateController.Instance.state);
        }

        [Fact]
        public void PauseMenuRefusesToOpenOverAShownWindow()
        {
            PauseScenario.StartLevel();
            EncyclopediaScenario.AddScenes(2);
            UIEncyclopedia.LoadScene();
            // After only one frame the encyclopedia is still on screen, so the pause request is
            // refused: the game is not paused and the pause window stays Hidden.
            Engine.Step(Engine.frameSeconds);
            GamePaused.LoadScene();
            Assert.False(GameController.gamePaused);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, GamePaused.GetInstance().status);
        }

        [Fact]
        public void HideDoesNothingUnlessShown()
        {
            PauseScenario.StartLevel();
            GamePaused.LoadScene();
            // Close during Showing is ignored; the window goes on to Shown and the game stays
            // paused.
            PauseScenario.Click("Close");
            Assert.Equal(UIAnimatedWindowStatus.Showing, GamePaused.GetInstance().status);
            Engine.Run(0.5f);
            Assert.Equal(UIAnimatedWindowStatus.Shown, GamePaused.GetInstance().status);
            Assert.True(GameController.gamePaused);
        }

        [Fact]
        public void EncyclopediaListsEnemiesByPriorityAndRestoresTheStateOnClose()
        {
            tk2dSwitchCollectionsByPlatform.usedHighResTextures = false;
            // Rocky is marked seen before opening; the seen enemy shows "MAX" and its own
            // thumbnail, while the first enemy falls back to Default_Thumbnail.
            EnemyTipContent.SetAlreadySeen("Rocky");
            var window = OpenEncyclopedia(2);
            Assert.NotNull(UIHeroesRoom.GetInstance());
            Assert.Equal(UIAnimatedWindowStatus.Shown, window.status);
            Assert.True(GameController.gamePaused);
            Assert.True(Camera2D.Instance.freezed);
            Assert.Equal(GameStateController.State.Encyclopedia, GameStateController.Instance.state);
            // Opening the encyclopedia logs exactly one event, named "click".
            Assert.Equal("click", AutoSerializedAsset<AGAnalytics>.Instance.events.Single().name);

            EncyclopediaScenario.Button("EnemiesCategory").SimulateClick();
            Engine.Step(Engine.frameSeconds);
            var enemies = window.categories[1];
            // Five enemies at two per page give pages [Tuberculosis, Rabies_Mini], [Pneumococcus,
            // Volt] and [Rocky], so two Next clicks reach Rocky on the last page, where Next is
            // hidden.
            Assert.Equal(new[] { "Tuberculosis", "Rabies_Mini" }, Shown(enemies.pages[0]));
            window.nextButton.SimulateClick();
            window.nextButton.SimulateClick();
            var rocky = (EnemiesItem)enemies.pages[2].items[0];
            Assert.Equal(new[] { "MAX", "Rocky_Thumbnail" }, new[] { rocky.attackText.text, rocky.thumbnailSprite.spriteName });
            Assert.Equal("Default_Thumbnail", ((EnemiesItem)enemies.pages[0].items[0]).thumbnailSprite.spriteName);
            Assert.False(window.nextButton.activeSelf);

            // The first Close goes back through the history to the category list; the second, with
            // an empty history, hides the window and restores the unpaused game, the unfrozen
            // camera and the LevelSelect state.
            EncyclopediaScenario.Button("Close").SimulateClick();
            Assert.True(window.categories[0].activeSelf);
            EncyclopediaScenario.Button("Close").SimulateClick();
            Engine.Run(0.6f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, window.status);
            Assert.False(GameController.gamePaused);
            Assert.False(Camera2D.Instance.freezed);
            Assert.Equal(GameStateController.State.LevelSelect, GameStateController.Instance.state);
        }

        [Fact]
        public void BackOnAFirstPageReopensTheSavedCategoryOnThePageLeft()
        {
            var window = OpenEncyclopedia(2);
            var first = window.categories[0];
            // A first category of two pages, both holding the category buttons.
            first.pages.Add(first.pages[0]);
            // Enters Enemies from page 0, closes back, moves to page 1 and enters Enemies again,
            // so Back must return to page 1 and not page 0.
            EncyclopediaScenario.Button("EnemiesCategory").SimulateClick();
            EncyclopediaScenario.Button("Close").SimulateClick();
            window.nextButton.SimulateClick();
            EncyclopediaScenario.Button("EnemiesCategory").SimulateClick();
            window.backButton.SimulateClick();
            Assert.True(first.activeSelf);
            Assert.Equal(1, first.currPage);
        }

        [Fact]
        public void CloseWithAnEmptyHistoryHidesTheEncyclopedia()
        {
            var window = OpenEncyclopedia(2);
            EncyclopediaScenario.Button("Close").SimulateClick();
            // With nothing to go back to, Close starts hiding and unpauses at once, before the
            // animation ends.
            Assert.Equal(UIAnimatedWindowStatus.Hiding, window.status);
            Assert.False(GameController.gamePaused);
        }

        [Fact]
        public void ASwipeUnder50PixelsTurnsNothing()
        {
            var enemies = OpenEnemies(2);
            UIEncyclopedia.GetInstance().nextButton.SimulateClick();
            // Drags of 45 px in either direction (300 to 345, 300 to 255) leave page 1; a drag of
            // 55 px toward larger x turns back to page 0.
            EncyclopediaScenario.Swipe(300f, 345f);
            Assert.Equal(1, enemies.currPage);
            EncyclopediaScenario.Swipe(300f, 255f);
            Assert.Equal(1, enemies.currPage);
            EncyclopediaScenario.Swipe(300f, 355f);
            Assert.Equal(0, enemies.currPage);
        }

        [Fact]
        public void PagesSplitAtTheTemplatesItemCountWithTheRestHidden()
        {
            var enemies = OpenEnemies(3);
            // Five enemies at three per page give two pages, with the second page's third slot
            // hidden.
            Assert.Equal(2, enemies.numPages);
            Assert.Equal(new[] { "Tuberculosis", "Rabies_Mini", "Pneumococcus" }, Shown(enemies.pages[0]));
            Assert.Equal(new[] { "Volt", "Rocky" }, Shown(enemies.pages[1]));
            Assert.False(enemies.pages[1].items[2].activeSelf);
        }
    }
}
