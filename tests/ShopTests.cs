/*
 * Tests the diamonds shop, the discount window, the free-diamonds share window and a pulsing
 * scale, driving clicks through a simulated engine and moving time forward with Engine.Run or
 * Engine.Step. OpenShop subscribes to the shop's failure and purchase events, so _failed and
 * _purchased record every result from that shop. In these tests a buy fails until store.PayFor has
 * marked the item as paid, and succeeds once it has. ShowDiscount calls OpenShop before loading
 * the discount, and LoadFreeDiamonds registers its scene before loading it, so the order of these
 * calls matters.
 */
using System.Linq;
using AGLibs;
using Example;
using Libs.InAppPurchases;
using UI;
using UI.LevelSelect;
using UnityEngine;
using WelsarioGames.Analytics;
using Xunit;

namespace Tests
{
    using Assert = Xunit.Assert;

    public class ShopTests
    {
        /// <summary>
        /// Counts failure events raised by the shop from OpenShop, so it stays zero in tests that
        /// never open one.
        /// </summary>
        int _failed;
        /// <summary>
        /// Id of the last product reported as bought; null until a purchase succeeds, which the
        /// last test checks.
        /// </summary>
        string _purchased;

        public ShopTests()
        {
            // xUnit creates a new instance for every test, so this reset runs before each one.
            Engine.Reset();
        }

        static AGInApp store => AutoSerializedAsset<AGInApp>.Instance;
        static int diamonds => Player.GetInstance().diamonds;

        UIDiamondsShop OpenShop()
        {
            // The handlers are attached before any buy can start, so no result is lost.
            var shop = DiscountScenario.LoadShop();
            shop.OnPurchaseFailedEvent += () => _failed++;
            shop.OnPurchasedEvent += _id => _purchased = _id;
            return shop;
        }

        UIDiamondDiscount ShowDiscount()
        {
            OpenShop();
            // The flag is set before LoadScene, and the half second that follows gives the window
            // time to appear before its texts and status are read.
            UIDiamondDiscount.shouldLoad = true;
            UIDiamondDiscount.LoadScene();
            Engine.Run(0.5f);
            return UIDiamondDiscount.Instance;
        }

        static UIFreeDiamonds LoadFreeDiamonds()
        {
            // The scene is registered first so that TryLoad has something to load; the loop keeps
            // calling TryLoad until an instance exists.
            Engine.AddScene("UIFreeDiamonds", ShareScenario.BuildFreeDiamonds);
            while (UIFreeDiamonds.Instance == null) UIFreeDiamonds.TryLoad();
            Engine.Run(0.5f);
            return UIFreeDiamonds.Instance;
        }

        [Fact]
        public void ShopShowsPacksFailsUnpaidAndGivesPaidDiamonds()
        {
            var shop = OpenShop();
            UIDiamondsShop.LoadScene();
            Engine.Run(0.5f);
            var inApp = shop.GetInApp("inapp2");
            Assert.Equal("4.99$", inApp.priceButton.text.text);
            Assert.Equal("3000", inApp.diamondsText.text);

            // Nothing is paid yet, so this click fails: _failed becomes 1, the overlay is gone
            // again and no diamonds are granted.
            inApp.buyButton.SimulateClick();
            Engine.Run(1f);
            Assert.Equal(1, _failed);
            Assert.False(shop.purchaseStarted);
            Assert.False(shop.inAppOverlay.activeSelf);
            Assert.Equal(0, diamonds);

            // Once inapp2 is marked paid, the same button succeeds and grants the 3000 diamonds
            // shown on the pack, with exactly one analytics event and one transaction.
            store.PayFor("inapp2");
            inApp.buyButton.SimulateClick();
            Engine.Run(1f);
            Assert.Equal("inapp2", _purchased);
            Assert.Equal(3000, diamonds);
            Assert.True(shop.alreadyPurchasedAtLeastOneInApp);
            Assert.Equal("AR_inapp2", UIAnimatedResourcesController.Instance.animator.CurrentClip.name);
            Assert.Equal("transaction", AutoSerializedAsset<AGAnalytics>.Instance.events.Single().name);
            Assert.StartsWith("inapp2 InApp Purchase", GAI.Instance.transactions.Single());
            Assert.False(shop.inAppOverlay.activeSelf);

            shop.buttons[1].SimulateClick();
            Engine.Run(0.5f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, shop.status);
        }

        [Fact]
        public void DiscountShowsInapp4AndHidesOncePaid()
        {
            var discount = ShowDiscount();
            Assert.Equal("2500 diamonds for only $1.99!", discount.description.text);
            Assert.Equal("Buy for $1.99", discount.fitBuyButton.text.text);
            Assert.False(UIDiamondDiscount.shouldShowDiscount);

            store.PayFor("inapp4");
            discount.buyButton.SimulateClick();
            Engine.Run(2f);
            Assert.Equal(2500, diamonds);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, discount.status);
        }

        [Fact]
        public void DiscountBuysOnceAtATimeAndHidesAfterTheFifthFailure()
        {
            var discount = ShowDiscount();
            // Each pass clicks twice but the failure count rises by only one, so a click is
            // ignored while a purchase is in progress. The window stays shown through four
            // failures and is hidden after the fifth.
            for (var i = 1; i <= 5; i++)
            {
                Assert.Equal(UIAnimatedWindowStatus.Shown, discount.status);
                discount.buyButton.SimulateClick();
                discount.buyButton.SimulateClick();
                Engine.Run(1f);
                Assert.Equal(i, _failed);
            }
            Assert.Equal(UIAnimatedWindowStatus.Hidden, discount.status);
        }

        [Fact]
        public void DelayedDiscountSkipsRichPlayersAHiddenShopButtonAndOtherWindows()
        {
            var discount = ShowDiscount();
            discount.Hide();
            Engine.Run(0.5f);
            // 10001 diamonds keeps the delayed discount hidden, while 10000 is allowed further
            // down, so the cutoff lies between the two values.
            Player.GetInstance().diamonds = 10001;
            discount.DelayedShow();
            Engine.Run(1f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, discount.status);

            Player.GetInstance().diamonds = 10000;
            LevelSelectController.Instance.showShopButton = false;
            discount.DelayedShow();
            Engine.Run(1f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, discount.status);

            LevelSelectController.Instance.showShopButton = true;
            discount.DelayedShow();
            // With the shop open, the delayed discount still does not appear.
            UIDiamondsShop.LoadScene();
            Engine.Run(1f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, discount.status);

            // Once buttons[0] has closed the shop, the discount is still hidden after 0.4 s but
            // shown by 0.9 s, so its delay falls between those times.
            UIDiamondsShop.Instance.buttons[0].SimulateClick();
            Engine.Run(0.5f);
            discount.DelayedShow();
            Engine.Run(0.4f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, discount.status);
            Engine.Run(0.5f);
            Assert.Equal(UIAnimatedWindowStatus.Shown, discount.status);
        }

        [Fact]
        public void DiscountIsDueFirstThenOnlyAfterTwentyMinutes()
        {
            // A fresh state counts as due. With the last showing 19 minutes ago it is not due, and
            // with 21 minutes it is, so the limit lies between the two.
            Assert.True(UIDiamondDiscount.shouldShowDiscount);
            UIDiamondDiscount.lastDateDiamondDiscountShown = System.DateTime.Now.AddMinutes(-19);
            Assert.False(UIDiamondDiscount.shouldShowDiscount);
            UIDiamondDiscount.lastDateDiamondDiscountShown = System.DateTime.Now.AddMinutes(-21);
            Assert.True(UIDiamondDiscount.shouldShowDiscount);
        }

        [Fact]
        public void FreeDiamondsSharesTheLocalizedTextAndHides()
        {
            var window = LoadFreeDiamonds();
            Assert.Contains("500 diamonds", window.description.text);
            window.shareButton.SimulateClick();
            // The share is recorded at once on click, before any time passes.
            Assert.Equal(Localization.GetInstance().GetValue("FD_SharedText"), Sharer.sharedTexts.Last());
            Engine.Run(0.5f);
            Assert.Equal(UIAnimatedWindowStatus.Hidden, window.status);
        }

        [Fact]
        public void TryLoadAfterSharingNeverLoads()
        {
            LoadFreeDiamonds().shareButton.SimulateClick();
            Engine.AddScene("LevelSelect", ShopScenario.BuildLevelSelect);
            LevelSelectController.LoadMenu();
            // The level select menu is loaded after sharing, and none of the fifty attempts that
            // follow creates an instance.
            for (var i = 0; i < 50; i++) UIFreeDiamonds.TryLoad();
            Assert.Null(UIFreeDiamonds.Instance);
        }

        [Fact]
        public void PulsingScaleSwingsBetween85And105Percent()
        {
            var pulsing = Program.Add<UIPulsingGameObject>(null, "Pulsing");
            // min starts above and max below any expected scale, so the first sample replaces
            // both.
            float min = 2, max = 0;
            // Thirty steps of 1/30 s cover one second of pulsing.
            for (var i = 0; i < 30; i++)
            {
                Engine.Step(1f / 30);
                min = Mathf.Min(min, pulsing.localScale.x);
                max = Mathf.Max(max, pulsing.localScale.x);
            }
            // Compared to 3 decimal places.
            Assert.Equal(0.85f, min, 3);
            Assert.Equal(1.05f, max, 3);
        }

        [Fact]
        public void SecondBuyWhileOneIsStartedIsIgnored()
        {
            // Only inapp1 is paid. The inapp3 buy starts first and fails, the inapp1 buy made
            // while it runs is ignored, and a fresh inapp1 buy afterwards grants 500 diamonds.
            var shop = OpenShop();
            store.PayFor("inapp1");
            shop.BuyItem("inapp3");
            shop.BuyItem("inapp1");
            Engine.Run(1f);
            Assert.Equal(1, _failed);
            shop.BuyItem("inapp1");
            Engine.Run(1f);
            Assert.Equal(500, diamonds);
        }

        [Fact]
        public void StoreResultsWithNoPurchaseStartedAreIgnored()
        {
            var shop = OpenShop();
            // Calling the store directly skips the shop's BuyItem, so the shop has no purchase
            // started and ignores both results, even the paid one.
            store.PayFor("inapp1");
            store.PurchaseItem("inapp1");
            store.PurchaseItem("inapp2");
            Engine.Run(1f);
            Assert.Null(_purchased);
            Assert.Equal(0, _failed);
            Assert.Equal(0, diamonds);
            Assert.False(shop.alreadyPurchasedAtLeastOneInApp);
        }
    }
}
