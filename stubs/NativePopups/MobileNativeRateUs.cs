// Stand-in for the Mobile Native Popups plugin's "rate us" prompt: prints the prompt when started.
using UnityEngine;

public class MobileNativeRateUs
{
    string title;
    string message;
    string appleId = "";
    string androidAppUrl = "";

    public MobileNativeRateUs(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void SetAppleId(string id)
    {
        appleId = id;
    }

    public void SetAndroidAppUrl(string url)
    {
        androidAppUrl = url;
    }

    public void Start()
    {
        Debug.Log("[rate us] " + title + ": " + message + " (" + androidAppUrl + ")");
    }
}
