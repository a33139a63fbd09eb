/*
 * Process-wide static state for the social, purchase and ad features. It holds login, store and
 * purchase flags, a token balance, ad probabilities and spacing, pack prices and rewards, share
 * text, and app and ad-service identifiers.
 */
using UnityEngine;

public static class SocialGlobalVar {

    //Facebook
    public static bool FBListening;
    public static bool isIAPInstantiated;
    public static bool isIAPStoreInstantiated;
    public static bool isSocialPlayerDetailsInstantiated;

    public static bool isLoggedIn;
    public static bool isBuying;
    public static bool storeReady;

    public static bool isOffline;

    public static int currScore;
    public static bool storeMenuOpen;
    public static int tokens;
    public static bool blockFB;

    public static bool blockNextAd;

    public static bool isPRO;

    public static int PH_Prob;
    public static int PH_Prob_MENU;
    /// <summary>
    /// These three defaults sum to 100, as do the three rewarded values below.
    /// </summary>
    public static int CB_Prob = 35;
    public static int HZ_Prob = 30;
    public static int UA_Prob = 35;
    public static int SecBetweenAds = 20;

    public static int CB_Rewarded_Prob = 30;
    public static int HZ_Rewarded_Prob = 30;
    public static int UA_Rewarded_Prob = 40;

    /// <summary>
    /// Costs and rewards come in two sets, suffixed a and n, whose defaults are identical; each
    /// pack pairs a reward with a cost.
    /// </summary>
    public static int buyCoinsRewarda = 5000;
    public static int buyCoinsRealCosta = 99;
    public static int noAdsPack1Rewarda = 15000;
    public static int noAdsRealPack1a = 199;
    public static int noAdsPack2Rewarda = 25000;
    public static int noAdsRealPack2a = 299;
    public static int moneyRewardPerRewardVida = 500;

    public static int buyCoinsRewardn = 5000;
    public static int buyCoinsRealCostn = 99;
    public static int noAdsPack1Rewardn = 15000;
    public static int noAdsRealPack1n = 199;
    public static int noAdsPack2Rewardn = 25000;
    public static int noAdsRealPack2n = 299;
    public static int moneyRewardPerRewardVidn = 500;

    /// <summary>
    /// Text for a score-sharing post; the caption starts empty.
    /// </summary>
    public static string FBPostTitle = "Beat My Score in this game.";
    public static string FBPostCaption = string.Empty;
    public static string FBPostDescription = "Challenge yourself in this game to achieve the ultimate highscore.";

    /// <summary>
    /// Store and service identifiers and keys, one string each per platform.
    /// </summary>
    public static string AppleID = "YOUR_APPLE_APP_ID";
    public static string GooglePlayURL = "https://play.google.com/store/apps/details?id=com.example.sniper1";

    public static string androidAppToken = "YOUR_ANDROID_APP_TOKEN";
    public static string androidAppSecret = "YOUR_ANDROID_APP_SECRET";

    public static string iosAppToken = "YOUR_IOS_APP_TOKEN";
    public static string iosAppSecret = "YOUR_IOS_APP_SECRET";
    
    public static string heyZapID = "YOUR_HEYZAP_ID";
    public static string UnityAdGameID = "YOUR_UNITY_ADS_GAME_ID";
}
