// Stand-in for the Soomla store's catalogue types: the IStoreAssets a game hands to SoomlaStore, and
// the virtual items and purchase types it lists.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCategory[] GetCategories();
        VirtualCurrencyPack[] GetCurrencyPacks();
        NonConsumableItem[] GetNonConsumableItems();
    }

    public abstract class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchaseType
    {
    }

    /// <summary>Sold for real money through the device's market (billing).</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    /// <summary>A pack that credits CurrencyAmount of the currency CurrencyItemId when bought.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    /// <summary>Bought once; its balance is 1 when owned.</summary>
    public class NonConsumableItem : PurchasableVirtualItem
    {
        public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    /// <summary>
    /// Empty here, while Soomla's VirtualCategory carries a name and the ids of the goods it
    /// groups.
    /// </summary>
    public class VirtualCategory
    {
    }
}
