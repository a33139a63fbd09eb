using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Parse;

#if UNITY_WEBPLAYER || UNITY_WP8
using FacebookSDK;
#endif

#if UNITY_ANDROID || UNITY_IOS
using Facebook;
#endif

namespace Soomla.Store.Example
{
	public class ResultBoard : MonoBehaviour
	{
        [SerializeField] GameObject facebookButton;

        [SerializeField] tk2dTextMesh gameOverMessage;
        [SerializeField] tk2dTextMesh gameOverMessageHeader;
        [SerializeField] tk2dTextMesh gameOverMessageShadow;

        [SerializeField] tk2dTextMesh missionReward;
        [SerializeField] tk2dTextMesh missionRewardAmt;

        [SerializeField] tk2dTextMesh earnings;
        [SerializeField] tk2dTextMesh earningsAmt;

        bool _FBListeningPost = false;

        bool uploadPhotoFail;
        bool uploadPhotoComplete;
        string photoURL;

        List<string> _logs = new List<string>();
        bool postingToFB = false;

        // Use this for initialization
        void Start ()
		{
            if(!SocialGlobalVar.blockFB){
                facebookButton.GetComponent<tk2dUIItem>().OnUp += FacebookShare;
            }else{
                facebookButton.SetActive(false);
            }
		}
			
		public void ShowScore(int initial, int change, int final, bool abandoned, bool attacked, bool timeout)
		{
            gameObject.SetActive (true);
            StartCoroutine(BeginLeaderboard(initial, change, final, abandoned, attacked, timeout));
		}

		private IEnumerator BeginLeaderboard (int initial, int change, int final, bool abandoned, bool attacked, bool timeout)
		{
            bool fail = false;

            if (abandoned)
            {
                gameOverMessage.text = "GOOD WORK";
                gameOverMessageHeader.text = "GAME OVER";

                missionReward.text = "";
                missionRewardAmt.text = "";

                earningsAmt.transform.position += new Vector3(0f, 50f, 0f);
                earnings.transform.position += new Vector3(0f, 50f, 0f);
            }
            else
            {
                if (change > 0)
                {
                    gameOverMessage.text = "CONGRATULATIONS";
                    gameOverMessageHeader.text = "MISSION " + GlobalVar.currentMissionNum + " ACCOMPLISHED";

                    missionRewardAmt.text = "+$" + change;
                }
                else
                {
                    if (attacked == true)
                    {
                        gameOverMessage.text = "YOU GOT ATTACKED";
                    }
                    else if (timeout == true)
                    {
                        gameOverMessage.text = "TIME IS OUT";
                    }
                    else
                    {
                        gameOverMessage.text = "YOU RAN OUT OF AMMO";
                    }

                    gameOverMessageHeader.text = "MISSION FAILED";

                    missionReward.text = "FAIL PENALTY";
                    missionRewardAmt.text = "-$" + Mathf.Abs(change);
                    missionRewardAmt.color = new Color(200f / 255f, 0f / 255f, 0f / 255f, 1f);

                    fail = true;
                }
            }

            gameOverMessageShadow.text = gameOverMessageHeader.text;

            earningsAmt.text = "$" + initial;

            yield return new WaitForSeconds(2f);

            if (!abandoned && change != 0)
            {
                int amtSplit = change / 20;

                for (int i = 0; i < 20; i++)
                {
                    initial += amtSplit;
                    change -= amtSplit;

                    earningsAmt.text = "$" + initial;

                    if (!fail)
                    {
                        SoundManager.Instance.PlaySound("coin", 0.4f);
                        missionRewardAmt.text = "+$" + change;
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound("coinDown", 0.4f);
                        missionRewardAmt.text = "-$" + Mathf.Abs(change);
                    }

                    yield return new WaitForFixedUpdate();
                }

                earningsAmt.text = "$" + final;

                if (!fail)
                {
                    missionRewardAmt.text = "+$0";
                }
                else
                {
                    missionRewardAmt.text = "-$0";
                }
            }
		}
			
        public void FacebookShare(){
            StartCoroutine(C_ShareScreenToFB());
        }

        public IEnumerator C_ShareScreenToFB(){
            SocialGlobalVar.blockNextAd = true;

            MNP.ShowPreloader("Please Wait", "Uploading Your Score...");

            Debug.Log("Uploading To FB... be patient.");

            int width = Screen.width;
            int height = Screen.height;

            yield return new WaitForEndOfFrame();

            Texture2D screenshot = new Texture2D(width,height, TextureFormat.RGB24, true);
            screenshot.ReadPixels(new Rect(0,0,width,height),0,0);
            screenshot.Apply();

            uploadPhotoComplete = false;
            uploadPhotoFail = false;
            photoURL = "error";

            UploadPhoto(screenshot);
            Destroy(screenshot);

            while(!uploadPhotoFail && !uploadPhotoComplete){
                yield return null;
            }

            yield return new WaitForSeconds(1f);

            Debug.Log("URL: " + photoURL);

            MNP.HidePreloader();

            if(_FBListeningPost == false){
                SPFacebook.instance.OnPostingCompleteAction += OnFBPost;
                _FBListeningPost = true;
            }

            postingToFB = true;
            SPFacebook.instance.PostWithAuthCheck("", SocialGlobalVar.GooglePlayURL, SocialGlobalVar.FBPostTitle, SocialGlobalVar.FBPostCaption, "I got " + SocialGlobalVar.currScore + "! Can you beat my score? ...... " + SocialGlobalVar.FBPostDescription, uploadPhotoFail ? "" : photoURL, "", "", "");
            _logs.Add("FB POSTING...");
        }

        void UploadPhoto(Texture2D _photoTexture){
            TextureScale.Bilinear(_photoTexture, Screen.width, Screen.height);

            // Convert byte array
            byte[] imageByteArray = _photoTexture.EncodeToPNG();

            // Pack this array as parse file type "Score.png"
            ParseFile image = new ParseFile("Score.png", imageByteArray);

            bool breakTask = false;

            // First save file
            image.SaveAsync().ContinueWith(task =>
                {
                    if (task.IsCanceled || task.IsFaulted)
                    {
                        uploadPhotoFail = true;
                        uploadPhotoComplete = true;
                    }
                    else
                    {
                        // Then save ParseObject
                        var parseObject = new ParseObject("Photo");
                        parseObject["photo"] = image;
                        return parseObject.SaveAsync();
                    }

                    breakTask = true;
                    return task;
                }).Unwrap()
                .ContinueWith(task =>
                    {
                        if (breakTask)
                        {
                            return;
                        }

                        if (task.IsCanceled || task.IsFaulted)
                        {
                            uploadPhotoFail = true;
                            uploadPhotoComplete = true;
                        }
                        else
                        {
                            uploadPhotoComplete = true;
                            photoURL = image.Url.AbsoluteUri;
                        }
                    });
        }

        void OnFBPost(FBResult result){
            if(postingToFB == true){
                if (result.Error == null)
                {
                    new MobileNativeMessage("Facebook Share", "Completed!");
                }
                else
                {
                    new MobileNativeMessage("Facebook Share", "Failed to share your score on Facebook.");
                }

                SocialGlobalVar.blockNextAd = false;

            }

            postingToFB = false;
        }

		void Update(){

            if(SocialGlobalVar.isLoggedIn && !SocialGlobalVar.isOffline){

                if(!SocialGlobalVar.blockFB){
    				facebookButton.SetActive(global::FB.IsInitialized);
                }
			}else{
				facebookButton.SetActive(false);
			}
		}
    }
}
