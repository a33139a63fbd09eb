/*
 * Drives the end-of-round result screen. It hides itself on load. It is shown through Initialise,
 * which hands the round figures to a ResultBoard on the same object. Its buttons lead to ads,
 * native popups, a coin purchase and the next scene. The purchase path runs from a native confirm
 * dialog to a coroutine that waits for the store to finish initialising, starts the buy in
 * GameStore and then polls GameStore until that purchase ends, while a shared global flag marks
 * the buy as in progress.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using Soomla.Store.Example;

public class ResultScreen : MonoBehaviour {
	[SerializeField]
	tk2dUIItem upgradeButton;
	[SerializeField]
    tk2dUIItem leaderboardButton;
    [SerializeField]
    tk2dUIItem achievementButton;
    [SerializeField]
    tk2dUIItem moreGameButton;
    [SerializeField]
    tk2dUIItem iapButton;

    [SerializeField] string shopScreenName = "shop";
    [SerializeField] string gameScreenName = "game";

	StoreItem selectedPurchaseItem;

	bool _buying = false;

	// Use this for initialization
	void Awake () {
		// Deactivating in Awake means the object has to start active in the scene for these
		// handlers to be attached; Initialise reactivates it later.
		gameObject.SetActive (false);
		upgradeButton.OnUp += GoNext;
		achievementButton.OnUp += OnShowAchievement;
		leaderboardButton.OnUp += OnShowLeaderboard;
        moreGameButton.OnUp += OnShowMoreGames;
        iapButton.OnUp += OnPromptToBuy;
	}

	void OnShowMoreGames(){
		Ads.Instance.ShowMoreGames ();
	}

    void OnPromptToBuy(){
        // Reward and price both follow GlobalVar.aimControls, and the price is divided by 100, so
        // a stored cost of 99 shows as $0.99.
        MobileNativeDialog dialog = new MobileNativeDialog("Purchase", "Buy " + (GlobalVar.aimControls? SocialGlobalVar.buyCoinsRewarda: SocialGlobalVar.buyCoinsRewardn) + " coins for only $" + ((GlobalVar.aimControls? SocialGlobalVar.buyCoinsRealCosta: SocialGlobalVar.buyCoinsRealCostn) / 100f) + "? The coins can be used for unlocking new weapons, upgrading existing weapons and to purchase items. More options are available in the store.");
        dialog.OnComplete += OnPromptClose;
    }

    void OnPromptClose(MNDialogResult result) {
        // Only YES starts a purchase; NO and any other result close the prompt without action.
        switch (result) {
            case MNDialogResult.YES:
                StartBuyCashPack();
            break;

            case MNDialogResult.NO:
            break;
        }
    }

    void StartBuyCashPack(){
        selectedPurchaseItem = StoreItem.TOKEN_LOW;

        // Stopping by name first keeps only one C_Buy coroutine running; the stopped one never
        // reaches its own reset, so _buying is cleared here.
        StopCoroutine("C_Buy");
        _buying = false;
        StartCoroutine("C_Buy");
    }

    IEnumerator C_Buy(){
        if (_buying == true)
            yield break;

        _buying = true;
        SocialGlobalVar.isBuying = true;

        while(SocialGlobalVar.isIAPStoreInstantiated == false){
            yield return null;
        }

        Debug.Log("Start Buying...");

        SocialGlobalVar.blockNextAd = true;

        GameStore.Instance.StartBuy(selectedPurchaseItem);

        // GameStore clears its buying flag in its purchase or cancel handler, which ends this
        // wait.
        while(GameStore.Instance.IsProcessingBuy() == true){
            yield return null;
        }

        Debug.Log("Buy Complete!");

        _buying = false;
        SocialGlobalVar.isBuying = false;
    }

	void OnShowAchievement(){
        Debug.Log("SHOW ACHIEVEMENT");

        new MobileNativeMessage("Sorry!","Achievements are not available yet!");
	}

	void OnShowLeaderboard(){
        Debug.Log("SHOW LEADERBOARD");

        new MobileNativeMessage("Sorry!","Leaderboards are not available yet!");
    }

	void GoNext(){
        // When an interstitial is shown, a handler that removes itself on its first call is
        // attached to the ad close event; the scene transition below still runs right away.
        if (Ads.Instance != null && Ads.Instance.ShowInterstitial (AdType.GAMEOVER)) {
			bool waitForAdClose = true;
			Ads.Instance.logs.Add ("Wait for ad to close...");
			Ads.CloseAd onClose = null;
			onClose = delegate() {
				waitForAdClose = false;
				Ads.Instance.onCloseAd -= onClose;
			};
			Ads.Instance.onCloseAd += onClose;
        }

		if (GameController.Instance.missionAccomplished) {
			Fader.Instance.TransitTo (gameScreenName);
		} else {
			Fader.Instance.TransitTo (shopScreenName);
		}
	}

	public void Initialise(int initial, int change, int final, bool abandoned, bool attacked, bool timeout){
		gameObject.SetActive (true);
        GetComponent<Soomla.Store.Example.ResultBoard>().ShowScore(initial, change, final, abandoned, attacked, timeout);
    }
}
