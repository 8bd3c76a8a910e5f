/*
 * Loads the free-diamonds window through repeated TryLoad calls, shows it and shares from it. It
 * then checks from level select that TryLoad no longer opens it.
 */
using AGLibs;
using UI;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// `-- share`: TryLoad until the free diamonds window loads, share, then TryLoad never loads it again.
    /// </summary>
    public static class ShareScenario
    {
        /// <summary>The window's scene: description and a pulsing share button.</summary>
        public static void BuildFreeDiamonds()
        {
            var root = new GameObject("UIFreeDiamonds");
            // Built inactive so UIFreeDiamonds wakes with description and shareButton already set.
            root.SetActive(false);
            var window = root.AddComponent<UIFreeDiamonds>();
            window.description = Program.Add<tk2dTextMesh>(root, "Description");
            window.shareButton = Program.Add<tk2dUIItem>(root, "Share");
            window.shareButton.gameObject.AddComponent<UIPulsingGameObject>();
            root.SetActive(true);
        }

        public static void Run()
        {
            Engine.AddScene("UIFreeDiamonds", BuildFreeDiamonds);
            var tries = 0;
            // There is no cap on tries: the loop ends only once TryLoad has created an instance,
            // and tries counts every call, including the successful one.
            while (UIFreeDiamonds.Instance == null)
            {
                UIFreeDiamonds.TryLoad();
                tries++;
            }
            var window = UIFreeDiamonds.Instance;
            Program.Print("loaded on try " + tries);
            Engine.Run(0.5f);
            Program.Print("window " + window.status + ", description: " + window.description.text);
            ShopScenario.PrintPulse(window.shareButton.GetComponent<UIPulsingGameObject>());

            window.shareButton.SimulateClick();
            // The newest entry of Sharer.sharedTexts is the text the click shared.
            Program.Print("shared: " + Sharer.sharedTexts[Sharer.sharedTexts.Count - 1]);
            Engine.Run(0.5f);
            Program.Print("window " + window.status);
            Engine.AddScene("LevelSelect", ShopScenario.BuildLevelSelect);
            UI.LevelSelect.LevelSelectController.LoadMenu();
            var loads = 0;
            for (var i = 0; i < 20; i++)
            {
                UIFreeDiamonds.TryLoad();
                // loads counts calls after which any instance exists, so a window still alive from
                // before would count too.
                if (UIFreeDiamonds.Instance != null) loads++;
            }
            Program.Print("back to level select, TryLoad 20 more times: loaded " + loads + " times");
        }
    }
}
