/*
 * Logs the player into Parse with a generated username and password kept by SocialPlayerDetails.
 * ParseLogin signs in when those credentials are marked registered, and otherwise generates new
 * ones and signs up a new user. Results come back through the onLogIn and onLoginDisrupted events
 * raised from the Parse task continuations, and a successful sign-up also sets justRegistered for
 * the owner to poll. Initialise separately hooks the Facebook plugin's init event, and Destroy
 * unhooks it.
 */
using System.Collections.Generic;

public class AnonymousLoginManager 
{
    /// <summary>
    /// Set only after a successful sign-up; AnonymousLogin.Update marks the player registered
    /// locally and clears it.
    /// </summary>
    public bool justRegistered = false;

    private bool _FBListening = false;
    private List<string> _logs = new List<string>();

    public delegate void LoggedIn();
    public event LoggedIn onLogIn;

    public delegate void LoginDisrupted(string errorMsg);
    public event LoginDisrupted onLoginDisrupted;

    /// <summary>
    /// The caller's list is shared, so entries added here appear in the owner's log.
    /// </summary>
    public AnonymousLoginManager(List<string> logs) 
    {
        _logs = logs;
    }

    public bool IsLoggedinStart()
    {
        return Parse.ParseUser.CurrentUser != null;
    }

    private void GenerateLogin()
    {
        SocialPlayerDetails.Instance.GenerateUsername();
        SocialPlayerDetails.Instance.GeneratePassword();
    }

    // if already registered before, it will return true
    private bool IsRegistered()
    {
        return SocialPlayerDetails.Instance.isRegistered();
    }

    /// <summary>
    /// A cancelled or faulted sign-in is reported through onLoginDisrupted with the reason text and
    /// doesn't fall back to registering.
    /// </summary>
    public void ParseLogin() 
    {
        if (IsRegistered()) 
        {
            string name = SocialPlayerDetails.Instance.GetUsername ();
            string pass = SocialPlayerDetails.Instance.GetPassword ();
            UnityEngine.Debug.Log("SIGNING IN WITH "+ name);
            Parse.ParseUser.LogInAsync(name, pass).ContinueWith(t => 
            {
                if(t.IsCanceled) 
                {
                    _logs.Add("cancelled");
                    onLoginDisrupted("Cancelled");
                } 
                else if(t.IsFaulted)
                {
                    _logs.Add("faulted");
                    onLoginDisrupted(t.Exception.ToString());
                }
                else 
                {
                    OnLogin();
                }
            });
        } 
        else 
        {
            UnityEngine.Debug.Log("NOT REGISTERED... going to register");
            ParseRegisterAndLogin ();
        }
    }

    private void ParseRegisterAndLogin() 
    {
        UnityEngine.Debug.Log("GENERATING");
        GenerateLogin ();

        string name = SocialPlayerDetails.Instance.GetUsername ();
        string pass = SocialPlayerDetails.Instance.GetPassword ();
        UnityEngine.Debug.Log("REGISTER WITH "+ name);
        var user = new Parse.ParseUser()
        {
            Username = name,
            Password = pass,
        };

        // The display name is Guest plus an integer from 100 to 998, because the integer
        // Random.Range excludes its upper bound; for example, Guest417.
        user ["Name"] = "Guest" + UnityEngine.Random.Range(100, 999);
        user ["Score"] = 0;

        user.SignUpAsync().ContinueWith(t => {
            if(t.IsCanceled) 
            {
                _logs.Add("cancelled");
                onLoginDisrupted("Cancelled");
            } 
            else if(t.IsFaulted)
            {
                UnityEngine.Debug.Log("REGISTRATION FAILED!");
                _logs.Add("faulted");
                onLoginDisrupted(t.Exception.ToString());
            }
            else 
            {
                OnLogin();
                UnityEngine.Debug.Log("REGISTRATION SUCCEED!");
                justRegistered = true;
            }
        });
    }

    public void Initialise() 
    {
        // Subscribes once per manager even if Initialise runs again, but Init is called every
        // time.
        if (!_FBListening)
        {
            SA_Singleton<SPFacebook>.instance.addEventListener("facebook_inited", OnFacebookInit);
            _FBListening = true;
        }
        SA_Singleton<SPFacebook>.instance.Init();
    }

    public void Destroy() 
    {
        SA_Singleton<SPFacebook>.instance.removeEventListener("facebook_inited", OnFacebookInit);
    }

    private void OnFacebookInit()
    {
        _logs.Add("Facebook - Initialised");
    }

    private void OnLogin()
    {
        _logs.Add(Parse.ParseUser.CurrentUser.Get<string>("Name") + " has successfully logged in!");
        onLogIn();
    }
}
