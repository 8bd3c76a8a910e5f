/*
 * Button for one diamond pack in the shop, together with a small helper that scales an object by a
 * timer value each frame. The pack uses its GameObject name as the in-app ID. A tap asks the shop
 * to buy that ID, and when the shop reports success it plays the matching animated-resources
 * effect and credits the stored diamond count. The shop fills in the price and count at startup.
 */
using UI;
using UnityEngine;
using Soomla;
using Soomla.Store;

namespace UI {
	public class UIPulsingGameObject : MonoBehaviourAG 
	{

		private Timer _easeTimer = new Timer();

		protected virtual void Update() {
			this.SetUniformScale(_easeTimer.Loop(.85f, 1.05f, 0.25f));
		}

		public virtual void SetUniformScale(float _scale) {
			// Only x and y are scaled; z keeps its current value.
			this.localScale = new Vector3(_scale, _scale, this.localScale.z);
		}
	}

	public class UIDiamondsInApp : MonoBehaviourAG {


		#region Fields

		public FitButtonToText priceButton;
		public tk2dTextMesh diamondsText;

		public tk2dUIItem buyButton;

		#endregion

		#region Properties

		public string id { get { return name; } }

		protected UIDiamondsShop shop { get { return MonoSingletonFromScene<UIDiamondsShop>.GetInstance(); } }


		protected Libs.InAppPurchases.AGInApp inAppController {
			get { return AutoSerializedAsset<Libs.InAppPurchases.AGInApp>.GetInstance(); }
		}

		protected UIAnimatedResourcesController animatedResources{
			get { return MonoSingleton<UIAnimatedResourcesController>.GetInstance(); }
		}

		protected Player player{
			get { return Singleton<Player>.GetInstance(); }
		}


		protected int diamondsCount { get; private set; }

		#endregion

		#region Unity lifecycle

		protected virtual void Awake() {
			Assert.IsAssigned (priceButton);
			Assert.IsAssigned (diamondsText);
			Assert.IsAssigned (buyButton);

			buyButton.OnClick += OnPurchaseStart;
		}

		protected virtual void Update() {
			
		}

		#endregion

		#region Functions

		private void OnPurchaseStart() {
			shop.BuyItem (id);
		}

		public void OnPurchased() {
			// The effect key is "AR_" plus the ID, for example "AR_inapp4".
			animatedResources.Play("AR_"+id, diamondsCount);
			player.diamonds += diamondsCount;
		}


		public void SetPrice(string _price) {

			if(priceButton == null)
				return;

			priceButton.SetText(_price);

		}

		public void SetDiamondsCount(int _count) {
			if(diamondsText == null)
				return;

			// The count is stored only when the text mesh exists, so in that case OnPurchased
			// would credit zero diamonds.
			diamondsCount = _count;

			diamondsText.text = diamondsCount.ToString();
		}

		#endregion

	}
}
