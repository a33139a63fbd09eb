/*
 * Gives a tk2d UI button press feedback. On down it swaps to the down sprite, lowers an
 * accompanying text, shrinks to holdScale and dims. On up it restores the sprite and text and
 * bounces the scale back to 1. The bounce uses a speed that decays each fixed step, and inEffect
 * keeps a second bounce from starting while one runs.
 */
using UnityEngine;
using System.Collections;

public class ReleaseEffect : MonoBehaviour 
{
	[SerializeField] Transform accompanyingText;
	
	[SerializeField] tk2dUIItem uiItem;
	[SerializeField] float holdScale;
	[SerializeField] float bounceSpeed;
	[SerializeField] float decaySpeed;
	bool inEffect;
	[SerializeField] string downSpriteName;
	[SerializeField] bool dontBounce;
	string upSpriteName;
	
	void Start () 
	{
		if (uiItem != null) {
			uiItem.OnDown += ActivateEffectDown;
			uiItem.OnUp += ActivateEffectUp;
		}
	}

	void OnEnable()
	{
		transform.localScale = new Vector3(1f, 1f, 1f);
		// A bounce cut off by disabling ends here.
		inEffect = false;
		// The sprite shown at enable time is remembered so release can restore it.
		upSpriteName = GetComponent<tk2dSprite>().CurrentSprite.name;
	}
	
	public void ActivateEffectUp()
	{
		if (downSpriteName != string.Empty) {
			GetComponent<tk2dSprite>().SetSprite(upSpriteName);
		}
		if (accompanyingText) {
			// This 10-unit shift mirrors the one made on down, so the text only returns to place
			// when each up follows a down.
			accompanyingText.position += new Vector3(0f, 10f, 0f);
		}
		if (!inEffect && gameObject.activeSelf && !dontBounce) {
			StartCoroutine(EffectUp());
		}
	}
	
	public void ActivateEffectDown()
	{
		if (downSpriteName != string.Empty) {
			GetComponent<tk2dSprite>().SetSprite(downSpriteName);
		}
		if (accompanyingText) {
			accompanyingText.position -= new Vector3(0f, 10f, 0f);
		}
		if (!inEffect && gameObject.activeSelf && !dontBounce) {
			StartCoroutine(EffectDown());
		}
	}
	
	IEnumerator EffectDown()
	{
		transform.localScale = new Vector3(holdScale, holdScale, holdScale);
		Color orgColor = GetComponent<tk2dSprite>().color;
		GetComponent<tk2dSprite>().color = new Color(orgColor.r, orgColor.g, orgColor.b, 0.6f);
		
		inEffect = false;
		yield break;
	}
	
	IEnumerator EffectUp()
	{
		inEffect = true;
		Color orgColor = GetComponent<tk2dSprite>().color;
		GetComponent<tk2dSprite>().color = new Color(orgColor.r, orgColor.g, orgColor.b, 1f);
		
		transform.localScale = new Vector3(holdScale, holdScale, holdScale);
		float speed = bounceSpeed;
		
		while (true) 
		{
			// Example: with bounceSpeed 5 and decaySpeed 1, scale grows by 0.04, 0.03, 0.02, 0.01
			// and 0, then shrinks once speed turns negative; the loop ends when y drops below 1.
			speed -= decaySpeed;
			float actualSpeed = Mathf.Min(bounceSpeed, speed);
			
			transform.localScale += new Vector3(speed * 0.01f, speed * 0.01f, 0f);
			if (actualSpeed < 0f) {
				if (transform.localScale.y < 1f) {
					break;
				}
			}
			
			yield return new WaitForFixedUpdate();
		}
		
		transform.localScale = new Vector3(1f, 1f, 1f);
		
		inEffect = false;
	}
	
	public void ShowOriginal()
	{
		Color orgColor = GetComponent<tk2dSprite>().color;
		GetComponent<tk2dSprite>().color = new Color(orgColor.r, orgColor.g, orgColor.b, 1f);
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
