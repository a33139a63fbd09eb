// Stand-in for the Heyzap ads SDK: start flags, and interstitial and incentivized ads that report
// "show", "hide" or "failed" to their display listener. HeyzapAds.NoFill makes every show fail.
using UnityEngine;

public class HeyzapAds
{
    public const int DISABLE_MEDIATION = 1;
    public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 2;

    /// <summary>Test setting: when true, a shown Heyzap ad reports "failed" instead of showing.</summary>
    public static bool NoFill;

    public static void start(string publisherId, int flags)
    {
    }

    internal static void Show(string what, System.Action<string> report)
    {
        AdRunner.Play(what, NoFill, () => report("show"), () => report("hide"), () => report("failed"));
    }
}

public class HZInterstitialAd
{
    public delegate void AdDisplayListener(string state, string tag);

    static AdDisplayListener listener;

    public static void setDisplayListener(AdDisplayListener displayListener)
    {
        listener = displayListener;
    }

    public static void fetch(string tag)
    {
    }

    public static void show(string tag)
    {
        HeyzapAds.Show("Heyzap interstitial", state => { if (listener != null) listener(state, tag); });
    }
}

public class HZIncentivizedAd
{
    public delegate void AdDisplayListener(string state, string tag);

    static AdDisplayListener listener;

    public static void setDisplayListener(AdDisplayListener displayListener)
    {
        listener = displayListener;
    }

    public static void fetch(string tag)
    {
    }

    public static void show(string tag)
    {
        HeyzapAds.Show("Heyzap incentivized ad", state => { if (listener != null) listener(state, tag); });
    }
}
