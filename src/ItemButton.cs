/*
 * Shows a buy button for one item type, coloured by whether the player's tokens cover the item's
 * price, and animates press and release. Start reads the editor colours as the affordable palette,
 * hooks the tk2dUIItem down and up callbacks, then calls UpdateStatus, which picks the up palette
 * and fades to it. Press snaps to the down colours and enlarges the button, and Release shrinks it
 * back in a coroutine. Coroutines are started and stopped by name, so each entry point first stops
 * the ones that would fight over the same property.
 */
using UnityEngine;
using System.Collections;

public class ItemButton : MonoBehaviour 
{
	[SerializeField] ItemType itemType;
	
	[SerializeField] tk2dSprite back;
	Color backColorUp;
	Color backColorDown = Color.white;
	Color backColorUp_Enough;
	Color backColorUp_NotEnough = new Color(100/255f, 0/255f, 0/255f);
	[SerializeField] tk2dTextMesh text;
	Color textColorUp;
	Color textColorDown = Color.black;
	Color textColorUp_Enough;
	Color textColorUp_NotEnough = Color.white;
	[SerializeField] tk2dTextMesh price;
	Color priceColorUp;
	Color priceColorDown = Color.black;
	Color priceColorUp_Enough;
	Color priceColorUp_NotEnough = Color.white;
	public bool enoughFund;
	
	float orgScale;
	tk2dUIItem uiItem;
	bool pressing;
	
	public delegate void Down(ItemButton btn, ItemType itemType); 
	public event Down onDown;
	
	public delegate void Up(ItemButton btn, ItemType itemType); 
	public event Up onUp;
	
	void Start()
	{
		// The editor colours become the affordable palette, so they must be read before anything
		// recolours the sprite.
		backColorUp_Enough = back.color;
		textColorUp_Enough = text.color;
		priceColorUp_Enough = price.color;
		
		uiItem = GetComponent<tk2dUIItem>();
		if (uiItem == null) {
			uiItem = GetComponentInChildren<tk2dUIItem>();
		}
		uiItem.OnDown += Press;
		uiItem.OnUp += Release;
		orgScale = transform.localScale.x;
		UpdateStatus();
	}
	
	public void UpdateStatus()
	{
		int money = SocialGlobalVar.tokens;
		// Example: a price of 50 with 40 tokens sets enoughFund to false, so the NotEnough colours
		// become the up palette.
		int price = GunStatistics.Instance.GetItemPrice(itemType);
		this.price.text = "$" + price;
		enoughFund = price <= money;
		this.text.text = "BUY ";
		if (enoughFund) {
			backColorUp = backColorUp_Enough;
			textColorUp = textColorUp_Enough;
			priceColorUp = priceColorUp_Enough;
		}
		else {
			backColorUp = backColorUp_NotEnough;
			textColorUp = textColorUp_NotEnough;
			priceColorUp = priceColorUp_NotEnough;
		}
		// Restarting cancels any half-done fade, so the fade heads for the new up colours from
		// whatever is showing now.
		StopCoroutine("FadeToUpColor");
		StartCoroutine("FadeToUpColor");
	}
	
	void Press()
	{
		// The pressing flag ignores repeated down events until a release comes, so onDown fires
		// once per press.
		if (!pressing) {
			if (onDown != null) {
				onDown(this, itemType);
			}
			StopCoroutine("ReleaseScale");
			StopCoroutine("FadeToDownColor");
			StopCoroutine("FadeToUpColor");
			back.color = backColorDown;
			text.color = textColorDown;
			price.color = priceColorDown;
			// Scale grows by 0.1 over the value captured in Start, so 1 becomes 1.1; ReleaseScale
			// undoes exactly this.
			transform.localScale = new Vector3(orgScale + 0.1f, orgScale + 0.1f, 1f);
			pressing = true;
		}
	}
	
	void Release()
	{
		if (pressing) {
			if (onUp != null) {
				onUp(this, itemType);
			}
			StopCoroutine("ReleaseScale");
			StopCoroutine("FadeToDownColor");
			StartCoroutine("ReleaseScale");
			// Only the unaffordable case restores up colours here; an affordable button keeps the
			// down colours until FadeToUp or UpdateStatus runs.
			if (!enoughFund) {
				back.color = backColorUp_NotEnough;
				text.color = textColorUp_NotEnough;
				price.color = priceColorUp_NotEnough;
			}
			pressing = false;
		}
	}
	
	IEnumerator ReleaseScale()
	{
		float t = 0f;
		// The loop ends before f reaches 1, so the assignment after it sets the exact resting
		// scale.
		while (t < 0.05f) {
			float f = t / 0.05f;
			transform.localScale = Vector3.Lerp(
				new Vector3(orgScale + 0.1f, orgScale + 0.1f, 1f),						
													new Vector3(orgScale, orgScale, 1f), 
													Mathf.SmoothStep(0f, 1f, f));
			yield return null;
			t += Time.deltaTime;
		}
		transform.localScale = new Vector3(orgScale, orgScale, 1f);
	}
	
	IEnumerator FadeToDownColor()
	{
		float t = 0f;
		while (t < 0.2f) {
			float f = t / 0.2f;
			back.color = Color.Lerp(
				backColorUp,						
				backColorDown, 
				Mathf.SmoothStep(0f, 1f, f));
			text.color = Color.Lerp(
				textColorUp,						
				textColorDown, 
				Mathf.SmoothStep(0f, 1f, f));
			price.color = Color.Lerp(
				priceColorUp,						
				priceColorDown, 
				Mathf.SmoothStep(0f, 1f, f));
			yield return null;
			t += Time.deltaTime;
		}
		back.color = backColorDown;
		text.color = textColorDown;
		price.color = priceColorDown;
	}
	
	public void FadeToUp()
	{
		StopCoroutine("ReleaseScale");
		StopCoroutine("FadeToDownColor");
		StopCoroutine("FadeToUpColor");
		StartCoroutine("FadeToUpColor");
	}
	
	IEnumerator FadeToUpColor()
	{
		// It starts from the colour now showing, so a fade that was cut off partway continues
		// without a jump.
		Color backColor = back.color;
		Color textColor = text.color;
		Color priceColor = price.color;
		float t = 0f;
		while (t < 0.2f) {
			float f = t / 0.2f;
			back.color = Color.Lerp(
				backColor,						
				backColorUp, 
				Mathf.SmoothStep(0f, 1f, f));
			text.color = Color.Lerp(
				textColor,						
				textColorUp, 
				Mathf.SmoothStep(0f, 1f, f));
			price.color = Color.Lerp(
				priceColor,						
				priceColorUp, 
				Mathf.SmoothStep(0f, 1f, f));
			yield return null;
			t += Time.deltaTime;
		}
		back.color = backColorUp;
		text.color = textColorUp;
		price.color = priceColorUp;
	}
}
