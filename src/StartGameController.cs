/*
 * Waits two and a half seconds after the scene starts, then has the shared Fader transition to
 * "shop".
 */
using UnityEngine;
using System.Collections;

public class StartGameController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(FadeAfterSomeTime());
	}
	
	private IEnumerator FadeAfterSomeTime()
	{
		yield return new WaitForSeconds(2.5f);
		Fader.Instance.TransitTo("shop");
	}
}
