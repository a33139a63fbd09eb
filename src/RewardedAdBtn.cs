/*
 * Shows the ad reward amount, choosing between two reward values by GlobalVar.aimControls.
 */
using UnityEngine;

public class RewardedAdBtn : MonoBehaviour 
{
	[SerializeField] tk2dTextMesh earnText;
	
	void Start()
	{
		earnText.text = "(Earn $" + (GlobalVar.aimControls? SocialGlobalVar.moneyRewardPerRewardVida : SocialGlobalVar.moneyRewardPerRewardVidn) + ")";
	}
}
