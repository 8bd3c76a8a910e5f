/*
 * Builds the level select and the diamonds shop from plain objects, then opens the shop over level
 * select. It prints the packs, the pulsing best-offer marker and the course of one purchase, then
 * closes the shop. AddFitButton, BuildLevelSelect, BuildShop and PrintPulse are also used by the
 * discount and share scenarios; the discount one also closes the shop through buttons[0].
 */
using System;
using UI;
using UI.LevelSelect;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// `-- shop`: level select, then the diamonds shop: its packs, one purchase the store leaves unpaid, close.
    /// </summary>
    public static class ShopScenario
    {
        /// <summary>A button that fits its "Background" sprite to its "Text".</summary>
        public static FitButtonToText AddFitButton(GameObject _go)
        {
            var fit = _go.AddComponent<FitButtonToText>();
            // Text and Background become children of the given object, so the fit button works on
            // whatever object it is put on, here a pack's Price child.
            fit.text = Program.Add<tk2dTextMesh>(_go, "Text");
            fit.background = Program.Add<tk2dSprite>(_go, "Background");
            return fit;
        }

        public static void BuildLevelSelect()
        {
            Program.Add<LevelSelectController>(null, "LevelSelect");
        }

        /// <summary>The shop's scene: close buttons, packs inapp1 to inapp3, the overlay, the resources animation.</summary>
        public static void BuildShop()
        {
            var root = new GameObject("UIDiamondsShop");
            root.SetActive(false);
            var shop = root.AddComponent<UIDiamondsShop>();
            // Close must stay at index 0, because this Run and the discount scenario close the
            // shop through buttons[0].
            shop.buttons = new[] { Program.Add<tk2dUIItem>(root, "Close"), Program.Add<tk2dUIItem>(root, "Background") };
            shop.diamondsInApps = new[] { BuildInApp(root, "inapp1"), BuildInApp(root, "inapp2"), BuildInApp(root, "inapp3") };
            var fade = new GameObject("InAppFade");
            fade.SetActive(false);
            // One chained assignment gives the same overlay sprite to the InAppFade and to the
            // shop. The overlay starts hidden, and the fade object is activated only afterwards.
            shop.inAppOverlay = fade.AddComponent<InAppFade>().overlay = Program.Add<tk2dSprite>(fade, "Overlay");
            shop.inAppOverlay.SetActive(false);
            fade.SetActive(true);
            // The resources animation sits at the scene root, not under the shop.
            var resources = Program.Add<UIAnimatedResourcesController>(null, "AnimatedResources");
            resources.countText = Program.Add<tk2dTextMesh>(resources.gameObject, "Count");
            resources.animator = Program.Add<tk2dSpriteAnimator>(resources.gameObject, "Diamonds");
            // Each pack id gets one clip of two frames at 10 fps, played once, so a clip lasts 2 /
            // 10 = 0.2 s.
            resources.animator.clips = Array.ConvertAll(new[] { "AR_inapp1", "AR_inapp2", "AR_inapp3" }, _id =>
                new tk2dSpriteAnimationClip { name = _id, fps = 10, frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() }, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once });
            // This is the only UIPulsingGameObject in the shop, which Run finds with
            // GetComponentInChildren.
            Program.Add<UIPulsingGameObject>(root, "BestOffer");
            root.SetActive(true);
        }

        static UIDiamondsInApp BuildInApp(GameObject _root, string _id)
        {
            var inApp = Program.Add<UIDiamondsInApp>(_root, _id);
            var price = new GameObject("Price");
            price.transform.parent = inApp.transform;
            inApp.priceButton = AddFitButton(price);
            inApp.diamondsText = Program.Add<tk2dTextMesh>(inApp.gameObject, "Diamonds");
            inApp.buyButton = Program.Add<tk2dUIItem>(inApp.gameObject, "Buy");
            return inApp;
        }

        /// <summary>Prints the pulsing object's scale ten times a second for a second.</summary>
        public static void PrintPulse(UIPulsingGameObject _pulsing)
        {
            // Samples are taken after each 0.1 s run, at 0.1, 0.2 … 1.0 s, giving ten values on
            // one line.
            var scales = "";
            for (var i = 0; i < 10; i++)
            {
                Engine.Run(0.1f);
                scales += " " + _pulsing.localScale.x.ToString("0.00");
            }
            Program.Print(_pulsing.name + " scale over a second:" + scales);
        }

        public static void Run()
        {
            Engine.AddScene("LevelSelect", BuildLevelSelect);
            Engine.AddScene("UIDiamondsShop", BuildShop);
            LevelSelectController.LoadMenu();
            UIDiamondsShop.LoadScene();
            var shop = UIDiamondsShop.Instance;
            Engine.Run(0.5f);
            Program.Print("shop " + shop.status + ", state " + GameStateController.Instance.state);
            foreach (var inApp in shop.diamondsInApps)
                Program.Print(inApp.id + ": price " + inApp.priceButton.text.text + ", diamonds " + inApp.diamondsText.text);
            PrintPulse(shop.GetComponentInChildren<UIPulsingGameObject>());

            shop.OnPurchaseFailedEvent += () => Program.Print("purchase failed; overlay shown " + shop.inAppOverlay.activeSelf);
            Program.Print("buy inapp2 (diamonds " + Player.GetInstance().diamonds + ")");
            shop.GetInApp("inapp2").buyButton.SimulateClick();
            // The state is read once after a single frame and again after a further second, so the
            // output shows the purchase just after the click and once it has run its course.
            Engine.Step(Engine.frameSeconds);
            Program.Print("purchase started " + shop.purchaseStarted + ", overlay shown " + shop.inAppOverlay.activeSelf);
            Engine.Run(1f);
            Program.Print("purchase started " + shop.purchaseStarted + ", overlay shown " + shop.inAppOverlay.activeSelf + ", diamonds " + Player.GetInstance().diamonds);

            shop.buttons[0].SimulateClick();
            Engine.Run(0.5f);
            Program.Print("closed: shop " + shop.status + ", state " + GameStateController.Instance.state);
        }
    }
}
