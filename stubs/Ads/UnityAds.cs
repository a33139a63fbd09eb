// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): a shown ad sets isShowing on the next
// frame and reports Finished through its result callback when it closes. Advertisement.NoFill makes
// every show report Failed instead.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Test setting: when true, a shown ad reports Failed instead of showing.</summary>
        public static bool NoFill;

        public static bool allowPrecache;

        static bool initialized;
        static bool showing;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isShowing
        {
            get { return showing; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool isReady()
        {
            return isReady(null);
        }

        public static bool isReady(string zone)
        {
            return initialized && !showing;
        }

        public static void Show(string zone, ShowOptions options)
        {
            string what = "Unity Ads " + (zone == null ? "ad" : "ad (" + zone + ")");
            AdRunner.Play(what, NoFill,
                () => { showing = true; },
                () => { showing = false; Report(options, ShowResult.Finished); },
                () => Report(options, ShowResult.Failed));
        }

        static void Report(ShowOptions options, ShowResult result)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
