/*
 * Adds vertical dragging to the press feedback. Press starts the Dragging coroutine, but it moves
 * nothing until some caller passes a touch through SetDraggingFingerID. From then on each frame
 * moves the object by that finger's screen-space y change, clamps it between bottom and top, and
 * raises onValueChanged with the position as a fraction. Release stops dragging and clears the
 * finger, so the next press needs a new SetDraggingFingerID call.
 */
using System.Collections;
using UnityEngine;

public class ButtonPresserSlider : MonoBehaviour
{
	public delegate void Down();
	public delegate void Up();
	
	public delegate void ValueChanged(float percentage);
	
    public event Down onDown;
    public event Up onUp;
	public event ValueChanged onValueChanged;
	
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
	
	/// <summary>
	/// Read only while fingerIDSet is true; Release clears that flag, and while it is set, later
	/// SetDraggingFingerID calls are ignored.
	/// </summary>
	private int fingerID;
	private bool fingerIDSet;
	private Vector2 prevTouchPos;
	private Vector2 touchPos;
	
	[SerializeField]
	private tk2dCamera uiCamera;
	
	[SerializeField]
	private float top = 243;
	[SerializeField]
	private float bottom;
	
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
			textsColor = new Color[texts.Length];
			for(int i = 0; i < texts.Length; i++)
			{
				textsColor[i] = texts[i].color;
			}
		}
		
		uiItem = GetComponent<tk2dUIItem>();
		if(uiItem == null)
		{
			uiItem = GetComponentInChildren<tk2dUIItem>();
		}
		
		uiItem.OnDown += Press;
		uiItem.OnUp += Release;
		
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
			
			StopCoroutine("ReleaseScale");
			StopCoroutine("FadeToUpColor");
			
			// Started by name so that Release can stop it by name; the pressing guard keeps a
			// second copy from starting.
			StartCoroutine("Dragging");
		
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
			
			StopCoroutine("Dragging");
			if(gameObject.activeInHierarchy)
			{
				StartCoroutine("ReleaseScale");
				StartCoroutine("FadeToUpColor");
			}
			
			pressing = false;
		}
		
		// Cleared even when no press was active, so a finger set without a press cannot carry
		// over.
		fingerIDSet = false;
	}
	
	public void SetDraggingFingerID(int fingerID = 0)
	{
		if(!this.fingerIDSet)
		{
			this.fingerID = fingerID;
			fingerIDSet = true;
			// prevTouchPos is set equal to touchPos, so the first dragging frame moves by 0.
			touchPos = GetTouchPos();
			prevTouchPos = touchPos;
		}
	}
	
	private Vector2 GetTouchPos()
	{
		// Returns Vector2.zero when no current touch has the stored finger id.
		for(int i = 0; i < Input.touchCount; ++i)
		{
			Touch t = Input.touches[i];
			
			if(t.fingerId == fingerID)
			{
				return t.position;
			}
		}
		
		return Vector2.zero;
	}
	
	private IEnumerator Dragging()
	{
		while(true)
		{
			if(fingerIDSet)
			{
				touchPos = GetTouchPos();
				
				// Screen pixels are added directly to local units: a finger moving up 10 pixels
				// raises localPosition.y by 10.
				float yDiff = touchPos.y - prevTouchPos.y;
				transform.localPosition += new Vector3(0, yDiff, 0);
				
				if(transform.localPosition.y > top)
				{
					transform.localPosition = new Vector3(transform.localPosition.x, top, transform.localPosition.z);
				}
				else if(transform.localPosition.y < bottom)
				{
					transform.localPosition = new Vector3(transform.localPosition.x, bottom, transform.localPosition.z);
				}
				
				if(onValueChanged != null)
				{
					// With bottom 0, top 243 and y 121.5, this reports 0.5. Because of the clamp
					// above, the value stays in 0..1.
					onValueChanged((transform.localPosition.y - bottom) / (top - bottom));
				}
				
				prevTouchPos = touchPos;
			}
			
			// Loops until StopCoroutine("Dragging") in Release ends it.
			yield return null;
		}
	}
	
	private IEnumerator ReleaseScale()
	{
		float t = 0;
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
