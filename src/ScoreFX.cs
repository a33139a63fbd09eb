/*
 * Pops up a "+score" label sized by the score, waits a second, then drains the amount into Score's
 * shown totals over several fixed steps and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ScoreFX : MonoBehaviour 
{
	[SerializeField] tk2dTextMesh text;
	int score;
	
	public void Initialise(int score)
	{
		transform.position -= new Vector3(15f, 0f, 0f);
		this.score = score;
		text.text = "+" + score;
		transform.localScale = new Vector3(0.45f + (score/300f), 0.45f + (score/300f), 1f);
		StartCoroutine(Appear());
	}
	
	IEnumerator Appear()
	{
		Vector3 orgScale = transform.localScale;
	
		float t = 0f;
		while (t < 0.1f)
		{
			float f = t / 0.1f;
			transform.localScale = Vector3.Lerp(
				new Vector3(orgScale.x - 0.45f, orgScale.y - 0.45f, orgScale.z),			
				new Vector3(orgScale.x, orgScale.y, orgScale.z), 
				f);
			yield return null;
			t += Time.deltaTime;
		}
		
		yield return new WaitForSeconds(1f);
		// Example: 250 gives 13 steps of 19, leaving 3 for the final transfer, so the full 250
		// reaches the display.
		int framesToCount = 10 + (score/80);
		int increment = score / framesToCount;
		int remainder = score % framesToCount;
		for (int i = 0; i < framesToCount; i++) 
		{
			score -= increment;
			Score.Instance.GiveDisplayScore(increment);
			text.text = "+" + score;
			yield return new WaitForFixedUpdate();
		}
		score -= remainder;
		Score.Instance.GiveDisplayScore(remainder);
		text.text = "+" + score;
		Destroy(gameObject);
	}
}
