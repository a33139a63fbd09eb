// Stand-in for the Mobile Native Popups plugin's message box: prints the message the player would
// see.
using UnityEngine;

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        Debug.Log("[message] " + title + ": " + message);
    }
}
