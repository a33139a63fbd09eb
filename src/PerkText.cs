/*
 * Runs a slot-machine style reveal on a text mesh: Spin ticks SpinOnce quickly, then slows down,
 * then pulses the text and plays a finishing sound. The caller runs Spin as a coroutine and passes
 * order, so texts with a higher order spin longer.
 */
using UnityEngine;
using System.Collections;

public class PerkText : MonoBehaviour 
{
	public delegate void PerkSelected();
	public event PerkSelected onPerkSelected;
	tk2dTextMesh text;
	int order;
	int perkCount;
	
	void Start()
	{
		text = GetComponent<tk2dTextMesh>();
	}
	
	public IEnumerator Spin(int order)
	{
		this.order = order;
		
		// There are 5 + 5 * order fast ticks, so order 2 gives 15 ticks of 0.03 s; only order 0
		// plays the tick sound, on every other tick.
		for (int i = 0; i < 5 + 5 * order; i++) 
		{
			if (i % 2 == 0 && order == 0) {
				SoundManager.Instance.PlaySound("jackpot", 1f);
			}
			SpinOnce();
			yield return new WaitForSeconds(0.03f);
		}
		float time = 0.03f;
		for (int i = 0; i < 3; i++) 
		{
			if (order == 0) {
				SoundManager.Instance.PlaySound("jackpot", 1f);
			}
			SpinOnce();
			// The slow-down waits grow to 0.08, 0.13 and 0.18 s.
			time += 0.05f;
			yield return new WaitForSeconds(time);
		}
		yield return new WaitForSeconds(time - 0.05f);
		StartCoroutine(Pulse());
		SoundManager.Instance.PlaySound("jackpotDone", 1f);

	}

	void SpinOnce()
	{
	}
	
	IEnumerator Pulse()
	{
		float enlarge = 1.1f;
		
		float t = 0f;
		while (t < 0.1f) {
			float f = t / 0.1f;
			transform.localScale = Vector3.Lerp(
				new Vector3(1f, 1f, 1f),						
				new Vector3(enlarge, enlarge, 1f), 
				Mathf.SmoothStep(0f, 1f, f));
			yield return null;
			t += Time.deltaTime;
		}
		t = 0f;
		while (t < 0.1f) {
			float f = t / 0.1f;
			transform.localScale = Vector3.Lerp(
				new Vector3(enlarge, enlarge, 1f),						
				new Vector3(1f, 1f, 1f), 
				Mathf.SmoothStep(0f, 1f, f));
			yield return null;
			t += Time.deltaTime;
		}
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
}
