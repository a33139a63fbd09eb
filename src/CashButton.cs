/*
 * Drives one in-app purchase button for a cash bundle. In Start it fills the price, reward and
 * description labels from SocialGlobalVar, picking one of two value sets by GlobalVar.aimControls,
 * records the labels' up colors and hooks into the tk2dUIItem. Press and Release give the same
 * tint-and-scale feedback as the other button scripts and pass bundleType to onDown and onUp. For
 * PACK2 and PACK3, FixedUpdate polls the player's unlock state. Once the bundle is unlocked it
 * shows purchasedGO, hides this button and ignores further presses.
 */
using System.Collections;
using UnityEngine;

public class CashButton : MonoBehaviour
{
	public delegate void Down(CashBundleType bundleType);
	public delegate void Up(CashBundleType bundleType);

    public event Down onDown;
    public event Up onUp;
	
	[SerializeField]
	private CashBundleType bundleType;
	
	[SerializeField]
	private tk2dSprite back;
	private Color backColorUp;
	/// <summary>
	/// The down colors are fixed here and are not serialized, unlike the up colors, which are read
	/// from the labels in Start.
	/// </summary>
	private Color backColorDown = Color.white;
	[SerializeField]
	private tk2dTextMesh text;
	private Color textColorUp;
	private Color textColorDown = Color.black;
	[SerializeField]
	private tk2dTextMesh price;
	private Color priceColorUp;
	private Color priceColorDown = Color.black;
	
	[SerializeField]
	private GameObject purchasedGO;
	/// <summary>
	/// Set once by FixedUpdate and never cleared, so it blocks Press and Release from then on.
	/// </summary>
	private bool nonConsumablePurchased;
	
	[SerializeField]
	private tk2dTextMesh itemDescriptionText;
	[SerializeField]
	private tk2dTextMesh itemRewardText;
	
	[SerializeField]
	private tk2dTextMesh noAdsLabel;
	
	private float orgScale;
	private tk2dUIItem uiItem;
	private bool pressing;
	
	void Start()
	{
		// Runs before the switch, so the placeholder in the new template is filled for that bundle
		// below.
		if(noAdsLabel != null && SocialGlobalVar.isPRO)
		{
			noAdsLabel.gameObject.SetActive(false);
			itemDescriptionText.text = "Receive $@ instantly";
		}
		
		switch(bundleType)
		{
			case CashBundleType.PACK1:
				// Costs are divided by 100 for display: a cost of 199 shows as $1.99, and a cost
				// of 100 shows as $1. Each pack writes price.text without the null check used
				// later, so price must be assigned for these bundle types.
				price.text = "$" + (GlobalVar.aimControls ? SocialGlobalVar.buyCoinsRealCosta : SocialGlobalVar.buyCoinsRealCostn) / 100.0f;
				// Replaces every "@" in the label's template with the reward amount.
				itemDescriptionText.text = itemDescriptionText.text.Replace("@", (GlobalVar.aimControls ? SocialGlobalVar.buyCoinsRewarda : SocialGlobalVar.buyCoinsRewardn).ToString());
				itemRewardText.text = (GlobalVar.aimControls ? SocialGlobalVar.buyCoinsRewarda : SocialGlobalVar.buyCoinsRewardn).ToString();
			break;
			case CashBundleType.PACK2:
				price.text = "$" + (GlobalVar.aimControls ? SocialGlobalVar.noAdsRealPack1a : SocialGlobalVar.noAdsRealPack1n) / 100.0f;
				itemDescriptionText.text = itemDescriptionText.text.Replace("@", (GlobalVar.aimControls ? SocialGlobalVar.noAdsPack1Rewarda : SocialGlobalVar.noAdsPack1Rewardn).ToString());
				itemRewardText.text = (GlobalVar.aimControls ? SocialGlobalVar.noAdsPack1Rewarda : SocialGlobalVar.noAdsPack1Rewardn).ToString();
			break;
			case CashBundleType.PACK3:
				price.text = "$" + (GlobalVar.aimControls ? SocialGlobalVar.noAdsRealPack2a : SocialGlobalVar.noAdsRealPack2n) / 100.0f;
				itemDescriptionText.text = itemDescriptionText.text.Replace("@", (GlobalVar.aimControls ? SocialGlobalVar.noAdsPack2Rewarda : SocialGlobalVar.noAdsPack2Rewardn).ToString());
				itemRewardText.text = (GlobalVar.aimControls ? SocialGlobalVar.noAdsPack2Rewarda : SocialGlobalVar.noAdsPack2Rewardn).ToString();
			break;
		}
	
		// Captured after the text setup and before any press, so these are the colors
		// FadeToUpColor returns to.
		backColorUp = back.color;
		textColorUp = text.color;
		if(price != null)
		{
			priceColorUp = price.color;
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
	
	void FixedUpdate()
	{
		if(!nonConsumablePurchased)
		{
			// Only PACK2 and PACK3 are polled; PACK1 stays pressable.
			if(bundleType == CashBundleType.PACK2 || bundleType == CashBundleType.PACK3)
			{
				if(SocialPlayerDetails.Instance.IsBundleUnlocked(bundleType))
				{
					nonConsumablePurchased = true;
					purchasedGO.SetActive(true);
					
					// Deactivating the object also stops FixedUpdate, so the poll ends once the
					// bundle is found.
					gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void Press()
	{
		if(!nonConsumablePurchased)
		{
			if(!pressing)
			{
				if(onDown != null)
				{
					onDown(bundleType);
				}
				
				StopCoroutine("ReleaseScale");
				StopCoroutine("FadeToDownColor");
				StopCoroutine("FadeToUpColor");
			
				back.color = backColorDown;
				text.color = textColorDown;
				if(price != null)
				{
					price.color = priceColorDown;
				}
				
				// The enlargement is a fixed 0.1 rather than a serialized value.
				transform.localScale = new Vector3(orgScale + 0.1f, orgScale + 0.1f, 1);
				
				pressing = true;
			}
		}
	}
	
	private void Release()
	{
		if(!nonConsumablePurchased)
		{
			if(pressing)
			{
				// Plays on every completed press, before onUp runs.
				SoundManager.Instance.PlaySound("BuyIAP", 1);
				
				if(onUp != null)
				{
					onUp(bundleType);
				}
				
				StopCoroutine("ReleaseScale");
				StopCoroutine("FadeToDownColor");
				StopCoroutine("FadeToUpColor");
				
				// StartCoroutine fails if onUp deactivated this object.
				if(gameObject.activeInHierarchy)
				{
					StartCoroutine("ReleaseScale");
					StartCoroutine("FadeToUpColor");
				}
				
				pressing = false;
			}
		}
	}
	
	private IEnumerator ReleaseScale()
	{
		float t = 0;
		while(t < 0.05f)
		{
			float k = t / 0.05f;
			
			transform.localScale = Vector3.Lerp(new Vector3(orgScale + 0.1f, orgScale + 0.1f, 1), new Vector3(orgScale, orgScale, 1), Mathf.SmoothStep(0, 1, k));
			
			yield return null;
			
			t += Time.deltaTime;
		}
		
		transform.localScale = new Vector3(orgScale, orgScale, 1);
	}
	
	private IEnumerator FadeToDownColor()
	{
		float t = 0;
		while(t < 0.2f)
		{
			float k = t / 0.2f;
			
			back.color = Color.Lerp(backColorUp, backColorDown, Mathf.SmoothStep(0, 1, k));
			text.color = Color.Lerp(textColorUp, textColorDown, Mathf.SmoothStep(0, 1, k));
			if(price != null)
			{
				price.color = Color.Lerp(priceColorUp, priceColorDown, Mathf.SmoothStep(0, 1, k));
			}
			
			yield return null;
			
			t += Time.deltaTime;
		}
		back.color = backColorDown;
		text.color = textColorDown;
		if(price != null)
		{
			price.color = priceColorDown;
		}
	}
	
	public void FadeToUp()
	{
		StopCoroutine("ReleaseScale");
		StopCoroutine("FadeToDownColor");
		StopCoroutine("FadeToUpColor");
			
		StartCoroutine("FadeToUpColor");
	}
	
	private IEnumerator FadeToUpColor()
	{
		// Starts from the current colors rather than the down colors, so a fade that begins
		// mid-animation continues without a jump.
		Color backColor = back.color;
		Color textColor = text.color;
		// White is only a placeholder that is never used when price is null.
		Color priceColor = Color.white;
		if(price != null)
		{
			priceColor = price.color;
		}
		
		float t = 0;
		while(t < 0.2f)
		{
			float k = t / 0.2f;
			
			back.color = Color.Lerp(backColor, backColorUp, Mathf.SmoothStep(0, 1, k));
			text.color = Color.Lerp(textColor, textColorUp, Mathf.SmoothStep(0, 1, k));
			if(price != null)
			{
				price.color = Color.Lerp(priceColor, priceColorUp, Mathf.SmoothStep(0, 1, k));
			}
			
			yield return null;
			
			t += Time.deltaTime;
		}
		back.color = backColorUp;
		text.color = textColorUp;
		if(price != null)
		{
			price.color = priceColorUp;
		}
	}
}
