// Stand-in for the Mobile Native Popups plugin's preloader: a "please wait" overlay, printed to the
// console when it is shown and when it is hidden.
using UnityEngine;

public class MNP
{
    static bool preloaderShown;

    public static void ShowPreloader(string title, string text)
    {
        preloaderShown = true;
        Debug.Log("[preloader] " + title + ": " + text);
    }

    public static void HidePreloader()
    {
        if (preloaderShown)
        {
            preloaderShown = false;
            Debug.Log("[preloader hidden]");
        }
    }
}
