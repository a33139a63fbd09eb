// Stand-in for the Soomla store's events: purchase, cancellation, restore and initialisation.
using System;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string, string> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<bool> OnRestoreTransactionsFinished;
        public static event Action OnSoomlaStoreInitialized;

        /// <summary>
        /// This is raised at once, inside the StoreInventory.BuyItem call. The real store reports a
        /// purchase later, once the market answers.
        /// </summary>
        internal static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, string token)
        {
            if (OnMarketPurchase != null)
            {
                OnMarketPurchase(item, payload, token);
            }
        }

        internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            if (OnMarketPurchaseCancelled != null)
            {
                OnMarketPurchaseCancelled(item);
            }
        }

        internal static void RaiseRestoreTransactionsFinished(bool success)
        {
            if (OnRestoreTransactionsFinished != null)
            {
                OnRestoreTransactionsFinished(success);
            }
        }

        internal static void RaiseSoomlaStoreInitialized()
        {
            if (OnSoomlaStoreInitialized != null)
            {
                OnSoomlaStoreInitialized();
            }
        }
    }
}
