// Stands in for the Soomla store's purchasable item.
namespace Soomla.Store
{
    public class PurchasableVirtualItem
    {
        public string ItemId { get; private set; }

        public PurchasableVirtualItem(string _itemId)
        {
            ItemId = _itemId;
        }
    }
}
