/*
 * Diamond shop window and the center of the purchase flow. Awake labels each pack from the in-app
 * config and registers an InAppController with the purchase library. BuyItem sets purchaseStarted,
 * raises the fade overlay and then starts the store purchase. The store's result comes back as
 * OnPurchased or OnPurchaseFailed; each is ignored unless a purchase is pending. Either one then
 * raises its event for subscribers, lowers the overlay and clears the flag. A success also credits
 * the matching pack, records the first purchase and logs the transaction for analytics.
 */
using UI;
using UnityEngine;
using Soomla;
using Soomla.Store;
using System;
using UI.Heroes;
using Libs.InAppPurchases.Interfaces;
using Libs.InAppPurchases;
using Global.Config;

using DeltaDNA;

namespace UI {
	public class UIDiamondsShop : UIAnimatedWindow<UIDiamondsShop> {

		#region Const

		/// <summary>
		/// PlayerPrefs holds 1 here once any purchase has succeeded; a missing key reads as 0,
		/// which means false.
		/// </summary>
		const string _alreadyPurchasedAtLeastOneInAppKey = "UIDiamondsShop.alreadyPurchasedAtLeastOneInApp";

		#endregion

		#region Events

		/// <summary>
		/// Public delegate fields; UIDiamondDiscount adds its handlers in Show and removes them
		/// when it hides.
		/// </summary>
		public System.Action<string> OnPurchasedEvent;
		public System.Action OnPurchaseFailedEvent;

		#endregion

		#region Properties

		/// <summary>
		/// Blocks overlapping purchases. BuyItem sets it, and only OnPurchased or OnPurchaseFailed
		/// clear it.
		/// </summary>
		public bool purchaseStarted { get; set; }

		public bool alreadyPurchasedAtLeastOneInApp {
			get { return PlayerPrefs.GetInt(_alreadyPurchasedAtLeastOneInAppKey) == 1; }
			set { PlayerPrefs.SetInt(_alreadyPurchasedAtLeastOneInAppKey, !value ? 0 : 1); }
		}

		protected Player player{
			get { return Singleton<Player>.GetInstance(); }
		}

		protected Libs.InAppPurchases.AGInApp inAppController {
			get { return AutoSerializedAsset<Libs.InAppPurchases.AGInApp>.GetInstance(); }
		}

		protected InAppFade fade {
			get { return MonoSingletonPersistent<InAppFade>.Instance; }
		}

		#endregion


		#region Fields

		public tk2dUIItem[] buttons;
		public UIDiamondsInApp[] diamondsInApps;
		public tk2dSprite inAppOverlay;

		#endregion

		#region Unity lifecycle

		public static void LoadScene() {
			UIAnimatedWindow<UIDiamondsShop>.LoadScene("UIDiamondsShop", UITransition.FromBottomToTop);
		}

		protected override void Awake() {
			base.Awake ();

			if(buttons != null) {
				foreach(tk2dUIItem button in buttons) {
					if(button != null) {
						button.OnClickUIItem += OnClick;
					}
				}
			}

			Assert.IsAssigned (inAppOverlay);

			foreach(var kv in Global.Config.InAppPurchases.inApps) {

				var field = kv.Value;

				// Config entries with no UIDiamondsInApp of the same name are skipped. The price
				// gets a trailing dollar sign, so 4.99 becomes "4.99$".
				var diamondsInAppGO = GetInApp(kv.Key);
                if(diamondsInAppGO == null) continue;
                
                diamondsInAppGO.SetPrice(field.price + "$");

				diamondsInAppGO.SetDiamondsCount(field.numDiamonds);

			}

			// The dispatcher instance is fetched here, before any store callbacks, because
			// InAppController passes those callbacks through it onto the main thread.
			MonoSingleton<AGLibs.Dispatcher>.GetInstance();
			AutoSerializedAsset<Libs.InAppPurchases.AGInApp>.Instance.InjectEvents(new InAppController());

		}

		#endregion

		#region Functions

		public void OnClick(tk2dUIItem _item){

			// Every button click hides the window; the "Yes" case does nothing more.
			switch (_item.name) {
				case "Yes":
					break;
			}
			this.Hide();
			return;
		}

		public override void Show() {
			if(this.status != UIAnimatedWindowStatus.Hidden) return;
			base.Show ();
		}
		
		public override void Hide() {
			if(this.status != UIAnimatedWindowStatus.Shown) return;
			base.Hide ();
		}

		protected override void _OnShown() {
			
			base._OnShown();
			
			
			MonoSingletonPersistent<GameStateController>.Instance
				.SetState(GameStateController.State.InAppShop);
		}
		
		protected override void _OnHidden() {
			
			base._OnHidden();
			
			
			MonoSingletonPersistent<GameStateController>.Instance
				.SetState(GameStateController.State.Shop);
			
		}

        public void BuyItem(string _inappID) {

            Debug.Log("BuyItem " + _inappID + " / " + purchaseStarted);
            // A second request while a purchase is pending is dropped, not queued.
            if (this.purchaseStarted)
                return;

            this.purchaseStarted = true;


            // The store request is sent only from the overlay callback, so it starts after the
            // overlay has been raised.
            fade.SetInAppOverlayActive(true, (active) => {
                inAppController.PurchaseItem(_inappID);
            });

        }

        public void OnPurchased(string _inappID) {

            Debug.Log("OnPurchased " + _inappID + " / " + purchaseStarted);

            // Callbacks that arrive with no purchase pending are dropped, so each BuyItem credits
            // at most one success.
            if (diamondsInApps == null || this.purchaseStarted == false)
                return;


            if(!this.alreadyPurchasedAtLeastOneInApp) 
                this.alreadyPurchasedAtLeastOneInApp = true;


            UIDiamondsInApp inApp = this.GetInApp(_inappID);
            if (inApp != null) {
                inApp.OnPurchased();
            }

            // An ID missing from the config is reported with zero diamonds and zero price.
            int numDiamons = 0;
            Global.Config.InAppPurchases.InApp field = null;
            Global.Config.InAppPurchases.inApps.TryGetValue(_inappID, out field);
            if (field != null){
                numDiamons = field.numDiamonds;
            }

            float realCurrencyAmount = 0.0f;
            if (field != null) {
                realCurrencyAmount = field.price;
            }

            // The level fields are always sent as zero.
            int easyLevel = 0;
            int mediumLevel = 0;
            int hardLevel = 0;

            // The analytics event sends the price multiplied by 100, so a 4.99 price goes out as
            // about 499. Both transactionID and productID carry the in-app ID.
            AutoSerializedAsset<WelsarioGames.Analytics.AGAnalytics>.Instance.PushEvent(new WelsarioGames.Analytics.Implementation.AnalyticsEvent("transaction", 
                new EventBuilder()
                    .AddParam("userTablets", Singleton<Player>.GetInstance().pills)
                    .AddParam("userDiamonds", Singleton<Player>.GetInstance().diamonds)
                    .AddParam("levelEasy", easyLevel)
                    .AddParam("levelMedium", mediumLevel)
                    .AddParam("levelHard", hardLevel)
                    .AddParam("productsSpent", 
                        new EventBuilder()
                        .AddParam("virtualCurrencies", new EventBuilder()
                            .AddParam("virtualCurrency", new EventBuilder()
                                .AddParam("virtualCurrencyName", _inappID)
                                .AddParam("virtualCurrencyAmount", numDiamons)
                                .AddParam("virtualCurrencyType", "consumable") )
                        ) )

                    // purchase
                    .AddParam("transactionID", _inappID)
                    .AddParam("productID", _inappID)
                    .AddParam("realCurrency", new EventBuilder()
                        .AddParam("realCurrencyAmount", (realCurrencyAmount * 100) )
                        .AddParam("realCurrencyType", "USD"))

			        .AddParam("heroType", MonoSingleton<HeroesController>.Instance.boughtHeroID)
                	.AddParam("heroLevel", MonoSingleton<HeroesController>.Instance.heroLevel)
                ));


            MonoSingletonPersistent<AGLibs.GAI>.Instance
                .LogTransaction(_inappID, "InApp Purchase", (double)realCurrencyAmount, 0, 0);


            // Subscribers run before the overlay is lowered and the pending flag is cleared.
            if(this.OnPurchasedEvent != null) 
                this.OnPurchasedEvent(_inappID);

            fade.SetInAppOverlayActive(false);

            // The flag is cleared last, so a new BuyItem is accepted only after all the handling
            // above has run.
            this.purchaseStarted = false;

        }

        public void OnPurchaseFailed() {

            Debug.Log("OnPurchaseFailed " + purchaseStarted);
            if (this.purchaseStarted == false)
                return;

            if(this.OnPurchaseFailedEvent != null)
                this.OnPurchaseFailedEvent();

            fade.SetInAppOverlayActive(false);

            this.purchaseStarted = false;

        }

        /// <summary>
        /// Searches the packs by GameObject name. Returns null when the array is null or no pack
        /// matches; the first match wins.
        /// </summary>
        public UIDiamondsInApp GetInApp(string _inAppID) {

            if (diamondsInApps == null)
                return null;

            foreach (UIDiamondsInApp inApp in diamondsInApps) {
                if (inApp == null)
                    continue;

                if (inApp.name == _inAppID)
                    return inApp;
            }

            return null;
        }

        #endregion

    }



}
