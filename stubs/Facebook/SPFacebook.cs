// Stand-in for the Stan's Assets Facebook plugin (SPFacebook): Init succeeds at once (raising
// "facebook_inited" and setting FB.IsInitialized), and a post completes without error and is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SPFacebook : SA_Singleton<SPFacebook>
{
    Dictionary<string, List<Action>> listeners;

    public event Action<FBResult> OnPostingCompleteAction;

    /// <summary>
    /// Here init finishes at once, inside the call, while the real SDK finishes it asynchronously.
    /// </summary>
    public void Init()
    {
        FB.IsInitialized = true;
        dispatch("facebook_inited");
    }

    public void addEventListener(string eventName, Action handler)
    {
        if (listeners == null)
        {
            listeners = new Dictionary<string, List<Action>>();
        }
        if (!listeners.ContainsKey(eventName))
        {
            listeners[eventName] = new List<Action>();
        }
        listeners[eventName].Add(handler);
    }

    public void removeEventListener(string eventName, Action handler)
    {
        if (listeners != null && listeners.ContainsKey(eventName))
        {
            listeners[eventName].Remove(handler);
        }
    }

    void dispatch(string eventName)
    {
        if (listeners == null || !listeners.ContainsKey(eventName))
        {
            return;
        }
        foreach (Action handler in listeners[eventName].ToArray())
        {
            handler();
        }
    }

    public void PostWithAuthCheck(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string actionName, string actionLink, string reference)
    {
        // This only prints the post and reports no error, while the real plugin posts it to
        // Facebook.
        Debug.Log("[facebook post] " + linkName + " - " + linkCaption + ": " + linkDescription + " (link " + link + ", picture " + picture + ")");
        if (OnPostingCompleteAction != null)
        {
            OnPostingCompleteAction(new FBResult(null));
        }
    }
}
