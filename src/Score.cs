/*
 * Tracks a round's score and money in two layers. GiveScore updates the real totals at once, while
 * GiveDisplayScore raises the shown figures as score effects count up. Initialise resets both
 * layers and sets the starting money.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
	static Score instance;
	public static Score Instance 
	{
		get { return instance; }
	}
	
	[SerializeField] tk2dTextMesh scoreText;
	[SerializeField] tk2dTextMesh moneyText;
	int score;
	int actualScore;
	int money;
	int deltaMoney;
	
	void Awake()
	{
		instance = this;
	}

	public void Initialise(int moneyBeginning)
	{
		money = moneyBeginning;
		deltaMoney = 0;
		score = 0;
		actualScore = 0;
		UpdateText();
	}
	
	public void GiveScore(int addScore)
	{
		actualScore += addScore;
		// Each score point also adds one to the money earned this round.
		deltaMoney += addScore;
	}
	
	public void GiveDisplayScore(int addScore)
	{
		score += addScore;
		money += addScore;
		UpdateText();
	}
	
	public int GetScore()
	{
		return actualScore;
	}
	
	public int GetMoney()
	{
		return money;
	}
	
	public int GetDeltaMoney()
	{
		return deltaMoney;
	}
	
	void UpdateText()
	{
		scoreText.text = score.ToString();
		moneyText.text = "$" + money;
	}
	
	
}
