/*
 * Discount window that offers one configured in-app pack and stores the time it was last shown in
 * PlayerPrefs. shouldShowDiscount compares that stored time with a 20-minute gap. Show reads the
 * pack's price and diamond count from the in-app config, subscribes to the diamond shop's purchase
 * events, fills the texts and stamps the time; _OnHidden removes the subscriptions. The buy button
 * goes through the shop's BuyItem, and the shop's success and failure events come back to
 * OnPurchased and OnPurchaseFailed.
 */
using UnityEngine;
using System;
using Global;
using Soomla;
using Soomla.Store;
using DeltaDNA;

namespace UI {
    public class UIDiamondDiscount : UIAnimatedWindow<UIDiamondDiscount>
	{

		#region Fields

		private const string lastDateDiamondDiscountShownKey = "DD_LastDiamondDiscountShown";

		/// <summary>
		/// LoadScene does nothing unless this flag is set. Show clears it once the window is
		/// displayed.
		/// </summary>
		public static bool shouldLoad = false;

		private string inappID = "inapp4";

		public tk2dTextMesh description;

		public tk2dUIItem buyButton;
		public FitButtonToText fitBuyButton;

		public ParticleSystem diamondsExplosion;


		private bool boughtThisTime = false;

		private int diamondCount;

		private int numPurchaseFails = 0;

		#endregion


		#region Static Properties

		public static DateTime lastDateDiamondDiscountShown {
			get {
				// On first access, when no key is stored yet, a time 22 minutes in the past is
				// written, so the 20-minute check in shouldShowDiscount already passes.
				if(PlayerPrefs.HasKey(lastDateDiamondDiscountShownKey) == false) lastDateDiamondDiscountShown = DateTime.Now.AddMinutes(-22);
				string timeStr = PlayerPrefs.GetString(lastDateDiamondDiscountShownKey);

                if (timeStr == null) return DateTime.Now;
				
				DateTime result;
				// The value is stored as DateTime.ToBinary written as a decimal string. If it
				// can't be parsed, the current time is returned, which holds back the discount for
				// the next 20 minutes.
				try {
					result = DateTime.FromBinary(Convert.ToInt64(timeStr));
				} catch {
					result = DateTime.Now;
				}

				return result;
			} set {
				PlayerPrefs.SetString(lastDateDiamondDiscountShownKey, value.ToBinary().ToString());
			}
        }

        public static bool shouldShowDiscount {
            get {
                TimeSpan ts = DateTime.Now.Subtract(UIDiamondDiscount.lastDateDiamondDiscountShown);
                double totalMinutes = ts.TotalMinutes;

                Debug.Log("shouldShowDiscount " + totalMinutes + " > " + 20f);
                // For example, last shown 21 minutes ago gives 21 > 20, which is true; exactly 20
                // minutes gives false.
                return totalMinutes > 20;
            }
        }

		#endregion
		#region Properties

		private UIDiamondsShop shop {
			get {
				return MonoSingletonFromScene<UIDiamondsShop>.Instance;
			}
		}

		protected Player player {
			get {
				return Singleton<Player>.GetInstance();
			}
		}

		private UI.LevelSelect.LevelSelectController levelSelectController {
			get { return UI.LevelSelect.LevelSelectController.Instance; }
		}
		
		#endregion


		#region Window controll

		public static void LoadScene() {

			if(shouldLoad == false) return;

            UIAnimatedWindow<UIDiamondDiscount>.LoadScene("UIDiamondDiscount", UITransition.FromBottomToTop);
		
		}

		public override void OnLoaded(string _sceneID) {
			base.OnLoaded(_sceneID);
		}

		protected override void Awake() {

			base.Awake();

			Assert.IsAssigned(description);

			Assert.IsAssigned(buyButton);
			Assert.IsAssigned(fitBuyButton);


			buyButton.OnClick += this.OnBuy;

		}

		public override void Show() {
			// A window that is not hidden is only shown again when a load has been requested.
			if(this.status != UIAnimatedWindowStatus.Hidden && shouldLoad == false) return;


			// get Config
			Global.Config.InAppPurchases.InApp inapp = null;
			// Show gives up without displaying anything if inappID has no entry in the in-app
			// config.
			Global.Config.InAppPurchases.inApps.TryGetValue(inappID, out inapp);
			if(inapp == null) return;

			string cost = string.Empty;
			// The price gets a leading dollar sign, so 4.99 becomes "$4.99".
			cost = "$" + inapp.price;

			diamondCount = inapp.numDiamonds;

			// subscribe the events	
			shop.OnPurchasedEvent += OnPurchased;
			// Both handlers are added on each Show that gets this far, and only _OnHidden removes
			// them.
			shop.OnPurchaseFailedEvent += OnPurchaseFailed;

			// set buy text			
			fitBuyButton.SetText(string.Format(localization.GetValue("DD_Buy_Button"), cost));

            // set the description text
            SetDescription(string.Format(localization.GetValue ("DD_Description"), inapp.numDiamonds, cost));


			shouldLoad = false;
			numPurchaseFails = 0;
			// Stamping the time here restarts the 20-minute gap that shouldShowDiscount checks.
			lastDateDiamondDiscountShown = DateTime.Now;
            boughtThisTime = false;

            base.Show();

		}

		public void DelayedShow(){
			// Players holding more than 10000 diamonds, or a level select whose shop button is
			// hidden, never get the delayed offer.
			if(player.diamonds > 10000) return;
			if(levelSelectController != null && levelSelectController.showShopButton == false) return;
			// Half a second later, the window shows only if this object still exists and no other
			// window is open.
			Timer.DelayAsyncIndependent(0.5f, () => {
				if(this != null && !windowController.anyWindowShown )
	            	Show();
	        });
		}

		public override void Hide() {
			if(this.status != UIAnimatedWindowStatus.Shown) return;
			base.Hide();
		}



		protected override void _OnShown() {
			
			base._OnShown();
			
			
			MonoSingletonPersistent<GameStateController>.Instance
				.SetState(GameStateController.State.DiamondsDiscount);
		}

		protected override void _OnHidden() {
			
			base._OnHidden();

			shop.OnPurchasedEvent -= OnPurchased;
			shop.OnPurchaseFailedEvent -= OnPurchaseFailed;

			MonoSingletonPersistent<GameStateController>.Instance
				.SetState(GameStateController.State.LevelSelect);			
		}

		#endregion

		#region Functions

		public void SetDescription(string text) {
			if(string.IsNullOrEmpty(text)) return;
			description.text = text;
		}

		private void OnPurchased (string inappID)
		{
			if(diamondsExplosion != null) {
				diamondsExplosion.Play();
				player.diamonds += diamondCount;
			}
			// Hide runs 0.8 seconds later, so the window stays up while the explosion plays.
			Timer.DelayAsync(0.8f, Hide);
		}
		
		private void OnPurchaseFailed ()
		{
			// The post-increment compares the old count: counts 0 through 3 pass, so the window
			// hides on the fifth failure since Show.
			if (numPurchaseFails++ > 3) {
				this.Hide ();
			}

			// Clearing the flag lets OnBuy send another purchase request.
			boughtThisTime = false;
		}
		
		private void OnBuy() {
			// Repeated taps are ignored until a failure clears the flag; after a success the flag
			// stays set until the next Show.
			if (boughtThisTime)
				return;
			shop.BuyItem (inappID);
			boughtThisTime = true;
		}

		#endregion

		protected override void OnDestroy() {
			base.OnDestroy();
			// Removes the click handler that Awake added.
			buyButton.OnClick -= this.OnBuy;			
		}
	}
}
