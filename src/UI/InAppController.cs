using UnityEngine;
#if EENC_V4
using Soomla.Store;
#endif
using Libs.InAppPurchases;
using Libs.InAppPurchases.Interfaces;

using Global.Config;

using UI;


namespace UI {
	public class InAppController : IEventInjection {

	    #region Shorts

		protected UIDiamondsShop shop { get { return MonoSingletonFromScene<UIDiamondsShop>.GetInstance(); } }

	    #endregion

	    #region Events

	    public void OnPurchase(Soomla.Store.PurchasableVirtualItem pvi) {
			
			AGLibs.Dispatcher.Instance
				.RunOnMainThread(() => { 
					if(shop != null)
						shop.OnPurchased (pvi.ItemId);
				});

		}

	    public void OnPurchaseRefund(Soomla.Store.PurchasableVirtualItem pvi) {

	        this.OnPurchaseFailed();

	    }

	    public void OnRestoreTransactionsFinished(bool finished) {

	    }

	    public void OnUnexpectedErrorInStore(string error) {

	        this.OnPurchaseFailed();

	    }

	    private void OnPurchaseFailed() {
			
			AGLibs.Dispatcher.Instance
				.RunOnMainThread(() => { 
					if(shop != null)
						shop.OnPurchaseFailed ();
				});
			
		}

	    #endregion

	}
}
