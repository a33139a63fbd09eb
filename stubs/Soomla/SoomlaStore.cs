// Stand-in for the Soomla store: keeps the catalogue it is initialised with, and restores
// transactions (the market has none to report).
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        static Dictionary<string, VirtualItem> items;

        public static void Initialize(IStoreAssets storeAssets)
        {
            items = new Dictionary<string, VirtualItem>();
            foreach (VirtualItem item in storeAssets.GetCurrencies()) items[item.ItemId] = item;
            foreach (VirtualItem item in storeAssets.GetGoods()) items[item.ItemId] = item;
            foreach (VirtualItem item in storeAssets.GetCurrencyPacks()) items[item.ItemId] = item;
            foreach (VirtualItem item in storeAssets.GetNonConsumableItems()) items[item.ItemId] = item;

            StoreEvents.RaiseSoomlaStoreInitialized();
        }

        public static void RestoreTransactions()
        {
            StoreEvents.RaiseRestoreTransactionsFinished(true);
        }

        /// <summary>The catalogue item with this id; throws for an id not in the catalogue.</summary>
        internal static VirtualItem GetItem(string itemId)
        {
            VirtualItem item;
            if (items == null || itemId == null || !items.TryGetValue(itemId, out item))
            {
                throw new KeyNotFoundException("Soomla: no virtual item with id '" + itemId + "'");
            }
            return item;
        }
    }
}
