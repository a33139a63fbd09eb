// Stand-in for the Chartboost SDK: interstitials, rewarded videos and More Apps shown at a location
// and reported through static events. Chartboost.NoFill makes every show fail to load.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static CBLocation Default = new CBLocation("Default");

        string name;

        CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum CBImpressionError
    {
        NoAdFound
    }

    public class Chartboost
    {
        /// <summary>Test setting: when true, a shown Chartboost ad fails to load instead of showing.</summary>
        public static bool NoFill;

        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        /// <summary>
        /// This stub never raises didClickInterstitial, while the real SDK raises it when the
        /// player taps the ad.
        /// </summary>
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        public static event Action<CBLocation> didDisplayMoreApps;
        public static event Action<CBLocation> didDismissMoreApps;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;

        /// <summary>
        /// The body is empty in this stub, while the real SDK fetches and caches an interstitial
        /// for the location.
        /// </summary>
        public static void cacheInterstitial(CBLocation location)
        {
        }

        public static void showInterstitial(CBLocation location)
        {
            AdRunner.Play("Chartboost interstitial", NoFill,
                () => Raise(didDisplayInterstitial, location),
                () => Raise(didDismissInterstitial, location),
                () => Raise(didFailToLoadInterstitial, location));
        }

        public static void showRewardedVideo(CBLocation location)
        {
            AdRunner.Play("Chartboost rewarded video", NoFill,
                () => Raise(didDisplayRewardedVideo, location),
                () => Raise(didDismissRewardedVideo, location),
                () => Raise(didFailToLoadRewardedVideo, location));
        }

        public static void showMoreApps(CBLocation location)
        {
            AdRunner.Play("Chartboost more apps", NoFill,
                () => Raise(didDisplayMoreApps, location),
                () => Raise(didDismissMoreApps, location),
                () => Raise(didFailToLoadMoreApps, location));
        }

        static void Raise(Action<CBLocation> handler, CBLocation location)
        {
            if (handler != null)
            {
                handler(location);
            }
        }

        /// <summary>
        /// Every failure reports NoAdFound here, while the real SDK passes the error that actually
        /// occurred.
        /// </summary>
        static void Raise(Action<CBLocation, CBImpressionError> handler, CBLocation location)
        {
            if (handler != null)
            {
                handler(location, CBImpressionError.NoAdFound);
            }
        }
    }
}
