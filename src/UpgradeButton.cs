/*
 * Shows an upgrade button for one gun statistic of the shop's selected gun, with the next
 * upgrade's cost and number, and tints it by whether the player's tokens cover that cost.
 * UpdateStatus reads the selected gun, the upgrades already bought and the cost, then picks the
 * idle color set and fades to it. The tk2dUIItem down and up events drive Press and Release, which
 * raise onDown and onUp, switch to the pressed colors and enlarged scale, and then shrink the
 * button back. Coroutines are started and stopped by name, so each animation restarts instead of
 * stacking.
 */
using UnityEngine;
using System.Collections;

public class UpgradeButton : MonoBehaviour
{
	[SerializeField]
	private GUN_STATS_TYPE statsType;
	[SerializeField]
	private tk2dSprite back;
	/// <summary>
	/// These three idle colors are the fade targets; UpdateStatus copies either the Enough or the
	/// NotEnough set into them.
	/// </summary>
	private Color backColorUp;
	private Color backColorDown = Color.white;
	private Color backColorUp_Enough;
	private Color backColorUp_NotEnough = new Color(100f / 255, 0f / 255, 0f / 255);
	[SerializeField]
	private tk2dTextMesh text;
	private Color textColorUp;
	private Color textColorDown = Color.black;
	private Color textColorUp_Enough;
	private Color textColorUp_NotEnough = Color.white;
	[SerializeField]
	private tk2dTextMesh price;
	private Color priceColorUp;
	private Color priceColorDown = Color.black;
	private Color priceColorUp_Enough;
	private Color priceColorUp_NotEnough = Color.white;
	public bool enoughFund;
	private float orgScale;

	tk2dUIItem uiItem;

	public delegate void Down (UpgradeButton btn, GUN_STATS_TYPE upgradeType);
	public event Down onDown;
	public delegate void Up (UpgradeButton btn, GUN_STATS_TYPE upgradeType);
	public event Up onUp;

	private bool pressing;

	// Use this for initialization
	void Awake ()
	{
		// The colors set in the inspector become the enough-funds look, so Awake has to run before
		// UpdateStatus or Release use them.
		backColorUp_Enough = back.color;
		textColorUp_Enough = text.color;
		priceColorUp_Enough = price.color;

		uiItem = GetComponent<tk2dUIItem> ();
		if (uiItem == null) {
			// Falls back to the first tk2dUIItem found among the children.
			uiItem = GetComponentInChildren<tk2dUIItem> ();
		}
		uiItem.OnDown += Press;
		uiItem.OnUp += Release;
		// Only the x scale is kept; x and y are both rebuilt from it and z is always set to 1.
		orgScale = transform.localScale.x;
	}

	public void UpdateStatus ()
	{
		GunButton gunSelected = ShopController.Instance.GetSelectedGun ();
		int gunID = gunSelected.ID;

		int playerTokens = SocialGlobalVar.tokens;
		int numUpgrades = PlayerDetails.Instance.GetNumUpgrades (gunID, statsType);

		// Once every possible upgrade of this stat is bought, the button hides itself and nothing
		// else is refreshed.
		if (numUpgrades >= GunStatistics.Instance.GetNumUpgradesPossible (gunID, statsType)) {
			gameObject.SetActive (false);
			return;
		}

		// When the button is shown again, it replays the shrink from the enlarged scale down to
		// orgScale.
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
			StopCoroutine ("ReleaseScale");
			StartCoroutine ("ReleaseScale");
		}

		int upgradeCost = GunStatistics.Instance.GetUpgradeCost (gunID, numUpgrades, statsType);
		price.text = "$" + upgradeCost;


		// A cost equal to the token count still counts as enough, e.g. a cost of 250 with 250
		// tokens gives enoughFund true.
		if (upgradeCost <= playerTokens) {
			enoughFund = true;

			backColorUp = backColorUp_Enough;
			textColorUp = textColorUp_Enough;
			priceColorUp = priceColorUp_Enough;
		} else {
			enoughFund = false;

			backColorUp = backColorUp_NotEnough;
			textColorUp = textColorUp_NotEnough;
			priceColorUp = priceColorUp_NotEnough;
		}

		// Shows the number of the next upgrade, e.g. 2 bought upgrades give "UPGRADE 3".
		text.text = "UPGRADE " + (numUpgrades + 1);

		StopCoroutine ("FadeToUpColor");
		StartCoroutine ("FadeToUpColor");
	}

	void Press ()
	{
		// A second down event without an up in between is ignored, so onDown fires once per press.
		if (pressing)
			return;

		if (onDown != null)
			onDown (this, statsType);
		StopCoroutine ("ReleaseScale");
		StopCoroutine ("FadeToDownColor");
		StopCoroutine ("FadeToUpColor");
		back.color = backColorDown;
		text.color = textColorDown;
		price.color = priceColorDown;
		// With orgScale 1 the pressed button is drawn at 1.1.
		transform.localScale = new Vector3 (orgScale + 0.1f, orgScale + 0.1f, 1f);
		pressing = true;
	}

	void Release ()
	{
		if (pressing == false)
			return;

		if (onUp != null)
			onUp (this, statsType);
		StopCoroutine ("ReleaseScale");
		StopCoroutine ("FadeToDownColor");
		// A coroutine cannot start on an inactive object, for example one an onUp handler has just
		// deactivated.
		if (gameObject.activeSelf)
			StartCoroutine ("ReleaseScale");
		// With too few tokens the pressed colors snap back to the not-enough set at once;
		// otherwise they stay until UpdateStatus or FadeToUp fades them.
		if (enoughFund == false) {
			back.color = backColorUp_NotEnough;
			text.color = textColorUp_NotEnough;
			price.color = priceColorUp_NotEnough;
		}

		pressing = false;
	}

	IEnumerator ReleaseScale ()
	{
		float t = 0f;
		float animTime = 0.05f;
		// Eases from 0.1 above orgScale back to orgScale over 0.05 s; the final assignment sets
		// the exact end value, since the loop stops before rate reaches 1.
		while (t < animTime) {
			float rate = t / animTime;
			transform.localScale = Vector3.Lerp (new Vector3 (orgScale + 0.1f, orgScale + 0.1f, 1f), new Vector3 (orgScale, orgScale, 1f), Mathf.SmoothStep (0f, 1f, rate));
		
			yield return null;
			t += Time.deltaTime;
		}
		transform.localScale = new Vector3 (orgScale, orgScale, 1f);
	}

	IEnumerator FadeToDownColor ()
	{
		float t = 0f;
		float animTime = 0.2f;
		while (t < animTime) {
			float rate = t / animTime;
			back.color = Color.Lerp (backColorUp, backColorDown, Mathf.SmoothStep (0f, 1f, rate));
			text.color = Color.Lerp (textColorUp, textColorDown, Mathf.SmoothStep (0f, 1f, rate));
			price.color = Color.Lerp (priceColorUp, priceColorDown, Mathf.SmoothStep (0f, 1f, rate));
		
			yield return null;
			t += Time.deltaTime;
		}
		back.color = backColorDown;
		text.color = textColorDown;
		price.color = priceColorDown;
	}

	/// <summary>
	/// Cancels the release shrink too, so the scale stays wherever that animation had reached.
	/// </summary>
	public void FadeToUp ()
	{
		StopCoroutine ("ReleaseScale");
		StopCoroutine ("FadeToDownColor");
		StopCoroutine ("FadeToUpColor");
		StartCoroutine ("FadeToUpColor");
	}

	IEnumerator FadeToUpColor ()
	{
		// Starting from the colors already on screen lets an interrupted fade continue without a
		// jump.
		Color backColor = back.color;
		Color textColor = text.color;
		Color priceColor = price.color;

		float t = 0f;
		float animTime = 0.2f;
		while (t < animTime) {
			float rate = t / animTime;
			back.color = Color.Lerp (backColor, backColorUp, Mathf.SmoothStep (0f, 1f, rate));
			text.color = Color.Lerp (textColor, textColorUp, Mathf.SmoothStep (0f, 1f, rate));
			price.color = Color.Lerp (priceColor, priceColorUp, Mathf.SmoothStep (0f, 1f, rate));
		
			yield return null;
			t += Time.deltaTime;
		}
		back.color = backColorUp;
		text.color = textColorUp;
		price.color = priceColorUp;
	}
}
