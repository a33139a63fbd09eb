/*
 * Slides this object to one of the preset positions over 0.4 s, shrinking each screen by its
 * distance from x = -575 while it moves.
 */
using UnityEngine;
using System.Collections;

public class NavBox : MonoBehaviour 
{
	[SerializeField] Transform[] posTransform;
	[SerializeField] Transform[] screens;
	Vector3[] pos;
	Vector3 destPos;
	
	void Start()
	{
		pos = new Vector3[posTransform.Length];
		for (int i = 0; i < posTransform.Length; i++) {
			// Each target sits one unit further along z than its marker.
			pos[i] = posTransform[i].position + new Vector3(0f, 0f, 1f);
		}
	}
	
	public void Transit(int destIdx)
	{
		StopCoroutine("C_Transit");
		destPos = pos[destIdx];
		StartCoroutine("C_Transit");
	}
	
	IEnumerator C_Transit()
	{
		Vector3 orgPos = transform.position;
		
		float t = 0f;
		while (t < 0.4f) 
		{
			float f = t / 0.4f;
			foreach (Transform screen in screens) {
				// Scale falls linearly with distance: a screen at x = -575 gets 1, and one at x =
				// 1925 gets 0.5.
				float scale = Mathf.Abs((5000f - Mathf.Abs(screen.position.x + 575f)) / 5000f);
				screen.localScale = new Vector3(scale, scale, 1f);
			}
			
			transform.position = Vector3.Lerp(
				orgPos,						
				destPos,
				Mathf.SmoothStep(0f, 1f, f));
			yield return null;
			t += Time.deltaTime;
		}
		
		transform.position = destPos;

		foreach (Transform screen in screens) {
			screen.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
