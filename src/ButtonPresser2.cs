/*
 * Gives a tk2d button press feedback through its tk2dUIItem. On down it tints its own and every
 * child sprite and text mesh to fixed colors and enlarges the object. On up it plays an optional
 * sound and animates the scale and colors back to the values recorded in Awake. The pressing flag
 * pairs each Press with one Release. Coroutines are started and stopped by name, so each handler
 * stops the running animations first.
 */
using System.Collections;
using UnityEngine;

public class ButtonPresser2 : MonoBehaviour
{
	public delegate void Down();
	public delegate void Up();
	
    public event Down onDown;
    public event Up onUp;
	
	/// <summary>
	/// Also holds mySprite, because GetComponentsInChildren searches this GameObject too, so that
	/// sprite is colored twice with the same value.
	/// </summary>
	private tk2dSprite[] sprites;
	private Color[] spritesColor;
	private tk2dSprite mySprite;
	private Color mySpriteColor;
	
	private tk2dTextMesh[] texts;
	private Color[] textsColor;
	[SerializeField]
	private bool ignoreText;
	
	private tk2dUIItem uiItem;
	
	private float orgScale;
	private bool pressing;
	
	[SerializeField]
	private Color spriteDownColor = Color.white;
	[SerializeField]
	private Color textDownColor = Color.white;
	[SerializeField]
	private float deltaScale = 0.1f;
	
	[SerializeField]
	private string sound;
	
	void Awake()
	{
		texts = GetComponentsInChildren<tk2dTextMesh>();
		sprites = GetComponentsInChildren<tk2dSprite>();
		mySprite = GetComponent<tk2dSprite>();
		
		if(mySprite != null)
		{
			mySpriteColor = mySprite.color;
		}
		
		spritesColor = new Color[sprites.Length];
		for(int i = 0; i < sprites.Length; i++)
		{
			spritesColor[i] = sprites[i].color;
		}
		
		if(!ignoreText)
		{
			// textsColor stays null when ignoreText is set, and every text loop checks the same
			// flag, so ignoreText must not be cleared after Awake.
			textsColor = new Color[texts.Length];
			for(int i = 0; i < texts.Length; i++)
			{
				textsColor[i] = texts[i].color;
			}
		}
		
		uiItem = GetComponent<tk2dUIItem>();
		// A tk2dUIItem must be on this object or a child, or the subscriptions below throw.
		if(uiItem == null)
		{
			uiItem = GetComponentInChildren<tk2dUIItem>();
		}
		
		uiItem.OnDown += Press;
		uiItem.OnUp += Release;
		
		// Only x is kept; every later scale writes this value to x and y and sets z to 1.
		orgScale = transform.localScale.x;
	}
	
	private void Press()
	{
		if(!pressing)
		{
			if(onDown != null)
			{
				onDown();
			}
			
			// Stops a fade left over from the last release, which would otherwise overwrite the
			// down colors set below.
			StopCoroutine("ReleaseScale");
			StopCoroutine("FadeToUpColor");
		
			if(mySprite != null)
			{
				mySprite.color = spriteDownColor;
			}
			
			foreach(tk2dSprite sprite in sprites)
			{
				sprite.color = spriteDownColor;
			}
			
			if(!ignoreText)
			{
				foreach(tk2dTextMesh text in texts)
				{
					text.color = textDownColor;
				}
			}
			
			// With orgScale 1 and deltaScale 0.1 the button jumps straight to 1.1; only the way
			// back is animated.
			transform.localScale = new Vector3(orgScale + deltaScale, orgScale + deltaScale, 1);
			
			pressing = true;
		}
	}
	
	private void Release()
	{
		if(pressing)
		{
			if(sound != string.Empty)
			{
				SoundManager.Instance.PlaySound(sound, 1);
			}
			
			if(onUp != null)
			{
				onUp();
			}
			
			StopCoroutine("ReleaseScale");
			StopCoroutine("FadeToUpColor");
			// Checked after onUp so that a handler which deactivates the button is seen, because
			// StartCoroutine cannot run on an inactive object.
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine("ReleaseScale");
				StartCoroutine("FadeToUpColor");
			}
			
			pressing = false;
		}
	}
	
	private IEnumerator ReleaseScale()
	{
		float t = 0;
		// Eases back over 0.05 s. t grows only after the yield, so the first frame uses k = 0, and
		// the line after the loop snaps to the exact size.
		while(t < 0.05f)
		{
			float k = t / 0.05f;
			
			transform.localScale = Vector3.Lerp(new Vector3(orgScale + deltaScale, orgScale + deltaScale, 1), new Vector3(orgScale, orgScale, 1), Mathf.SmoothStep(0, 1, k));
			
			yield return null;
			
			t += Time.deltaTime;
		}
		
		transform.localScale = new Vector3(orgScale, orgScale, 1);
	}
	
	public void FadeToUp()
	{
		// Restarts only the color fade. Stopping ReleaseScale leaves the scale where it was, and
		// pressing is untouched.
		StopCoroutine("ReleaseScale");
		StopCoroutine("FadeToUpColor");
			
		StartCoroutine("FadeToUpColor");
	}
	
	private IEnumerator FadeToUpColor()
	{
		float t = 0;
		while(t < 0.2f)
		{
			float k = t / 0.2f;
			
			if(mySprite != null)
			{
				mySprite.color = Color.Lerp(spriteDownColor, mySpriteColor, Mathf.SmoothStep(0, 1, k));
			}
			for(int i = 0; i < sprites.Length; ++i)
			{
				sprites[i].color = Color.Lerp(spriteDownColor, spritesColor[i], Mathf.SmoothStep(0, 1, k));
			}
			if(!ignoreText)
			{
				for(int i = 0; i < texts.Length; ++i)
				{
					texts[i].color = Color.Lerp(textDownColor, textsColor[i], Mathf.SmoothStep(0, 1, k));
				}
			}
			
			yield return null;
			
			t += Time.deltaTime;
		}
		if(mySprite != null )
		{
			mySprite.color = mySpriteColor;
		}
		for(int i = 0; i < sprites.Length; ++i)
		{
			sprites[i].color = spritesColor[i];
		}
		if(!ignoreText)
		{
			for(int i = 0; i < texts.Length; ++i)
			{
				texts[i].color = textsColor[i];
			}
		}
	}
}
