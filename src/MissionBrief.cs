/*
 * Fills in and shows a mission briefing panel, then reports the player's choice. Accept raises
 * onMissionAccepted, and reject asks GameController to abandon the mission. Awake hides the panel
 * until Initialise is called.
 */
using UnityEngine;

public class MissionBrief : MonoBehaviour 
{
	public delegate void MissionAccepted();
	public event MissionAccepted onMissionAccepted;
	[SerializeField] tk2dTextMesh missionLabel;
	[SerializeField] tk2dTextMesh enemyLabel;
	[SerializeField] tk2dTextMesh ammoLabel;
	[SerializeField] tk2dTextMesh timeLabel;
	[SerializeField] tk2dTextMesh earningsLabel;
	[SerializeField] tk2dTextMesh rewardLabel;
	[SerializeField] tk2dTextMesh penaltyLabel;
	[SerializeField] tk2dUIItem acceptButton;
	[SerializeField] tk2dUIItem rejectButton;
	
	public void Initialise(int missionNum, int enemyNum, int ammoNum, int seconds, int reward, int penalty, int walletAmt, int totalAmmo)
	{
		gameObject.SetActive(true);
		missionLabel.text = "MISSION " + missionNum;
		enemyLabel.text = "Kill " + enemyNum + " Zombies";
		ammoLabel.text = ammoNum + " More Ammo (" + totalAmmo + ")";
		// Minutes and seconds are not padded, so 125 seconds reads "2:5s".
		timeLabel.text = (seconds / 60) + ":" + (seconds % 60) + "s";
		earningsLabel.text = "total earnings : $" + walletAmt;
		rewardLabel.text = "+$" + reward;
		penaltyLabel.text = "-$" + penalty;
	}
	
	void Awake()
	{
		gameObject.SetActive(false);
		rejectButton.OnUp += GoToShop;
		// The lambda reads the event when the button fires, so handlers added after Awake are
		// still called.
		acceptButton.OnUp += () => {onMissionAccepted();};
	}
	
	void GoToShop()
	{
		GameController.Instance.AbandonMission();
	}
}
