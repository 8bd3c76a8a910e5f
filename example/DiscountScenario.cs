/*
 * Builds the discount offer's scene, opens it over a level select whose diamonds shop has been
 * loaded and then closed, and prints what the offer shows. LoadShop registers all three scene
 * builders before anything loads them. Run then keeps buying through the offer's button until the
 * offer stops being Shown, counting the shop's purchase-failed events along the way.
 */
using UI;
using UI.LevelSelect;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// `-- discount`: the discount offer of inapp4 shows, is bought unpaid until it hides, and a second offer is refused.
    /// </summary>
    public static class DiscountScenario
    {
        /// <summary>The offer's scene: description, a pulsing buy button that fits its text, diamonds explosion.</summary>
        public static void BuildDiscount()
        {
            var root = new GameObject("UIDiamondDiscount");
            // The root stays inactive while the component and its references are added, so
            // UIDiamondDiscount's Awake and OnEnable run only at the activation below, with every
            // field already set.
            root.SetActive(false);
            var discount = root.AddComponent<UIDiamondDiscount>();
            discount.description = Program.Add<tk2dTextMesh>(root, "Description");
            discount.buyButton = Program.Add<tk2dUIItem>(root, "Buy");
            discount.fitBuyButton = ShopScenario.AddFitButton(discount.buyButton.gameObject);
            discount.buyButton.gameObject.AddComponent<UIPulsingGameObject>();
            discount.diamondsExplosion = Program.Add<ParticleSystem>(root, "DiamondsExplosion");
            root.SetActive(true);
        }

        /// <summary>Level select with the shop loaded and closed, as the offer needs it.</summary>
        public static UIDiamondsShop LoadShop()
        {
            Engine.AddScene("LevelSelect", ShopScenario.BuildLevelSelect);
            Engine.AddScene("UIDiamondsShop", ShopScenario.BuildShop);
            Engine.AddScene("UIDiamondDiscount", BuildDiscount);
            LevelSelectController.LoadMenu();
            UIDiamondsShop.LoadScene();
            Engine.Run(0.5f);
            // buttons[0] is the "Close" item that BuildShop creates first, so this closes the
            // shop, and the half second after it lets the close finish.
            UIDiamondsShop.Instance.buttons[0].SimulateClick();
            Engine.Run(0.5f);
            return UIDiamondsShop.Instance;
        }

        public static void Run()
        {
            var shop = LoadShop();
            Program.Print("offer due " + UIDiamondDiscount.shouldShowDiscount + "; asked for it");
            UIDiamondDiscount.shouldLoad = true;
            UIDiamondDiscount.LoadScene();
            var discount = UIDiamondDiscount.Instance;
            Engine.Run(0.5f);
            Program.Print("offer " + discount.status + ", state " + GameStateController.Instance.state);
            Program.Print("description: " + discount.description.text);
            Program.Print("buy button: " + discount.fitBuyButton.text.text);
            ShopScenario.PrintPulse(discount.buyButton.GetComponent<UIPulsingGameObject>());

            var fails = 0;
            shop.OnPurchaseFailedEvent += () => fails++;
            // The loop has no fixed count: it repeats whole rounds while the offer is Shown, and i
            // only numbers the rounds for the output.
            for (var i = 1; discount.status == UIAnimatedWindowStatus.Shown; i++)
            {
                // Two clicks land in the same frame, and fails counts every purchase-failed event
                // the shop raises, so the printed total shows what the doubled click led to.
                discount.buyButton.SimulateClick();
                discount.buyButton.SimulateClick();
                Engine.Run(1f);
                Program.Print("buy " + i + " (clicked twice): failures " + fails + ", offer " + discount.status + ", diamonds " + Player.GetInstance().diamonds);
            }
            Engine.Run(0.5f);
            Program.Print("offer " + discount.status + ", state " + GameStateController.Instance.state);
            Program.Print("a second offer due " + UIDiamondDiscount.shouldShowDiscount + ": not asked for");
        }
    }
}
