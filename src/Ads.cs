/*
 * Keeps one persistent ad controller that picks an ad network at random, by configured weights,
 * for interstitials, rewarded videos and a more-games screen. It then shows the ad and waits on
 * the outcome. Network SDK callbacks only set the shared flags showingAd, failAd and closeAd. The
 * coroutines C_ShowInterstitial and C_ShowRewardedVideo reset those flags, poll them every frame,
 * retry on a newly rolled network after failures and give up on a timeout. Interstitials pass
 * canShowInterstitial first and use the network chosen by the last cache call, and
 * isShowingInterstitial keeps a second ad from starting while one is in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Ads : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and the object survives scene loads, so callers reach it through Instance.
    /// </summary>
    private static Ads instance;
    public static Ads Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Start of the interval checked in canShowInterstitial. It is set at startup, on each
    /// ShowInterstitial that passes the checks, and after a rewarded video. For example, with
    /// SecBetweenAds at 60, a game-over ad 30 s after launch is refused.
    /// </summary>
    private DateTime lastAdShowTime;
    private bool requestingCB = false;
    private bool requestingPH = false;
    private bool requestingHZ = false;
    private bool requestingUA = false;

    public delegate void ClickMoreGames();
    public event ClickMoreGames onClickMoreGames;

    public delegate void CloseAd();
    public event CloseAd onCloseAd;

    /// <summary>
    /// True from a rewarded-video or more-games request until one of their close handlers clears
    /// it; while true, LAUNCH interstitials are refused.
    /// </summary>
    private bool showingManualAd = false;

    /// <summary>
    /// Network and ad type chosen by the last cache call. ShowInterstitial shows on this pair, and
    /// C_ShowInterstitial resets both to NONE when it ends.
    /// </summary>
    private AdType cachedAdType = AdType.NONE;
    private AdPlatform cachedAdPlatform = AdPlatform.NONE;

    public List<string> logs = new List<string>();

    /// <summary>
    /// True while either show coroutine runs and for 1 s after it ends; ShowRewardedVideo and
    /// canShowInterstitial both refuse to start another ad while it is set.
    /// </summary>
    public bool isShowingInterstitial = false;

    /// <summary>
    /// Written by SDK callbacks and read by the show coroutines: showingAd once an ad is on screen,
    /// failAd when a load or show fails, and closeAd, after a short delay, when the ad is
    /// dismissed.
    /// </summary>
    private bool failAd = false;
    private bool closeAd = false;
    private bool showingAd = false;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Mediation and automatic fetching are turned off, so Heyzap ads load only through the
        // explicit fetch calls in this class.
        HeyzapAds.start(SocialGlobalVar.heyZapID, HeyzapAds.DISABLE_MEDIATION | HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
        // Heyzap reports state as strings; show, hide and failed map onto the shared display,
        // close and fail handlers.
        HZInterstitialAd.AdDisplayListener totalListener = (adState, adTag) =>
        {
            if (adState.Equals("show"))
            {
                HZ_OnDisplayAd();
            }
            if (adState.Equals("hide"))
            {
                HZ_OnCloseAd();
            }
            if (adState.Equals("failed"))
            {
                HZ_didFailToLoad();
            }
        };
        HZInterstitialAd.setDisplayListener(totalListener);

        // Same mapping for rewarded ads, whose close goes to HZ_OnCloseRewardedVideos; one
        // rewarded ad is fetched right away.
        HZIncentivizedAd.AdDisplayListener totalListenerRV = (adState, adTag) =>
        {
            if (adState.Equals("show"))
            {
                HZ_OnDisplayAd();
            }
            if (adState.Equals("hide"))
            {
                HZ_OnCloseRewardedVideos();
            }
            if (adState.Equals("failed"))
            {
                HZ_didFailToLoadRewardedVideo();
            }
        };
        HZIncentivizedAd.setDisplayListener(totalListenerRV);
        HZIncentivizedAd.fetch("default");

        Playhaven.init(SocialGlobalVar.androidAppToken, SocialGlobalVar.androidAppSecret);
        Playhaven.requestAppOpen();
        PlayhavenManager.contentWillDisplayEvent += PH_OnDisplayAd;
        PlayhavenManager.contentRequestFailedEvent += PH_didFailToLoad;
        PlayhavenManager.contentDismissedEvent += PH_OnCloseAd;

        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.allowPrecache = true;
            UnityEngine.Advertisements.Advertisement.Initialize(SocialGlobalVar.UnityAdGameID, false);
        }

        // Listen to all impression-related events
        ChartboostSDK.Chartboost.didFailToLoadInterstitial += CB_didFailToLoad;
        // A click on an interstitial is handled the same as a dismissal, and more-apps failures go
        // to the more-games close handler so the preloader is hidden either way.
        ChartboostSDK.Chartboost.didDismissInterstitial += CB_OnCloseAd;
        ChartboostSDK.Chartboost.didClickInterstitial += CB_OnCloseAd;
        ChartboostSDK.Chartboost.didDismissMoreApps += CB_OnCloseMoreGames;
        ChartboostSDK.Chartboost.didFailToLoadMoreApps += CB_OnCloseMoreGames;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += CB_OnCloseRewardedVideos;
        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += CB_didFailToLoadRewardedVideo;
        ChartboostSDK.Chartboost.didDisplayMoreApps += CB_OnDisplayAd;
        ChartboostSDK.Chartboost.didDisplayInterstitial += CB_OnDisplayAd;
        ChartboostSDK.Chartboost.didDisplayRewardedVideo += CB_OnDisplayAd;

        // Starting the interval here makes every interstitial type except LAUNCH and MENU wait
        // SecBetweenAds after startup.
        lastAdShowTime = System.DateTime.Now;

        // Pre-fetches a game-over interstitial so the first game-over show can use this network as
        // already cached.
        CacheRandomInterstitial(AdType.GAMEOVER);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus false means the app came back to the foreground; a launch ad is then
        // attempted, still subject to canShowInterstitial.
        if (!pauseStatus)
        {
            Playhaven.requestAppOpen();
            ShowInterstitial(AdType.LAUNCH);
        }
    }

    public void CacheRandomInterstitial(AdType adType)
    {
        if (adType == AdType.NONE)
        {
            Debug.LogError("Cannot cache null ad");
        }

        int totalChance = SocialGlobalVar.CB_Prob + SocialGlobalVar.PH_Prob + SocialGlobalVar.HZ_Prob + SocialGlobalVar.UA_Prob;
        int chance = UnityEngine.Random.Range(0, 100);

        if (totalChance != 100) {
            Debug.LogError("Probability of Ads must be 100");
        }

        // Rolls an integer from 0 to 99 against cumulative weights. With CB 40, PH 20, HZ 30 and
        // UA 10, rolls 0–39 cache CB, 40–59 PH, 60–89 HZ and 90–99 UA. The sum check only logs, so
        // if the weights add up to less than 100, a roll at or above their sum caches nothing.
        if (chance < SocialGlobalVar.CB_Prob)
        {
            CacheInterstitial(adType, AdPlatform.CB);
        } else if (chance < SocialGlobalVar.CB_Prob + SocialGlobalVar.PH_Prob)
        {
            CacheInterstitial(adType, AdPlatform.PH);
        } else if (chance < SocialGlobalVar.CB_Prob + SocialGlobalVar.PH_Prob + SocialGlobalVar.HZ_Prob)
        {
            CacheInterstitial(adType, AdPlatform.HZ);
        } else if (chance < SocialGlobalVar.CB_Prob + SocialGlobalVar.PH_Prob + SocialGlobalVar.HZ_Prob + SocialGlobalVar.UA_Prob)
        {
            CacheInterstitial(adType, AdPlatform.UA);
        }
    }

    /// <summary>
    /// The pair is recorded before fetching because ShowInterstitial reads it. UA has no case here;
    /// its readiness is checked at show time.
    /// </summary>
    private void CacheInterstitial(AdType adType, AdPlatform adPlatform)
    {
        logs.Add("Caching " + adPlatform + "(" + adType + ")");
        cachedAdType = adType;
        cachedAdPlatform = adPlatform;

        switch (cachedAdPlatform)
        {
            case AdPlatform.CB:
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
                break;
            case AdPlatform.PH:
                // Playhaven preloads by placement tag, so the ad type chooses the placement, while
                // CB and HZ use a single default location.
                Playhaven.preloadContentRequest(getTag(adType));
                break;
            case AdPlatform.HZ:
                HZInterstitialAd.fetch("default");
                break;
        }
    }

    public void ShowRewardedVideo()
    {
        // The manual-ad mark is set even when an ad is already in progress and no video starts.
        showingManualAd = true;
        if (!isShowingInterstitial) {
            Debug.Log("SHOW REWARDED");
            StartCoroutine(C_ShowRewardedVideo());
        }
    }

    /// <summary>
    /// Shows a rewarded video, retrying on a new random pick of network on failure, and grants
    /// currency once the ad has been displayed.
    /// </summary>
    private IEnumerator C_ShowRewardedVideo()
    {
        // Cleared before the first attempt so flags left from an earlier ad can't end the wait
        // loops at once.
        failAd = false;
        closeAd = false;
        showingAd = false;
        isShowingInterstitial = true;

        bool isTimeout = false;
        // This allows up to 11 attempts: the first plus 10 retries, each on a newly rolled
        // network.
        int retriesLeft = 10;
        // Not reset between retries, so the 8 s limit covers all attempts together. For example,
        // after two failures at 3 s each, the wait times out 2 s into the third attempt.
        float waitedSeconds = 0;

        ShowRewardedVideoNow();
        MNP.ShowPreloader( "Please Wait", "Loading...");

        while (true)
        {
            while (!failAd && !showingAd)
            {
                waitedSeconds += Time.deltaTime;
                if (waitedSeconds > 8)
                {
                    logs.Add("Timeout");
                    new MobileNativeMessage("Sorry!", "No Ad Found!");
                    isTimeout = true;
                    // OnCloseAd runs on timeout too, so onCloseAd subscribers are notified even
                    // though no ad appeared.
                    OnCloseAd();
                    break;
                }
                yield return null;
            }
            if (isTimeout)
            {
                break;
            }
            // Once an ad has appeared, either a close or a later failure ends the wait, and the
            // reward is granted in both cases.
            if (showingAd)
            {
                SoundManager.Instance.FadeOut();
                logs.Add("Really showing rewarded ad!");
                while (!closeAd && !failAd)
                {
                    yield return null;
                }
                // The reward size depends on GlobalVar.aimControls, and the shop's price buttons
                // are refreshed when a shop exists.
                Soomla.Store.Example.GameStore.Instance.GiveToken(GlobalVar.aimControls ? SocialGlobalVar.moneyRewardPerRewardVida : SocialGlobalVar.moneyRewardPerRewardVidn);
                if (ShopController.Instance != null)
                {
                    ShopController.Instance.UpdateAllPriceButtonStatus();
                }
                lastAdShowTime = System.DateTime.Now;
                break;
            }
            else if (failAd)
            {
                if (retriesLeft == 0)
                {
                    logs.Add("Failed too many times!");
                    new MobileNativeMessage("Sorry!", "No Ad Found!");
                    OnCloseAd();
                    break;
                }
                else
                {
                    // Cleared before the next try so the inner loop waits for that attempt's own
                    // callback.
                    failAd = false;
                    retriesLeft--;
                    logs.Add("fail to display, chances left : " + retriesLeft);
                    ShowRewardedVideoNow();
                }
            }
        }

        MNP.HidePreloader();

        // isShowingInterstitial stays true for one more second after the preloader hides, holding
        // off other ads.
        yield return new WaitForSeconds(1.0f);
        isShowingInterstitial = false;
        logs.Add("DISPLAY REWARD COMPLETE!!!");
        SoundManager.Instance.FadeIn();
        yield break;
    }

    private void ShowRewardedVideoNow()
    {
        // Uses the same cumulative roll over the three rewarded weights; for example, CB 50, HZ 30
        // and UA 20 give rolls 0–49 CB, 50–79 HZ and 80–99 UA.
        int totalChance = SocialGlobalVar.CB_Rewarded_Prob + SocialGlobalVar.HZ_Rewarded_Prob + SocialGlobalVar.UA_Rewarded_Prob;
        int chance = UnityEngine.Random.Range(0, 100);

        if (totalChance != 100)
        {
            Debug.LogError("Probability of Ads must be 100");
        }

        if (chance < SocialGlobalVar.CB_Rewarded_Prob)
        {
            ShowRewardedVideoNow(AdPlatform.CB);
        }
        else if (chance < SocialGlobalVar.CB_Rewarded_Prob + SocialGlobalVar.HZ_Rewarded_Prob)
        {
            ShowRewardedVideoNow(AdPlatform.HZ);
        }
        else if (chance < SocialGlobalVar.CB_Rewarded_Prob + SocialGlobalVar.HZ_Rewarded_Prob + SocialGlobalVar.UA_Rewarded_Prob)
        {
            ShowRewardedVideoNow(AdPlatform.UA);
        }
    }

    private void ShowRewardedVideoNow(AdPlatform platform)
    {
        switch (platform) {
            case AdPlatform.CB:
                logs.Add("Show Rewarded Videos (CB)");
                ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
                break;
            case AdPlatform.UA:
                logs.Add("Show Rewarded Videos (UA)");
                // If the rewardedVideoZone placement isn't ready, the failure is reported at once
                // and counts as one failed attempt.
                if (UnityEngine.Advertisements.Advertisement.isReady("rewardedVideoZone"))
                {
                    // The poller sets showingAd once Unity Ads is on screen, and the result
                    // callback stops it. Any result other than Failed, such as Finished or
                    // Skipped, counts as a close.
                    Coroutine UAPoll =  StartCoroutine(WaitForUAAdDisplay());
                    UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", new UnityEngine.Advertisements.ShowOptions()
                    {
                        pause = true,
                        resultCallback = result => {
                            StopCoroutine(UAPoll);
                            if (result == UnityEngine.Advertisements.ShowResult.Failed) {
                                UA_didFailToLoadRewardedVideo();
                            } else  {
                                UA_OnCloseRewardedVideos();
                            }
                        }
                    });
                } else {
                    UA_didFailToLoadRewardedVideo();
                }
                break;
              case AdPlatform.HZ:
                logs.Add("Show Rewarded Videos (HZ)");
                HZIncentivizedAd.show("default");
                break;
        }
    }

    public void ShowMoreGames()
    {
        showingManualAd = true;
        MNP.ShowPreloader( "Please Wait", "Loading...");
        // Rolls against PH_Prob_MENU alone; with 30, rolls 0–29 use Playhaven and rolls 30–99 use
        // Chartboost.
        if (UnityEngine.Random.Range(0, 100) < SocialGlobalVar.PH_Prob_MENU)
        {
            logs.Add("Show More Games (PH)");
            // Started by name so PH_OnCloseMoreGames can stop it by name. If Playhaven reports
            // nothing within 5 s, this coroutine closes the more-games state itself.
            StartCoroutine("PH_HidePreloaderLater");
            Playhaven.sendContentRequest(getTag(AdType.MENU), true, true);
        }
        else
        {
            logs.Add("Show More Games (CB)");
            ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
        }
    }

    private IEnumerator PH_HidePreloaderLater()
    {
        yield return new WaitForSeconds(5);
        PH_OnCloseMoreGames();
    }

    /// <summary>
    /// Returns false only when canShowInterstitial refuses; otherwise the outcome arrives later
    /// through onCloseAd.
    /// </summary>
    public bool ShowInterstitial(AdType adType)
    {
        if (adType == AdType.NONE)
        {
            Debug.LogError("Cannot show null ad");
        }

        if (!canShowInterstitial(adType))
        {
            logs.Add("Cannot show " + adType);
            return false;
        }

        // A missing or mismatched cache is replaced by a fresh random pick, whose fetch has only
        // just begun when the show is attempted.
        if (cachedAdPlatform == AdPlatform.NONE || adType != cachedAdType)
        {
            logs.Add("Not cached... requesting a random cache.");
            CacheRandomInterstitial(adType);
        }

        logs.Add("Showing " + cachedAdPlatform + "(" + cachedAdType + ")");
        // The interval restarts when the show is requested, whether or not an ad then appears.
        lastAdShowTime = System.DateTime.Now;

        StartCoroutine(C_ShowInterstitial());
        return true;
    }
    
    /// <summary>
    /// Works like C_ShowRewardedVideo but with a 5 s limit, 5 retries, no reward and no message to
    /// the player; each retry re-rolls the cached network and shows on the new pick straight away.
    /// </summary>
    private IEnumerator C_ShowInterstitial()
    {
        failAd = false;
        closeAd = false;
        showingAd = false;
        ShowInterstitialNow(cachedAdPlatform, cachedAdType);
        isShowingInterstitial = true;

        bool isTimeout = false;
        int retriesLeft = 5;
        float waitedSeconds = 0;

        MNP.ShowPreloader( "Please Wait", "Loading...");

        while (true)
        {
            while (!failAd && !showingAd)
            {
                waitedSeconds += Time.deltaTime;
                if (waitedSeconds > 5)
                {
                    logs.Add("Timeout");
                    isTimeout = true;
                    OnCloseAd();
                    break;
                }
                yield return null;
            }
            if (isTimeout)
            {
                break;
            }
            if (showingAd)
            {
                logs.Add("Really showing ad!");
                while (!closeAd && !failAd)
                {
                   yield return null;
                }
                break;
            }
            else if (failAd)
            {
                if (retriesLeft == 0)
                {
                    logs.Add("Failed too many times!");
                    OnCloseAd();
                    break;
                } else {
                    failAd = false;
                    retriesLeft--;
                    logs.Add("fail to display, chances left : " + retriesLeft);
                    CacheRandomInterstitial(cachedAdType);
                    ShowInterstitialNow(cachedAdPlatform, cachedAdType);
                }
            }
        }

        MNP.HidePreloader();

        yield return new WaitForSeconds(1.0f);
        // Clearing the cache makes the next ShowInterstitial pick and fetch a new network.
        cachedAdType = AdType.NONE;
        cachedAdPlatform = AdPlatform.NONE;
        isShowingInterstitial = false;
        logs.Add("AD DISPLAY COMPLETE!!!");
        yield break;
    }

    /// <summary>
    /// Checks run in this order: a manual ad blocks LAUNCH, and an ad in progress blocks every
    /// type. LAUNCH then needs no block, purchase, PRO, open-store or removed-ads flag and no game
    /// in play, and skips the interval. MENU skips both the interval and the PRO check. Other types
    /// need more than SecBetweenAds seconds since lastAdShowTime and no PRO or removed ads.
    /// Refusals in the LAUNCH and interval branches clear blockNextAd.
    /// </summary>
    private bool canShowInterstitial(AdType adType)
    {
        if (showingManualAd && adType == AdType.LAUNCH)
        {
            logs.Add("Cannot show - showing manual ad and the ad is launch");
            return false;
        }

        double secondsSinceLastAd = (DateTime.Now - lastAdShowTime).TotalSeconds;

        if (isShowingInterstitial)
        {
            logs.Add("Cannot show - already showing interstitial");
            return false;
        }

        if (adType == AdType.LAUNCH)
        {
            //Only when open
            if (!SocialGlobalVar.blockNextAd && !SocialGlobalVar.isBuying && !SocialGlobalVar.isPRO && !SocialGlobalVar.storeMenuOpen && !SocialPlayerDetails.Instance.IsAdsRemoved())
            {
                if (GameController.Instance != null && GameController.Instance.gamePlaying)
                {
                    logs.Add("Cannot show - Cannot launch Ad mid-game");
                    SocialGlobalVar.blockNextAd = false;
                    return false;
                }
                return true;
            } else {
                logs.Add("Cannot show - Launching Launch Ad");
                SocialGlobalVar.blockNextAd = false;
                return false;
            }
        }
        else if (secondsSinceLastAd > SocialGlobalVar.SecBetweenAds || adType == AdType.MENU)
        {
            if (adType != AdType.MENU)
            {
                if (SocialGlobalVar.isPRO || SocialPlayerDetails.Instance.IsAdsRemoved())
                {
                    logs.Add("Cannot show - No ads for pro");
                    return false;
                }
            }
            if (adType == AdType.LAUNCH && SocialGlobalVar.blockNextAd)
            {
                logs.Add("Cannot show - launch ad is blocked");
                SocialGlobalVar.blockNextAd = false;
                return false;
            }
        }
        else
        {
            logs.Add("Cannot show - ad is not moreApps and time is not ready");
            SocialGlobalVar.blockNextAd = false;
            return false;
        }

        return true;
    }

    /// <summary>
    /// PH shows by placement tag and CB and HZ by their default location; UA shows its default
    /// placement when an ad is ready and otherwise reports a failure at once.
    /// </summary>
    private void ShowInterstitialNow(AdPlatform platform, AdType adType)
    {
        string tag = getTag(adType);
        switch (platform)
        {
            case AdPlatform.PH:
                Playhaven.sendContentRequest(tag, true, true);
                break;
            case AdPlatform.CB:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
                break;
            case AdPlatform.HZ:
                HZInterstitialAd.show("default");
                break;
            case AdPlatform.UA:
                Debug.Log("hmm");
                if (UnityEngine.Advertisements.Advertisement.isReady())
                {
                    Debug.Log("SHOW UA");
                    Coroutine UAPoll = StartCoroutine(WaitForUAAdDisplay());
                    UnityEngine.Advertisements.Advertisement.Show(null, new UnityEngine.Advertisements.ShowOptions()
                    {
                        pause = true,
                        resultCallback = result => {
                            Debug.Log("FINISH UA");
                            StopCoroutine(UAPoll);
                            if (result == UnityEngine.Advertisements.ShowResult.Failed) {
                                UA_didFailToLoad();
                            } else  {
                                Debug.Log("CLOSE UA");
                                UA_OnCloseAd();
                            }
                        }
                    });
                } else {
                    UA_didFailToLoad();
                }
                break;
        }
    }

    /// <summary>
    /// Polls every frame until Unity Ads reports an ad on screen, then signals display once and
    /// ends.
    /// </summary>
    private IEnumerator WaitForUAAdDisplay()
    {
        while (true)
        {
            if (UnityEngine.Advertisements.Advertisement.isShowing)
            {
                UA_OnDisplayAd();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Each display handler sets showingAd and hides the preloader, which ends the first wait loop
    /// of the running show coroutine.
    /// </summary>
    private void PH_OnDisplayAd(string placement)
    {
        logs.Add("PH Ad Showing!");
        showingAd = true;
        MNP.HidePreloader();
    }

    private void HZ_OnDisplayAd()
    {
        logs.Add("HZ Ad Showing!");
        showingAd = true;
        MNP.HidePreloader();
    }

    private void CB_OnDisplayAd(ChartboostSDK.CBLocation loc)
    {
        logs.Add("CB Ad Showing!");
        showingAd = true;
        MNP.HidePreloader();
    }

    private void UA_OnDisplayAd()
    {
        logs.Add("UA Ad Showing!");
        showingAd = true;
        MNP.HidePreloader();
    }

    private void CB_didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        logs.Add("CB Rewarded Video Failed!");
        OnFailToLoad();
    }

    private void HZ_didFailToLoadRewardedVideo()
    {
        logs.Add("HZ Rewarded Video Failed!");
        OnFailToLoad();
    }

    private void UA_didFailToLoadRewardedVideo()
    {
        logs.Add("UA Rewarded Video Failed!");
        OnFailToLoad();
    }

    /// <summary>
    /// There are two overloads, and each += subscription binds the one that matches its event's
    /// delegate. Every rewarded close clears showingManualAd, so LAUNCH ads are allowed again.
    /// </summary>
    private void CB_OnCloseRewardedVideos(ChartboostSDK.CBLocation loc)
    {
        logs.Add("CB RewardedAd Closed!");
        showingManualAd = false;
        MNP.HidePreloader();
        OnCloseAd();
    }

    private void CB_OnCloseRewardedVideos(ChartboostSDK.CBLocation loc, ChartboostSDK.CBImpressionError err)
    {
        logs.Add("CB RewardedAd Closed!");
        showingManualAd = false;
        MNP.HidePreloader();
        OnCloseAd();
    }

    private void UA_OnCloseRewardedVideos()
    {
        logs.Add("UA RewardedAd Closed!");
        showingManualAd = false;
        MNP.HidePreloader();
        OnCloseAd();
    }

    private void HZ_OnCloseRewardedVideos()
    {
        logs.Add("HZ RewardedAd Closed!");
        showingManualAd = false;
        // The next Heyzap rewarded ad is fetched, and both failAd and the delayed closeAd are set,
        // so either one ends the coroutine's wait.
        HZIncentivizedAd.fetch("default");
        MNP.HidePreloader();
        OnFailToLoad();
        OnCloseAd();
    }

    /// <summary>
    /// More-games closes and failures only clear the manual-ad mark and the preloader; they leave
    /// the flags the show coroutines wait on untouched.
    /// </summary>
    private void CB_OnCloseMoreGames(ChartboostSDK.CBLocation loc)
    {
        logs.Add("CB MoreGames Closed!");
        showingManualAd = false;
        MNP.HidePreloader();
    }

    private void CB_OnCloseMoreGames(ChartboostSDK.CBLocation loc, ChartboostSDK.CBImpressionError err)
    {
        logs.Add("CB MoreGames Closed!");
        showingManualAd = false;
        MNP.HidePreloader();
    }

    private void PH_OnCloseMoreGames()
    {
        logs.Add("PH MoreGames Closed!");
        showingManualAd = false;
        // Stops the 5 s fallback when Playhaven answers first.
        StopCoroutine("PH_HidePreloaderLater");
        MNP.HidePreloader();
    }

    private void CB_OnCloseAd(ChartboostSDK.CBLocation loc)
    {
        logs.Add("CB Ad Closed!");
        OnCloseAd();
    }

    private void PH_OnCloseAd(string placement, string error)
    {
        // Playhaven events on the main_menu placement belong to the more-games screen, so they
        // never set closeAd or failAd.
        if (placement == getTag(AdType.MENU))
        {
            PH_OnCloseMoreGames();
        }
        else
        {
            logs.Add("PH Ad Closed!");
            OnCloseAd();
        }
    }

    private void HZ_OnCloseAd()
    {
        logs.Add("HZ Ad Closed!");
        OnCloseAd();
    }

    private void UA_OnCloseAd()
    {
        logs.Add("UA Ad Closed!");
        OnCloseAd();
    }

    private void OnCloseAd()
    {
        StartCoroutine(CloseAdLater());
    }

    private IEnumerator CloseAdLater()
    {
        // closeAd is set 0.05 s after the close callback, and onCloseAd subscribers run at that
        // same moment.
        yield return new WaitForSeconds(0.05f);
        closeAd = true;
        if (onCloseAd != null)
        {
            onCloseAd();
        }
    }

    private void CB_didFailToLoad(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        logs.Add("CB Ad Failed!");
        OnFailToLoad();
    }

    private void PH_didFailToLoad(string placement, string error)
    {
        if (placement == getTag(AdType.MENU))
        {
            PH_OnCloseMoreGames();
        }
        else
        {
            logs.Add("PH Ad Failed!");
            OnFailToLoad();
        }
    }

    private void HZ_didFailToLoad()
    {
        logs.Add("HZ Ad Failed!");
        OnFailToLoad();
    }

    private void UA_didFailToLoad()
    {
        logs.Add("UA Ad Failed!");
        OnFailToLoad();
    }

    /// <summary>
    /// Only raises the flag; the waiting show coroutine decides whether to retry or give up.
    /// </summary>
    private void OnFailToLoad()
    {
        failAd = true;
    }

    /// <summary>
    /// Maps ad types to Playhaven placement names; NONE gives an empty string.
    /// </summary>
    private string getTag(AdType type)
    {
        switch (type)
        {
            case AdType.GAMEOVER:
                return "level_complete";
            case AdType.LAUNCH:
                return "game_launch";
            case AdType.MENU:
                return "main_menu";
        }
        return string.Empty;
    }
}
