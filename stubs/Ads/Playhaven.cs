// Stand-in for the Playhaven SDK: content requests for a placement that are displayed and then
// dismissed, reported through PlayhavenManager's events. Playhaven.NoFill makes every request fail.
using System;
using UnityEngine;

public class Playhaven
{
    /// <summary>Test setting: when true, a content request fails instead of showing.</summary>
    public static bool NoFill;

    public static void init(string token, string secret)
    {
    }

    public static void requestAppOpen()
    {
    }

    public static void preloadContentRequest(string placement)
    {
    }

    public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool shouldAnimate)
    {
        AdRunner.Play("Playhaven content (" + placement + ")", NoFill,
            () => PlayhavenManager.RaiseWillDisplay(placement),
            () => PlayhavenManager.RaiseDismissed(placement, "closed"),
            () => PlayhavenManager.RaiseRequestFailed(placement, "no fill"));
    }
}

public class PlayhavenManager
{
    public static event Action<string> contentWillDisplayEvent;
    public static event Action<string, string> contentRequestFailedEvent;
    public static event Action<string, string> contentDismissedEvent;

    internal static void RaiseWillDisplay(string placement)
    {
        if (contentWillDisplayEvent != null)
        {
            contentWillDisplayEvent(placement);
        }
    }

    internal static void RaiseRequestFailed(string placement, string error)
    {
        if (contentRequestFailedEvent != null)
        {
            contentRequestFailedEvent(placement, error);
        }
    }

    internal static void RaiseDismissed(string placement, string reason)
    {
        if (contentDismissedEvent != null)
        {
            contentDismissedEvent(placement, reason);
        }
    }
}
