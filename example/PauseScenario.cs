/*
 * Opens a running level's pause window and drives it through its buttons. After each step it
 * prints window status, pause flag, game state, scene name and level time. StartLevel loads the
 * level and starts play, and Click finds a window button by name. PrintState reads
 * LevelController.Instance, which exists only once "Level1" has loaded, so StartLevel must come
 * first.
 */
using System.Linq;
using HUD;
using Levels;
using UI;
using UI.Heroes;
using UI.LevelSelect;
using UnityEngine;
using WelsarioGames.Analytics;

namespace Example
{
    /// <summary>
    /// `-- pause`: the level's pause menu through Resume, a refused second open, Restart, Support and Menu.
    /// </summary>
    public static class PauseScenario
    {
        /// <summary>
        /// Order matters: BuildWindow takes the last name as the support button, so "Support" must
        /// stay last.
        /// </summary>
        static readonly string[] buttons = { "Resume", "Close", "Background", "Restart", "Menu", "Support" };

        /// <summary>The scenes: "Level1" (the waves scene, level controller and hero), "UIGamePaused" and "LevelSelect".</summary>
        public static void AddScenes()
        {
            Engine.AddScene("Level1", () =>
            {
                WavesScenario.BuildScene();
                new GameObject("LevelController").AddComponent<LevelController>();
                var heroes = new GameObject("HeroesController").AddComponent<HeroesController>();
                // The level starts with "Nurse" bought at hero level 2.
                heroes.boughtHeroID = "Nurse";
                heroes.heroLevel = 2;
            });
            Engine.AddScene("UIGamePaused", () => BuildWindow());
            Engine.AddScene("LevelSelect", ShopScenario.BuildLevelSelect);
        }

        static GamePaused BuildWindow()
        {
            var root = new GameObject("UIGamePaused");
            // Built inactive so GamePaused wakes with title, buttons and supportButton already
            // set.
            root.SetActive(false);
            var window = root.AddComponent<GamePaused>();
            window.title = Program.Add<tk2dTextMesh>(root, "Title");
            window.buttons = buttons.Select(_n => Program.Add<tk2dUIItem>(root, _n)).ToArray();
            window.supportButton = window.buttons.Last();
            root.SetActive(true);
            return window;
        }

        /// <summary>The level as the level select starts it.</summary>
        public static void StartLevel()
        {
            AddScenes();
            Application.LoadLevel("Level1");
            GameController.Play();
        }

        public static void Click(string _button)
        {
            // Matches on the object name from the buttons list; First throws
            // InvalidOperationException for an unknown name.
            GamePaused.GetInstance().buttons.First(_b => _b.name == _button).SimulateClick();
        }

        static void PrintState(string _what)
        {
            var window = GamePaused.GetInstance();
            // A missing window prints "no window" in place of a status, and level time prints with
            // two decimals, e.g. 3.00.
            Program.Print(_what + ": " + (window != null ? window.status.ToString() : "no window") + ", paused " + GameController.gamePaused
                + ", state " + GameStateController.Instance.state + ", scene " + Application.loadedLevelName + ", level time " + LevelController.Instance.levelTime.ToString("0.00"));
        }

        public static void Run()
        {
            StartLevel();
            // Three seconds of play pass first, so level time is above zero when pause opens.
            Engine.Run(3f);
            GamePaused.LoadScene();
            Program.Print("title \"" + GamePaused.GetInstance().title.text + "\"");
            PrintState("pause opened");
            Engine.Run(0.5f);
            PrintState("after 0.5 s");
            Click("Resume");
            PrintState("Resume");
            Engine.Run(0.5f);
            PrintState("after 0.5 s");

            // The second LoadScene comes 0.5 s after the first, while that window is open, and the
            // count of GamePaused objects shows whether it made another.
            GamePaused.LoadScene();
            Engine.Run(0.5f);
            GamePaused.LoadScene();
            PrintState("opened again, then a second open");
            Program.Print("pause windows: " + Object.FindObjectsOfType<GamePaused>().Length);

            var speed = SpeedMultiplier.Instance;
            // The multiplier is set to 2 before Restart and read again right after it, within the
            // same frame.
            speed.multiplier = 2f;
            Click("Restart");
            PrintState("Restart (speed was 2, now " + speed.multiplier + ")");
            Engine.Run(1f);
            PrintState("after 1 s");

            Engine.Run(5f);
            GamePaused.LoadScene();
            Engine.Run(0.5f);
            Click("Support");
            Program.Print("Support opened " + string.Join(", ", Engine.openedURLs));
            Click("Menu");
            foreach (var e in AutoSerializedAsset<AGAnalytics>.Instance.events) Program.Print("event " + e.name + " " + e.builder);
            // One frame is stepped so whatever the Menu click leaves for the next update has run
            // before scene and controllers are read.
            Engine.Step(Engine.frameSeconds);
            Program.Print("scene " + Application.loadedLevelName + ", in menu " + GameController.isInMenu + ", level select " + (LevelSelectController.Instance != null) + ", state " + GameStateController.Instance.state);
        }
    }
}
