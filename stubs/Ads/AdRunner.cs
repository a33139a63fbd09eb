// Stand-in for the ad networks' native players: a hidden runner that plays every shown ad on the
// game's clock. The ad is displayed on the next frame and closed about one second of game time
// later, or fails on the next frame when its network is set to have no fill.
using System;
using System.Collections;
using UnityEngine;

internal class AdRunner : MonoBehaviour
{
    static AdRunner runner;

    /// <summary>
    /// Plays one ad named `what` (e.g. "Chartboost interstitial"), calling displayed and then
    /// closed, or only failed when noFill is set.
    /// </summary>
    public static void Play(string what, bool noFill, Action displayed, Action closed, Action failed)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("AdRunner");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdRunner>();
        }
        runner.StartCoroutine(PlayAd(what, noFill, displayed, closed, failed));
    }

    static IEnumerator PlayAd(string what, bool noFill, Action displayed, Action closed, Action failed)
    {
        yield return null;

        if (noFill)
        {
            Debug.Log("[ad] " + what + " failed (no fill)");
            failed();
            yield break;
        }

        Debug.Log("[ad] " + what + " shown");
        displayed();

        yield return new WaitForSeconds(1f);

        Debug.Log("[ad] " + what + " closed");
        closed();
    }
}
