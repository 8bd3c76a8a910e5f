// Stands in for the in-app billing library's store: a purchase nobody paid for fails.
using Libs.InAppPurchases.Interfaces;
using Soomla.Store;
using UnityEngine;

namespace Libs.InAppPurchases
{
    public class AGInApp : ScriptableObject
    {
        private IEventInjection _events;
        private string _paidItemId;

        public void InjectEvents(IEventInjection _injection)
        {
            _events = _injection;
        }

        /// <summary>The buyer pays for the next purchase of the item (only a test does).</summary>
        public void PayFor(string _itemId)
        {
            _paidItemId = _itemId;
        }

        public void PurchaseItem(string _itemId)
        {
            if (_itemId != _paidItemId)
            {
                _events.OnUnexpectedErrorInStore("not paid: " + _itemId);
                return;
            }
            _paidItemId = null;
            _events.OnPurchase(new PurchasableVirtualItem(_itemId));
        }
    }
}
