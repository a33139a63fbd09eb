/*
 * Runs the shop screen: it wires button events to tab switching, gun selection, token spending and
 * real-money token purchases, then hands the chosen gun's stats to the game scene. Awake either
 * skips the shop straight into the game or fades the shop in and hooks the nav buttons, and Start
 * hooks the gun, upgrade, item, cash and unlock buttons, then selects the equipped gun. Every
 * token spend reads SocialGlobalVar.tokens, charges through GameStore, records the change in
 * PlayerDetails and then refreshes the price buttons so their fund state matches the new balance.
 * Cash purchases run in the C_Buy coroutine, which reads the shared selectedPurchaseItem field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store.Example;

public class ShopController : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so Instance returns null until this component has woken.
    /// </summary>
    private static ShopController instance = null;
    public static ShopController Instance { get { return instance; } }

    [SerializeField] GunButton[] gunButtons;
    [SerializeField] GunStatsBar[] gunStatsBars;
    [SerializeField] UpgradeButton[] gunStatsUpgradeBtns;
    [SerializeField] ButtonPresser2 moreGamesBtn;
    [SerializeField] ButtonPresser2 watchAdBtn;
    [SerializeField] ButtonPresser2 achievementBtn;
    [SerializeField] ButtonPresser2 leaderboardBtn;
    [SerializeField] ButtonPresser2 gunBtn;
    [SerializeField] ButtonPresser2 itemBtn;
    [SerializeField] ButtonPresser2 cashBtn;
    [SerializeField] NavBox navBox;
    [SerializeField] NavBox screenNavBox;
    /// <summary>
    /// Starts as NONE, so the first MoveToTab call to any real tab passes the same-tab check and
    /// transits.
    /// </summary>
    private MENUTAB currTab = MENUTAB.NONE;

    [SerializeField] ItemButton[] itemButtons;
    [SerializeField] CashButton[] cashButtons;
    [SerializeField] UnlockGunButton unlockGunButton;

    [SerializeField] ButtonPresser2 startBtn;


    /// <summary>
    /// Set by SelectGun; Upgrade, OnUnlockGun, the stats bars and the parameterless OnStartGame all
    /// read its ID, so a gun must be selected before any of them run.
    /// </summary>
    private GunButton selectedGunButton;
    private StoreItem selectedPurchaseItem;
    private bool _buying = false;

    void Awake()
    {
        Application.targetFrameRate = 60;

        instance = this;

        // Past mission 1 the shop is skipped: the saved gun is equipped and the game scene loaded,
        // and the return leaves music, fading and every button hook here unset.
        if (PlayerDetails.Instance.GetMissionNum() > 1)
        {
            this.OnStartGame(PlayerDetails.Instance.GetEquippedItem());

            Application.LoadLevel("game");
            
            return;
        }

        Fader.Instance.FadeIn();

        SoundManager.Instance.PlayMusic();


        //button event attaching
        moreGamesBtn.onUp += OnShowMoreGames;
        watchAdBtn.onUp += OnShowWatchAd;    
        achievementBtn.onUp += OnShowAchievement;
        leaderboardBtn.onUp += OnShowLeaderboard;


        gunBtn.onUp += () => { MoveToTab(MENUTAB.GUN); };
        itemBtn.onUp += () => { MoveToTab(MENUTAB.ITEM); };
        cashBtn.onUp += () => { MoveToTab(MENUTAB.CASH); };

        startBtn.onUp += OnStartGame;

        // The gun tab label starts black while currTab is still NONE, so pressing the gun tab
        // first still runs MoveToTab fully.
        gunBtn.GetComponent<tk2dTextMesh>().color = Color.black;
    }

    private void MoveToTab(MENUTAB tab)
    {
        if (currTab == tab)
            return;

        currTab = tab;

        // The tab enum value is used as the NavBox index, so MENUTAB's order must match both nav
        // boxes' positions.
        navBox.Transit((int)tab);
        screenNavBox.Transit((int)tab);

        switch (tab)
        { 
            case MENUTAB.CASH:
                cashBtn.GetComponent<tk2dTextMesh>().color = Color.black;
                // Each channel is 255/255 = 1 with alpha 100/255 ≈ 0.39, a dimmed white for the
                // inactive tabs while the active one is black.
                gunBtn.GetComponent<tk2dTextMesh>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                itemBtn.GetComponent<tk2dTextMesh>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                break;
            case MENUTAB.GUN:
                cashBtn.GetComponent<tk2dTextMesh>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                gunBtn.GetComponent<tk2dTextMesh>().color = Color.black;
                itemBtn.GetComponent<tk2dTextMesh>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                break;
            case MENUTAB.ITEM:
                cashBtn.GetComponent<tk2dTextMesh>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                gunBtn.GetComponent<tk2dTextMesh>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 100f / 255f);
                itemBtn.GetComponent<tk2dTextMesh>().color = Color.black;
                break;
        }
    }

    private void OnShowMoreGames()
    {
        Ads.Instance.ShowMoreGames();
    }
    private void OnShowWatchAd()
    {
        Ads.Instance.ShowRewardedVideo();
    }
    private void OnShowAchievement()
    {
        Debug.Log("SHOW ACHIEVEMENT");
        new MobileNativeMessage("Sorry!", "Achievements are not available yet!");
    }
    private void OnShowLeaderboard()
    {
        Debug.Log("SHOW LEADERBOARD");
        new MobileNativeMessage("Sorry!", "Leaderboards are not available yet!");
    }

    /// <summary>
    /// Maps a cash bundle to a store item and starts a buy; RESTORE instead starts a restore and
    /// returns before any buy coroutine is touched.
    /// </summary>
    private void StartBuyCashPack(CashBundleType bundleType)
    {
        switch (bundleType)
        { 
            case CashBundleType.PACK1:
                selectedPurchaseItem = StoreItem.TOKEN_LOW;
                break;
            case CashBundleType.PACK2:
                selectedPurchaseItem = StoreItem.TOKEN_MED;
                break;
            case CashBundleType.PACK3:
                selectedPurchaseItem = StoreItem.TOKEN_HIGH;
                break;
            case CashBundleType.RESTORE:
                GameStore.Instance.StartRestore();
                Debug.Log("I RESTORE");
                return;
        }

        // Stops any waiting buy, and clears its flag, before starting one with the new
        // selectedPurchaseItem; since C_Buy reads the field only when it calls StartBuy, the newest
        // selection is used.
        this.StopCoroutine("C_Buy");
        _buying = false;
        this.StartCoroutine("C_Buy");
    }
    private void RestorePurchases()
    {
        GameStore.Instance.StartRestore();
    }

    /// <summary>
    /// Only one buy runs at a time: StartBuyCashPack stops the running one and clears _buying first. It
    /// waits for the IAP store to exist, then polls until the store reports the buy is done.
    /// </summary>
    private IEnumerator C_Buy()
    {
        if (_buying)
            yield break;
        _buying = true;
        // This global flag stays true from here until the store reports the buy done.
        SocialGlobalVar.isBuying = true;

        // Waits frame by frame, so if the IAP store never reports itself created the coroutine
        // waits here with _buying still true.
        while (!SocialGlobalVar.isIAPStoreInstantiated)
            yield return null;

        Debug.Log("Start Buying...");
        // Set before StartBuy so it is already true while the store handles the buy.
        SocialGlobalVar.blockNextAd = true;
        GameStore.Instance.StartBuy(selectedPurchaseItem);
        while (GameStore.Instance.IsProcessingBuy())
            yield return null;
        Debug.Log("Buy Complete!");

        _buying = false;
        SocialGlobalVar.isBuying = false;
    }

    private void OnStartGame()
    {
        this.OnStartGame(selectedGunButton.ID);
    }

    /// <summary>
    /// Equips the gun and copies its current stats into GlobalVar before the transition, so the
    /// game scene reads the values chosen here.
    /// </summary>
    private void OnStartGame(int id)
    {
        PlayerDetails.Instance.SetEquippedItem(id);

        GlobalVar.GunID = id;

        GlobalVar.GunStats_Damage_Percent = GunStatistics.Instance.GetCurrentValue(id, GUN_STATS_TYPE.DAMAGE);
        GlobalVar.GunStats_Ammo_Percent = GunStatistics.Instance.GetCurrentValue(id, GUN_STATS_TYPE.MAGAZINE);
        GlobalVar.GunStats_Recoil_Percent = GunStatistics.Instance.GetCurrentValue(id, GUN_STATS_TYPE.RECOIL);
        GlobalVar.GunStats_Sway_Percent = GunStatistics.Instance.GetCurrentValue(id, GUN_STATS_TYPE.SWAY);
        GlobalVar.GunStats_ZoomMin = GunStatistics.Instance.GetZoomMin(id);
        GlobalVar.GunStats_ZoomMax = GunStatistics.Instance.GetZoomMax(id);

        

        Fader.Instance.TransitTo("game");
    }

    void Start()
    {
        //gun events
        for (int i = 0; i < gunButtons.Length; i++)
            gunButtons[i].onUp += delegate(GunButton gunBtn) { this.SelectGun(gunBtn); };
        for (int i = 0; i < gunStatsUpgradeBtns.Length; i++)
            gunStatsUpgradeBtns[i].onUp += delegate(UpgradeButton btn, GUN_STATS_TYPE upgradeType) 
            {
                // The button's enoughFund decides the branch; without funds the player hears a
                // different sound and is sent to the cash tab instead of buying.
                if (btn.enoughFund)
                {
                    SoundManager.Instance.PlaySound("spent");
                    this.Upgrade(upgradeType);
                }
                else
                {
                    SoundManager.Instance.PlaySound("UI_Butten_04");;
                    this.MoveToTab(MENUTAB.CASH);
                }
            };


        //item events
        for (int i = 0; i < itemButtons.Length; i++)
            itemButtons[i].onUp += delegate(ItemButton btn, ItemType itemType)
            {
                if (btn.enoughFund)
                {
                    SoundManager.Instance.PlaySound("spent");
                    this.BuyItem(itemType);
                }
                else
                {
                    SoundManager.Instance.PlaySound("UI_Butten_04");;
                    this.MoveToTab(MENUTAB.CASH);
                }
            };

        //cash events
        for (int i = 0; i < cashButtons.Length; i++)
            cashButtons[i].onUp += delegate(CashBundleType bundleType) { this.StartBuyCashPack(bundleType); };

        // Uses the same fund rule as the upgrade and item buttons, but the purchase itself acts on
        // the selected gun.
        unlockGunButton.onUp += delegate()
        {
            if (unlockGunButton.enoughFund)
            {
                SoundManager.Instance.PlaySound("spent");
                this.OnUnlockGun();
            }
            else
            {
                SoundManager.Instance.PlaySound("UI_Butten_04");;
                this.MoveToTab(MENUTAB.CASH);
            }
        };


        // The equipped ID is used directly as an index into gunButtons, so gun IDs must match
        // button order and be within the array.
        int equippedGunId = PlayerDetails.Instance.GetEquippedItem();
        // Simulates a press and release on the equipped gun's button when the shop opens.
        gunButtons[equippedGunId].Press();
        gunButtons[equippedGunId].Release(false);
    }

    /// <summary>
    /// Called after every token spend here, and public so other code can refresh the fund state of
    /// all price buttons.
    /// </summary>
    public void UpdateAllPriceButtonStatus()
    {
        foreach (ItemButton btn in itemButtons)
            btn.UpdateStatus();

        foreach (UpgradeButton btn in gunStatsUpgradeBtns)
            btn.UpdateStatus();

        unlockGunButton.UpdateStatus();
    }

    private void BuyItem(ItemType itemType)
    {
        int fund = SocialGlobalVar.tokens;
        int price = -1;
        // The price is looked up per item type; the chosen type then decides which PlayerDetails
        // counter gains one.
        switch (itemType)
        { 
            case ItemType.MEDKIT:
                price = GunStatistics.Instance.GetItemPrice(ItemType.MEDKIT);
                break;
            case ItemType.BERSERK:
                price = GunStatistics.Instance.GetItemPrice(ItemType.BERSERK);
                break;
        }

        // Repeats the button's fund check against the current token count before spending.
        if (fund < price)
        {
            Debug.LogError("Cannot purchase without enough fund!");
            return;
        }

        GameStore.Instance.SpendToken(price);

        switch (itemType)
        {
            case ItemType.MEDKIT:
                PlayerDetails.Instance.AddItem_Health(1);
                break;
            case ItemType.BERSERK:
                PlayerDetails.Instance.AddItem_Berserk(1);
                break;
        }

        this.UpdateAllPriceButtonStatus();
    }

    private void SelectGun(GunButton gun)
    {
        // Every button but the chosen one fades back up; the chosen one is left as it is.
        foreach (GunButton btn in gunButtons)
            if (gun != btn)
                btn.FadeToUp();

        selectedGunButton = gun;

        // Bars and the upgrade and unlock buttons all depend on the selected gun, so they refresh
        // after selectedGunButton is set.
        this.UpdateStatsBar();

        for (int j = 0; j < gunStatsUpgradeBtns.Length; j++)
            gunStatsUpgradeBtns[j].UpdateStatus();
        
        this.unlockGunButton.UpdateStatus();
    }

    private void OnUnlockGun()
    {
        int id = selectedGunButton.ID;
        int fund = SocialGlobalVar.tokens;
        int price = GunStatistics.Instance.GetGunUnlockPrice(id);

        if (fund < price)
        {
            Debug.LogError("Cannot purchase without enough fund!");
            return;
        }

        GameStore.Instance.SpendToken(price);
        
        PlayerDetails.Instance.UnlockGun(id);

        this.UpdateAllPriceButtonStatus();
    }

    private void UpdateStatsBar()
    {
        // Bar index i is cast to GUN_STATS_TYPE, so the gunStatsBars order must follow that enum's
        // order.
        for (int i = 0; i < gunStatsBars.Length; i++)
        {
            int value = GunStatistics.Instance.GetCurrentValue(selectedGunButton.ID, (GUN_STATS_TYPE)i);
            int max = GunStatistics.Instance.GetMAX(selectedGunButton.ID, (GUN_STATS_TYPE)i);

            gunStatsBars[i].Transit(value, max, false);
        }
    }

    /// <summary>
    /// Redraws only the bar for one stat; the true argument differs from UpdateStatsBar's false on
    /// the same Transit call.
    /// </summary>
    private void UpgradeStatsBar(GUN_STATS_TYPE type)
    {
        int index = (int)type;

        int value = GunStatistics.Instance.GetCurrentValue(selectedGunButton.ID, type);
        int max = GunStatistics.Instance.GetMAX(selectedGunButton.ID, type);

        gunStatsBars[index].Transit(value, max, true);
    }

    private void Upgrade(GUN_STATS_TYPE type)
    {
        int id = selectedGunButton.ID;
        int fund = SocialGlobalVar.tokens;
        int prevUpgrade = PlayerDetails.Instance.GetNumUpgrades(id, type);
        // The cost depends on how many upgrades this stat already has: with 2 done, the cost for
        // step 2 is charged and 3 is then stored.
        int price = GunStatistics.Instance.GetUpgradeCost(id, prevUpgrade, type);

        if (fund < price)
        {
            Debug.LogError("Cannot purchase without enough fund!");
            return;
        }

        GameStore.Instance.SpendToken(price);

        PlayerDetails.Instance.SetNumUpgrades(id, prevUpgrade + 1, type);

        // Price buttons refresh before the bar, so upgrade buttons reflect the lowered balance and
        // new upgrade count.
        this.UpdateAllPriceButtonStatus();
        this.UpgradeStatsBar(type);
    }

    public GunButton GetSelectedGun()
    {
        return selectedGunButton;
    }
}
