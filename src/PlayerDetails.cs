/*
 * Keeps the player's lasting progress in PlayerPrefs: the high score, item counts, gun upgrades
 * and unlocks, the equipped gun, and the saved state of the current mission. The singleton creates
 * its own GameObject on first access and survives scene loads. The data lives in PlayerPrefs, so
 * each method reads or writes the stored value on every call.
 */
using UnityEngine;

public class PlayerDetails : MonoBehaviour 
{	
	static PlayerDetails instance;

	public static PlayerDetails Instance {
		get {
			// The first access sets the flag and builds the component; Awake runs during
			// AddComponent and sets instance, so later accesses return that same object.
			if (!GlobalVar.isPlayerDetailsInstantiated) {
				GlobalVar.isPlayerDetailsInstantiated = true; 
				return new GameObject("GLOBAL_PlayerDetails").AddComponent<PlayerDetails>();
			}
			else {
				return instance;
			}
		}
	}
	
	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public bool SetScore(int score)
	{
		// Only a strictly higher score is stored; the return value tells the caller whether a new
		// record was set.
		if (score > GetHighScore()) {
			PlayerPrefs.SetInt("highscore", score);
			return true;
		}
		return false;
	}
	
	public int GetHighScore()
	{
		return PlayerPrefs.GetInt("highscore", 0);
	}

	
	public void AddItem_Health(int amt)
	{
		int curItemCount = GetItem_Health();
		PlayerPrefs.SetInt("itemHealth", curItemCount + amt);
	}
	
	public bool UseItem_Health()
	{
		int curItemCount = GetItem_Health();
		// Use stops at zero, while a negative amount passed to AddItem is applied as given.
		if (curItemCount > 0) {
			AddItem_Health(-1);
			return true;
		}
		return false;
	}
	
	public int GetItem_Health()
	{
		return PlayerPrefs.GetInt("itemHealth", 0);
	}
	
	public void AddItem_Berserk(int amt)
	{
		int curItemCount = GetItem_Berserk();
		PlayerPrefs.SetInt("itemDmgUp", curItemCount + amt);
	}
	
	public bool UseItem_Berserk()
	{
		int curItemCount = GetItem_Berserk();
		if (curItemCount > 0) {
			AddItem_Berserk(-1);
			return true;
		}
		return false;
	}
	
	public int GetItem_Berserk()
	{
		return PlayerPrefs.GetInt("itemDmgUp", 0);
	}

	public int GetNumUpgrades(int gunIdx, GUN_STATS_TYPE type)
	{
		// The key is the stats type's name followed by the gun index, so each gun and stat pair
		// keeps its own counter, defaulting to 0.
		return PlayerPrefs.GetInt("gun" + type + gunIdx, 0);
	}
	
	public void SetNumUpgrades(int gunIdx, int numUpgrades, GUN_STATS_TYPE type)
	{
		PlayerPrefs.SetInt("gun" + type + gunIdx, numUpgrades);
	}
	
	public int GetEquippedItem()
	{
		return PlayerPrefs.GetInt("gunEquippedID", 0);
	}
	
	public void SetEquippedItem(int gunID)
	{
		PlayerPrefs.SetInt("gunEquippedID", gunID);
	}
	
	public bool IsGunUnlocked(int gunID)
	{
		// Gun 0 counts as unlocked without any stored key.
		if (gunID == 0) {
			return true;
		}
		else {
			return PlayerPrefs.GetInt("unlockGun" + gunID, 0) == 1;
		}
	}
	
	public void UnlockGun(int gunID)
	{
		PlayerPrefs.SetInt("unlockGun" + gunID, 1);
	}
	
	public bool GetMissionInitialised()
	{
		return PlayerPrefs.GetInt("misInit", 0) == 1;
	}
	
	public void SetMissionInitialised(bool init)
	{
		PlayerPrefs.SetInt("misInit", init? 1 : 0);
	}
	
	public int GetMissionNum()
	{
		// Mission numbering starts at 1 when nothing has been saved.
		return PlayerPrefs.GetInt("misNum", 1);
	}
	
	public void SetMissionNum(int missionID)
	{
		PlayerPrefs.SetInt("misNum", missionID);
	}
	
	public int GetSavedAmmoNum()
	{
		return PlayerPrefs.GetInt("ammoNum", 0);
	}
	
	public void SetSavedAmmoNum(int ammoNum)
	{
		PlayerPrefs.SetInt("ammoNum", ammoNum);
	}
	
	public int GetRewardAmt()
	{
		return PlayerPrefs.GetInt("reward", 0);
	}
	
	public void SetRewardAmt(int reward)
	{
		PlayerPrefs.SetInt("reward", reward);
	}
	
	public int GetPenaltyAmt()
	{
		return PlayerPrefs.GetInt("penalty", 0);
	}
	
	public void SetPenaltyAmt(int penalty)
	{
		PlayerPrefs.SetInt("penalty", penalty);
	}
	
	public int GetWalletAmt()
	{
		return PlayerPrefs.GetInt("wallet", 0);
	}
	
	public void SetWalletAmt(int wallet)
	{
		PlayerPrefs.SetInt("wallet", wallet);
	}
}
