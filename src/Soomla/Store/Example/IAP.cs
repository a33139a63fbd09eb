/*
 * Declares the store catalogue handed to SoomlaStore.Initialize. It holds one coin currency, one
 * consumable coin pack and two non-consumable bundles. Each item is tied to a market product id
 * and a price chosen by GlobalVar.aimControls.
 */
using Soomla.Store;

namespace Soomla.Store.Example
{
	public class IAP : IStoreAssets {
		static string TOKEN_ID = "tokens_currency";

		static string TOKEN_OTHER_ID = "sniperzombie1.tokens.other";
		static string TOKEN_LOW_ID = "sniperzombie1.tokens.low";
		static string TOKEN_MED_ID = "sniperzombie1.tokens.med";
		static string TOKEN_HIGH_ID = "sniperzombie1.tokens.high";


		//Consumable
		public static VirtualCurrency TOKEN = new VirtualCurrency(
			"Money", "Purchase Stuff", TOKEN_ID
		);

		/// <summary>
		/// Static fields initialise in textual order, so the id strings above must stay before the
		/// items that read them; reward, description and price are also read only once, when the
		/// class is first used, so a later change to GlobalVar.aimControls does not alter these
		/// items.
		/// </summary>
		public static VirtualCurrencyPack TOKEN_LOW = new VirtualCurrencyPack(
            "Buy Coins", "Receive $" + (GlobalVar.aimControls? SocialGlobalVar.buyCoinsRewarda: SocialGlobalVar.buyCoinsRewardn) + " instantly!", TOKEN_LOW_ID, GlobalVar.aimControls? SocialGlobalVar.buyCoinsRewarda: SocialGlobalVar.buyCoinsRewardn, TOKEN_ID, 
			new PurchaseWithMarket(TOKEN_LOW_ID,GlobalVar.aimControls? SocialGlobalVar.buyCoinsRealCosta: SocialGlobalVar.buyCoinsRealCostn)
		);
		public static NonConsumableItem TOKEN_MED = new NonConsumableItem(
            "Combo Bundle 1", "Receive $" + (GlobalVar.aimControls? SocialGlobalVar.noAdsPack1Rewarda: SocialGlobalVar.noAdsPack1Rewardn) + " instantly, and remove ads", TOKEN_MED_ID,
            new PurchaseWithMarket(TOKEN_MED_ID,GlobalVar.aimControls? SocialGlobalVar.noAdsRealPack1a: SocialGlobalVar.noAdsRealPack1n)
		);
		public static NonConsumableItem TOKEN_HIGH = new NonConsumableItem(
            "Combo Bundle 2", "Receive $" + (GlobalVar.aimControls? SocialGlobalVar.noAdsPack2Rewarda: SocialGlobalVar.noAdsPack2Rewardn) + " instantly, and remove ads", TOKEN_HIGH_ID,
			new PurchaseWithMarket(TOKEN_HIGH_ID,GlobalVar.aimControls? SocialGlobalVar.noAdsRealPack2a: SocialGlobalVar.noAdsRealPack2n)
		);

		public int GetVersion() {
			return 6;
		}

		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{TOKEN};
		}

		public VirtualGood[] GetGoods() {
			return new VirtualGood[0];
		}

		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[]{};
		}

		public VirtualCurrencyPack[] GetCurrencyPacks() {
			// Only TOKEN_LOW is sold as a currency pack; TOKEN_MED and TOKEN_HIGH come through
			// GetNonConsumableItems, and GameStore.onBought turns their purchases into coin
			// rewards.
			return new VirtualCurrencyPack[]{TOKEN_LOW};
		}

		public NonConsumableItem[] GetNonConsumableItems(){
			return new NonConsumableItem[]{TOKEN_MED, TOKEN_HIGH};
		}

	}
}
