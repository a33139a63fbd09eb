/*
 * Shows an unlock button with the selected gun's token price, or hides it and shows the start
 * button when no unlock is needed. UpdateStatus decides visibility and picks the idle colors from
 * whether the player can afford the gun. Start must run first so that the editor-set colors are
 * saved as the affordable set. Down and up events from a tk2dUIItem drive Press and Release, which
 * raise onDown and onUp, switch to pressed colors and ease the scale back over a short coroutine.
 */
using UnityEngine;
using System.Collections;

public class UnlockGunButton : MonoBehaviour {
	
	public delegate void Down();
	public event Down onDown;
	public delegate void Up();
	public event Up onUp;
	
	[SerializeField]
	private tk2dSprite back;
	
	private Color backColorDown = Color.white;
	/// <summary>
	/// These are the idle colors in use; UpdateStatus copies them from either the _Enough or the
	/// _NotEnough set.
	/// </summary>
	private Color backColorUp;
	private Color backColorUp_Enough;
	private Color backColorUp_NotEnough = new Color(0.39215687f, 0, 0);

	[SerializeField]
	private tk2dTextMesh text;

	private Color textColorDown = Color.black;
	private Color textColorUp;
	private Color textColorUp_Enough;
	private Color textColorUp_NotEnough = Color.white;

	[SerializeField]
	private tk2dTextMesh price;

	private Color priceColorDown = Color.black;
	private Color priceColorUp;
	private Color priceColorUp_Enough;
	private Color priceColorUp_NotEnough = Color.white;
	
	[SerializeField]
	private GameObject startButton;
	
	public bool enoughFund = false;
	
	private float orgScale;
	
	private tk2dUIItem uiItem;
	
	private bool pressing = false;
	
	void Start () {	
		// These are saved before UpdateStatus runs, because FadeToUp later writes the chosen idle
		// colors over the sprite colors.
		this.backColorUp_Enough = this.back.color;
		this.textColorUp_Enough = this.text.color;
		this.priceColorUp_Enough = this.price.color;
		
		this.uiItem = this.GetComponent<tk2dUIItem>();
		// A tk2dUIItem must exist on this object or on a child, because its events are subscribed
		// below.
		if(this.uiItem == null)
		{
			this.uiItem = this.GetComponentInChildren<tk2dUIItem>();
		}
		
		this.uiItem.OnDown += this.Press;
		this.uiItem.OnUp += this.Release;
		
		// Only x is read; the pressed and released scales take x and y from it and set z to 1.
		this.orgScale = this.transform.localScale.x;
		
		this.UpdateStatus();
	}
	
	void OnEnable()
	{
	}
	
	public void UpdateStatus () {
		GunButton gunSelected = ShopController.Instance.GetSelectedGun();
		if(gunSelected == null)
		{
			// hide
			this.gameObject.SetActive(false);
			this.startButton.SetActive(true);
		}
		else
		{
			int id = gunSelected.ID;
			// Gun ID 0 takes the same path as no selection, so the start button is shown instead.
			if(id==0)
			{
				// hide
				this.gameObject.SetActive(false);
				this.startButton.SetActive(true);
			}
			else
			{
				if(PlayerDetails.Instance.IsGunUnlocked(id))
				{
					this.gameObject.SetActive(false);
					this.startButton.SetActive(true);
				}
				else
				{
					this.gameObject.SetActive(true);
					// show
					// get player tokens
					int playerTokens = SocialGlobalVar.tokens;
					int price = GunStatistics.Instance.GetGunUnlockPrice(id);
					this.price.text = "$" + price;
					
					// For example, a price of 150 with 120 tokens gives false, so the NotEnough
					// colors are used.
					this.enoughFund = price <= playerTokens;
					
					this.text.text = "Unlock Gun ";
					
					if(this.enoughFund)
					{
						this.backColorUp = this.backColorUp_Enough;
						this.textColorUp = this.textColorUp_Enough;
						this.priceColorUp = this.priceColorUp_Enough;
					}
					else
					{
						this.backColorUp = this.backColorUp_NotEnough;
						this.textColorUp = this.textColorUp_NotEnough;
						this.priceColorUp = this.priceColorUp_NotEnough;
					}
					
					this.FadeToUp();
					
					this.startButton.SetActive(false);
				}
			}
		}
	}
	
	private void Press()
	{
		// The pressing flag ignores repeated down events until a matching Release clears it.
		if(!this.pressing){
			
			if(this.onDown!=null)
				this.onDown();
			// Stopping by name only affects coroutines started by name, as ReleaseScale is in
			// Release.
			this.StopCoroutine("ReleaseScale");
			this.StopCoroutine("FadeToDownColor");
			this.StopCoroutine("FadeToUpColor");
			
			this.back.color = this.backColorDown;
			this.text.color = this.textColorDown;
			this.price.color = this.priceColorDown;
			
			// With an orgScale of 1, the pressed scale is (1.1, 1.1, 1).
			this.transform.localScale = new Vector3(this.orgScale+0.1f, this.orgScale+0.1f, 1);
			
			this.pressing = true;
		}
	}
	
	private void Release()
	{
		if(this.pressing){
			
			if(this.onUp!=null)
				this.onUp();
			
			this.StopCoroutine("ReleaseScale");
			this.StopCoroutine("FadeToDownColor");
			// StartCoroutine cannot run on an inactive object, so the ease-back is skipped in that
			// case.
			if(this.gameObject.activeInHierarchy)
				this.StartCoroutine("ReleaseScale");
			
			// When funds are short, the NotEnough colors return at once; otherwise the pressed
			// colors stay as Press set them.
			if(!this.enoughFund)
			{
				this.back.color = this.backColorUp_NotEnough;
				this.text.color = this.textColorUp_NotEnough;
				this.price.color = this.priceColorUp_NotEnough;
			}
			
			this.pressing = false;
		}
	}
	
	private IEnumerator ReleaseScale()
	{
		float t = 0.0f;
		float duration = 0.05f;
		while(t<duration)
		{
			// For example, with an orgScale of 1 and t at 0.025, t2 is 0.5 and the scale is 1.05.
			float t2 = t / duration;
			this.transform.localScale = Vector3.Lerp(new Vector3(this.orgScale+0.1f, this.orgScale+0.1f, 1), new Vector3(this.orgScale, this.orgScale, 1), Mathf.SmoothStep(0, 1, t2));
			yield return null;
			t = t + Time.deltaTime;
		}
		// Snaps to the exact size, since the last frame can stop short of the full duration.
		this.transform.localScale = new Vector3(this.orgScale, this.orgScale, 1);
	}
	
	private IEnumerator FadeToDownColor()
	{
		float t = 0.0f;
		float duration = 0.2f;
		
		while(t<duration)
		{
			float t2 = t / duration;
			
			this.back.color = Color.Lerp(this.backColorUp, this.backColorDown, Mathf.SmoothStep(0, 1, t2));
			this.text.color = Color.Lerp(this.textColorUp, this.textColorDown, Mathf.SmoothStep(0, 1, t2));
			this.price.color = Color.Lerp(this.priceColorUp, this.priceColorDown, Mathf.SmoothStep(0, 1, t2));
			
			yield return null;
			t = t + Time.deltaTime;
		}
		
		this.back.color = this.backColorDown;
		this.text.color = this.textColorDown;
		this.price.color = this.priceColorDown;
	}
	
	/// <summary>
	/// Sets the idle colors at once, stopping the named scale and color coroutines first so that
	/// they cannot overwrite them.
	/// </summary>
	public void FadeToUp()
	{
		this.StopCoroutine("ReleaseScale");
		this.StopCoroutine("FadeToDownColor");
		
		this.back.color = this.backColorUp;
		this.text.color = this.textColorUp;
		this.price.color = this.priceColorUp;
	}
}
