/*
 * Shows a floating damage number. Initialise sets its text, color and size from the hit, and
 * Appear then raises and fades it for half a second before destroying the object.
 */
using System.Collections;
using UnityEngine;

public class DamageFX : MonoBehaviour
{
	[SerializeField]
	private tk2dTextMesh text;

	public void Initialise(float value, bool headshot)
	{
		text = GetComponent<tk2dTextMesh>();
		
		if(headshot)
		{
			text.color = Color.red;
		}
		
		transform.position += new Vector3(0, 50, 0);
		// Size grows with damage: a value of 40 gives 0.8 + 0.2 = 1.0, and 0 gives 0.8.
		transform.localScale = new Vector3(0.8f + value/200, 0.8f + value/200, 1);
		// The cast truncates, so 37.9 shows as 37.
		text.text = ((int)value).ToString();
		
		StartCoroutine(Appear());
	}
	
	private IEnumerator Appear()
	{
		Vector3 orgPos = transform.position;
		
		float t = 0;
		while(t < 0.5f)
		{
			float k = t / 0.5f;
			
			// Only alpha changes, and it is read back from the current color each frame, so a red
			// headshot tint keeps its hue.
			text.color = Color.Lerp(new Color(text.color.r, text.color.g, text.color.b, 3), new Color(text.color.r, text.color.g, text.color.b, 0), k);
			// Rises 200 units linearly over 0.5 s from the raised start point.
			transform.position = Vector3.Lerp(new Vector3(orgPos.x, orgPos.y, orgPos.z), new Vector3(orgPos.x, orgPos.y + 200, orgPos.z), k);
			
			yield return null;
			
			t += Time.deltaTime;
		}
		
		transform.position = new Vector3(orgPos.x, orgPos.y + 200, orgPos.z);
		
		Destroy(gameObject);
	}
}
