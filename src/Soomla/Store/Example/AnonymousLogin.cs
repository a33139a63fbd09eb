/*
 * Unity component that starts the anonymous Parse login at startup, stays across scenes and
 * records the outcome in SocialGlobalVar. After a first login failure it retries once from Update,
 * and a failure after that retry puts the game in offline mode and counts as logged in. Logout
 * tears the manager down and runs Start again to build a fresh one.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example
{
public class AnonymousLogin : MonoBehaviour 
{
    private AnonymousLoginManager _loginManager;
    private bool _loggedIn=false;
    [SerializeField]
    private GameStore store;

    private bool _loginInPoppedOut = false;
    private List<string> _logs = new List<string>();

    bool forceLogin = false;
    bool forceLoginAttempted = false;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        Parse.ParseUser.LogOut();
        _loginManager = new AnonymousLoginManager(_logs);
        _loginManager.onLogIn        += OnLogin;
        _loginManager.onLoginDisrupted += OnLoginDisrupted;
        _loginManager.Initialise ();

        if(_loginManager.IsLoggedinStart())
            OnLogin();
        else
            _loginManager.ParseLogin();

        // The store restore starts right away, without waiting for the login result.
        store.StartRestore();
    }

    void Update()
    {
        if(_loggedIn && !_loginInPoppedOut)
        {
            _loginInPoppedOut = true;
        }

        // Only one forced retry is made, because forceLoginAttempted is never cleared in this
        // class.
        if (!_loggedIn && forceLogin && !forceLoginAttempted)
        {
            forceLogin = false;
            forceLoginAttempted = true;
            _loginManager.ParseLogin();
        }

        if(_loginManager != null) {
            if(_loginManager.justRegistered) {
                SocialPlayerDetails.Instance.SetRegistered();
                Debug.Log ("Player marked as registered locally!");
                _loginManager.justRegistered = false;
            }
        }
    }

    void OnLogin()
    {
        _logs.Add("Successful Login!");
        _loggedIn = true;
        SocialGlobalVar.isLoggedIn = true;
        _loginInPoppedOut = false;
    }

    void OnLoginDisrupted(string errorMsg)
    {
        _logs.Add("Login Disrupted! ("+errorMsg+")");
        if (forceLoginAttempted) {
            Debug.Log("OFFLINE LOG IN");
            SocialGlobalVar.isOffline = true;
            OnLogin();
        } else {
            forceLogin = true;
        }
    }

    void Logout()
    {
        Parse.ParseUser.LogOut();
        _logs.Add("Logged out!");
        _loggedIn = false;
        SocialGlobalVar.isLoggedIn = false;
        _loginManager.onLogIn       -= OnLogin;
        _loginManager.onLoginDisrupted         -= OnLoginDisrupted;
        _loginManager.Destroy();
        // Start runs again with a new manager and new subscriptions, and logs out of Parse first.
        Start ();
    }
}
}
