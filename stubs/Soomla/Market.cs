// Stand-in for the device's billing market behind the Soomla store: it never takes payment, so a
// market purchase is answered as cancelled. Only a test may switch payment on.
namespace Soomla.Store
{
    public static class Market
    {
        /// <summary>
        /// Test switch, default false and set by nothing but a test's own code: when true, a market
        /// purchase is paid (OnMarketPurchase, and the item is granted).
        /// </summary>
        public static bool PaysForTests;
    }
}
