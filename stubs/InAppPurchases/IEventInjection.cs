// Stands in for the in-app billing library's store events interface.
using Soomla.Store;

namespace Libs.InAppPurchases.Interfaces
{
    public interface IEventInjection
    {
        void OnPurchase(PurchasableVirtualItem _pvi);
        void OnUnexpectedErrorInStore(string _error);
    }
}
