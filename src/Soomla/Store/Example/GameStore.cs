/*
 * Wraps the in-app store library for the game. It initialises the store once per run and turns a
 * StoreItem choice into a market purchase. It keeps a buying flag that callers such as the result
 * screen poll until the library reports a purchase or a cancel. Store event handlers grant bundle
 * rewards, log revenue events and refresh prices, and each coin balance refresh is mirrored into
 * SocialGlobalVar.tokens for the rest of the game to read.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.Store.Example;

namespace Soomla.Store.Example
{
public class GameStore : MonoBehaviour {

	static GameStore instance;

    bool initReported = false;
    bool purchaseReported = false;
    bool restoreReported = false;
    string lastStoreEvent = "";

	bool _buying = false;
	bool _storeInit = false;

	int numBought = 0;
    int numUpdated = 0;

    public static GameStore Instance{
        get{ return instance; }
    }

    // Use this for initialization
    void Awake () {
		instance = this;
	}

	void Start(){
		// The global flag limits setup to the first GameStore started in a run, so store event
		// handlers are attached once.
		if (SocialGlobalVar.isIAPInstantiated == false) {
			StartStore ();
		}
	}

	void StartStore(){

        Debug.Log("STARTING STORE");

		// Handlers are attached before Initialize so they are in place for events raised during or
		// after initialisation.
		StoreEvents.OnMarketPurchase += onBought;
		StoreEvents.OnMarketPurchaseCancelled += OnCancelBuy;
		StoreEvents.OnRestoreTransactionsFinished += onRestoredTransaction;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		SoomlaStore.Initialize(new IAP());

        SocialGlobalVar.isIAPInstantiated = true;
		if(SocialPlayerDetails.Instance.hasPlayedBefore() == false){
            SocialPlayerDetails.Instance.SetPlayedBefore();
		}

		UpdateTokenCount ();
	}

	void onSoomlaStoreInitialized(){
        Debug.Log("STORE IS INITIALISED");
		_storeInit = true;
        SocialGlobalVar.storeReady = true;

        initReported = true;
        // This is the flag ResultScreen's buy coroutine waits on before calling StartBuy.
        SocialGlobalVar.isIAPStoreInstantiated = true;

        UpdateTokenCount();
    }

	public void StartBuy(StoreItem itemToPurchase){
		// Before initialisation the call returns without setting the buying flag, so a caller
		// polling IsProcessingBuy stops waiting at once.
		if(_storeInit == false){
            Debug.Log("Store not ready");
			return;
		}

        Debug.Log("START BUY");

        // Set before the buy request; only onBought and OnCancelBuy clear it.
        _buying = true;
		
		PurchasableVirtualItem itemBuy = null;
		switch(itemToPurchase){
			case StoreItem.TOKEN_LOW: itemBuy = IAP.TOKEN_LOW; break;
			case StoreItem.TOKEN_MED: itemBuy = IAP.TOKEN_MED; break;
			case StoreItem.TOKEN_HIGH: itemBuy = IAP.TOKEN_HIGH; break;
		}

        try{
            StoreInventory.BuyItem (itemBuy.ItemId);
        }
        catch (System.Exception e) {
            Debug.Log("SOOMLA/UNITY" + e.Message);
        }
    }

	//Give to non-consumer (Tokens only)
	public void GiveToken(int num){
		if (num > 0) {
			StoreInventory.GiveItem (IAP.TOKEN.ItemId, num);
			UpdateTokenCount ();
		}
	}

	public void SpendToken(int num){
		int currentAmt = UpdateTokenCount ();

		// A shortfall spends nothing: with 30 coins, SpendToken(50) leaves the balance at 30.
		if (currentAmt >= num) {
			StoreInventory.TakeItem (IAP.TOKEN.ItemId, num);
			UpdateTokenCount ();
		}
	}

	public void StartRestore(){
		if (_storeInit) {
			Debug.Log ("START RESTORE");
			SoomlaStore.RestoreTransactions ();
		}
	}

	public bool IsProcessingBuy(){
		return _buying;
	}

	public bool IsReady(){
		return _storeInit;
	}

    public void onBought(PurchasableVirtualItem item, string s1, string s2)
    {
        _buying = false;
        lastStoreEvent = "bought";
        numBought++;

        Debug.Log("Soomla bought Successful!");

        MobileNativeMessage msg = new MobileNativeMessage("Game Store", "You have purchased '" + item.Name + "'!");

		// Each bundle grants its coin reward and revenue event only the first time, guarded by the
		// stored unlock flag; the small pack's coins come from its own currency amount, so that
		// branch only refreshes the cached count.
		if(item.ItemId.Equals(IAP.TOKEN_MED.ItemId)){
            if(SocialPlayerDetails.Instance.IsBundleUnlocked(CashBundleType.PACK2) == false){
                SocialPlayerDetails.Instance.SetBundleUnlocked(CashBundleType.PACK2);
                GiveToken(GlobalVar.aimControls? SocialGlobalVar.noAdsPack1Rewarda: SocialGlobalVar.noAdsPack1Rewardn);

                GA.API.Business.NewEvent("Combo Bundle 1", "USD", GlobalVar.aimControls? SocialGlobalVar.noAdsRealPack1a: SocialGlobalVar.noAdsRealPack1n );

            }
        }else if(item.ItemId.Equals(IAP.TOKEN_HIGH.ItemId)){
            if(SocialPlayerDetails.Instance.IsBundleUnlocked(CashBundleType.PACK3) == false){
                SocialPlayerDetails.Instance.SetBundleUnlocked(CashBundleType.PACK3);
                GiveToken(GlobalVar.aimControls? SocialGlobalVar.noAdsPack2Rewarda: SocialGlobalVar.noAdsPack2Rewardn);

                GA.API.Business.NewEvent("Combo Bundle 2", "USD", GlobalVar.aimControls? SocialGlobalVar.noAdsRealPack2a: SocialGlobalVar.noAdsRealPack2n );
            }
        }else if(item.ItemId.Equals(IAP.TOKEN_LOW.ItemId)){
            UpdateTokenCount();

            GA.API.Business.NewEvent("Buy Coins", "USD", GlobalVar.aimControls? SocialGlobalVar.buyCoinsRealCosta: SocialGlobalVar.buyCoinsRealCostn );

        }

        if(ShopController.Instance != null){
            ShopController.Instance.UpdateAllPriceButtonStatus();
        }

        purchaseReported = true;
    }

    void OnCancelBuy(PurchasableVirtualItem item){
		_buying = false;

        MobileNativeMessage msg = new MobileNativeMessage("Game Store", "You have cancelled your purchase!");
	}

	void onRestoredTransaction(bool success){
        UnityEngine.Debug.Log("Restored " + ((success) ? "Successfully!" : " Failed!") + "!");
        UpdateTokenCount ();

        restoreReported = true;
    }

	int UpdateTokenCount(){

		SocialGlobalVar.tokens = StoreInventory.GetItemBalance (IAP.TOKEN.ItemId);
		return SocialGlobalVar.tokens;

	}

}
}
