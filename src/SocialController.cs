/*
 * Singleton that handles the start and end of a round. PlayGame caches a game-over interstitial
 * and counts the game. GameOver drops the curtain, records the final score, fills the result
 * screen and, when three games have been counted, shows a rate-the-app prompt.
 */
using UnityEngine;
using System.Collections;
using Parse;
using Soomla.Store;
using Soomla.Store.Example;

public class SocialController : MonoBehaviour {

	static SocialController instance;

    [SerializeField]
    GameOverCurtain gameOverCurtain;

    [SerializeField]
    ResultScreen resultScreen;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	void Start(){
    }

    public static SocialController Instance{
        get{ return instance; }
    }

	public void PlayGame(){
        if(Ads.Instance != null)
            Ads.Instance.CacheRandomInterstitial (AdType.GAMEOVER);

        SocialPlayerDetails.Instance.AddNewGame ();
	}

	public void GameOver(int initial, int change, int final, bool abandoned, bool attacked, bool timeout){
        StartCoroutine(C_GameOver(initial, change, final, abandoned, attacked, timeout));
	}

    IEnumerator C_GameOver(int initial, int change, int final, bool abandoned, bool attacked, bool timeout){
        gameOverCurtain.gameObject.SetActive(true);
        StartCoroutine(gameOverCurtain.SwingDown());

        SocialGlobalVar.currScore = final;

        resultScreen.Initialise(initial, change, final, abandoned, attacked, timeout);

        // PlayGame increments this count when a round starts, so the value 3 matches the end of
        // the third round played.
        int timesPlayed = SocialPlayerDetails.Instance.GetGamesPlayed();

        if(timesPlayed == 3){
            MobileNativeRateUs ratePopUp = new MobileNativeRateUs ("Like the game?", "Please give us a rating!");
            ratePopUp.SetAppleId(SocialGlobalVar.AppleID);
            ratePopUp.SetAndroidAppUrl(SocialGlobalVar.GooglePlayURL);
            ratePopUp.Start();

            Debug.Log("Rate us popup");
        }

        yield break;
    }
}
