/*
 * Keeps per-device player records in PlayerPrefs behind a lazily created singleton that persists
 * across scenes: first play, registration, generated login credentials, name submission, games
 * played and purchased bundles. Flags are stored as integers read with a default, so an absent key
 * reads as not set. SubmitName is the one method that reaches the network: it saves the name on
 * the current Parse user and raises submittedName once the save succeeds.
 */
using UnityEngine;
using Parse;

public class SocialPlayerDetails : MonoBehaviour {

    static SocialPlayerDetails instance;

    public bool submittedName = false;

    public static SocialPlayerDetails Instance{
        get{
            // The global flag decides creation, not a null check: the first access builds a
            // GameObject whose AddComponent runs Awake at once and assigns instance, and later
            // calls return that instance.
            if(SocialGlobalVar.isSocialPlayerDetailsInstantiated == false){
                SocialGlobalVar.isSocialPlayerDetailsInstantiated = true;

                return new GameObject(){ name = "GLOBAL_SocialPlayerDetails"}.AddComponent<SocialPlayerDetails>();
            }

            return instance;
        }
    }

    void Awake(){
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <returns>The random string.</returns>
    /// <param name="size">Size.</param>
    string RandomString(int size){
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        char ch;
        byte[] randomBytes = new byte[4];
        using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            for(int i = 0; i < size; i++)
            {
                rng.GetBytes(randomBytes);
                // Four random bytes form an unsigned integer reduced modulo 26 onto A to Z; a
                // value of 27 gives 1, so the character is 'B'.
                ch = (char)('A' + System.BitConverter.ToUInt32(randomBytes, 0) % 26);
                builder.Append(ch);
            }
        }

        return builder.ToString();
    }

    public bool hasPlayedBefore(){
        return PlayerPrefs.GetInt("PlayedBefore", 0) == 1;
    }

    public void SetPlayedBefore(){
        PlayerPrefs.SetInt("PlayedBefore", 1);
    }

    //first time starting game, whether the player had never registered to parse before.
    //if(not registered) register instead of login
    public bool isRegistered(){
        return PlayerPrefs.GetInt("Registered", 0) == 1;
    }

    public void SetRegistered(){
        PlayerPrefs.SetInt("Registered", 1);
    }

    public string GetUsername(){
        return PlayerPrefs.GetString("Username", string.Empty);
    }

    public string GetPassword(){
        return PlayerPrefs.GetString("Password", string.Empty);
    }

    public void GenerateUsername(){
        PlayerPrefs.SetString("Username", RandomString(32));
    }

    public void GeneratePassword(){
        PlayerPrefs.SetString("Password", RandomString(32));
    }

    public bool HasSubmittedName(){
        // Any stored value other than the -1 default counts as submitted.
        return PlayerPrefs.GetInt("SubmittedName", -1) != -1;
    }

    public void SubmittedName(){
        PlayerPrefs.SetInt("SubmittedName", 1);
    }

    public void SubmitName(string name){
        ParseUser user = ParseUser.CurrentUser;
        user["Name"] = name;
        user.SaveAsync().ContinueWith(t => {
            // A cancelled or faulted save leaves submittedName unchanged.
            if(t.IsCanceled == false && t.IsFaulted == false){
                submittedName = true;
            }
        });
    }

    public void AddNewGame(){
        int timesPlayed = GetGamesPlayed ();

        timesPlayed++;

        PlayerPrefs.SetInt ("TimesPlayed", timesPlayed);
    }

    public int GetGamesPlayed(){
        return PlayerPrefs.GetInt ("TimesPlayed", 0);
    }

    public bool IsAdsRemoved(){
        return IsBundleUnlocked(CashBundleType.PACK2) || IsBundleUnlocked(CashBundleType.PACK3);
    }

    public bool IsBundleUnlocked(CashBundleType bundleType){
        // Only the two pack types have a stored key, named after the enum value; any other type
        // logs an error and reads as locked.
        if(bundleType == CashBundleType.PACK2 || bundleType == CashBundleType.PACK3){
            return PlayerPrefs.GetInt(bundleType.ToString(), 0) == 1;
        }else{
            Debug.LogError("Not a bundle!");

            return false;
        }
    }

    public void SetBundleUnlocked(CashBundleType bundleType){
        PlayerPrefs.SetInt (bundleType.ToString(), 1);
    }

}
