/*
 * Shows a "WAVE n" banner that fades in while sliding up 50 units into place, and starts every
 * perk spinning. Once the perks have reported as many selections as there are perks, it waits half
 * a second, fades out while sliding 50 units further up, and raises onDisplayComplete. The reticle
 * sprite is hidden while the banner shows and is set back to 0.8 alpha at the end.
 */
using UnityEngine;
using System.Collections;

public class WaveLabel : MonoBehaviour {

	public delegate void DisplayComplete ();

	public event DisplayComplete onDisplayComplete;

	[SerializeField]
	private tk2dTextMesh[] texts;
	[SerializeField]
	private tk2dSlicedSprite[] shadows;
	[SerializeField]
	private PerkText[] perks;
	private tk2dTextMesh waveText;

	private Vector3 orgPos;

	/// <summary>
	/// Counts onPerkSelected events since the last C_Appear; reaching perks.Length starts the
	/// disappear animation.
	/// </summary>
	private int perkSelectedCount;

	private bool firstWave = true;

	private void Start () {
		waveText = GetComponent<tk2dTextMesh>();
		orgPos = transform.position;

		foreach (PerkText perk in perks) {
			// This counts events, not distinct perks.
			perk.onPerkSelected += delegate() {
				perkSelectedCount++;
				if (perkSelectedCount >= perks.Length) {
					StartCoroutine(C_Disappear());
				}
			};
		}
	}

	public void Appear (int waveNo) {
		StartCoroutine(C_Appear(waveNo));
	}

	[SerializeField]
	private tk2dSprite reticleSprite;
	public IEnumerator C_Appear (int waveNo) {
		// No wave sound plays on the first call; later calls play a random clip from "Wave1" to
		// "Wave20", since the int Random.Range excludes its upper bound.
		if (firstWave) {
			firstWave = false;
		}
		else {
			SoundManager.Instance.PlaySound("Wave" + Random.Range(1, 21), 1f);
		}
		reticleSprite.color = new Color (1f, 1f, 1f, 0f);
		
		waveText.text = "WAVE " + waveNo;

		perkSelectedCount = 0;

		int count = 0;
		foreach (PerkText perk in perks) {
			// Each perk receives its index, starting at 0, as the Spin argument.
			StartCoroutine(perk.Spin(count++));
		}

		float t = 0f;
		float animTime = 0.15f;
		while (t < animTime) {
			float rate = t / animTime;
			foreach (tk2dTextMesh text in texts) {
				text.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), new Color(1f ,1f, 1f, 1f), Mathf.SmoothStep(0f, 1f, rate));
			}
			foreach (tk2dSlicedSprite shadow in shadows) {
				shadow.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), new Color(1f ,1f, 1f, 1f), Mathf.SmoothStep(0f, 1f, rate));
			}

			// Rises from 50 units below orgPos to orgPos over 0.15 s, eased by SmoothStep.
			transform.position = Vector3.Lerp(new Vector3(orgPos.x, orgPos.y - 50, orgPos.z), new Vector3(orgPos.x, orgPos.y, orgPos.z), Mathf.SmoothStep(0f, 1f, rate));
			yield return null;
			t += Time.deltaTime;
		}

		foreach (tk2dTextMesh text in texts) {
			text.color = new Color(1f, 1f, 1f, 1f);
		}
		foreach (tk2dSlicedSprite shadow in shadows) {
			shadow.color = new Color(1f, 1f, 1f, 1f);
		}
		transform.position = new Vector3(orgPos.x, orgPos.y, orgPos.z);
	}

	private IEnumerator C_Disappear () {
		// Holds the banner for half a second after the last selection before fading out.
		yield return new WaitForSeconds(0.5f);

		float t = 0f;
		float animTime = 0.15f;
		while (t < animTime) {
			float rate = t / animTime;
			foreach (tk2dTextMesh text in texts) {
				text.color = Color.Lerp(new Color(1f, 1f, 1f, 1f), new Color(1f ,1f, 1f, 0f), Mathf.SmoothStep(0f, 1f, rate));
			}
			foreach (tk2dSlicedSprite shadow in shadows) {
				shadow.color = Color.Lerp(new Color(1f, 1f, 1f, 1f), new Color(1f ,1f, 1f, 0f), Mathf.SmoothStep(0f, 1f, rate));
			}
			
			transform.position = Vector3.Lerp(new Vector3(orgPos.x, orgPos.y, orgPos.z), new Vector3(orgPos.x, orgPos.y + 50, orgPos.z), Mathf.SmoothStep(0f, 1f, rate));
			yield return null;
			t += Time.deltaTime;
		}
		
		foreach (tk2dTextMesh text in texts) {
			text.color = new Color(1f, 1f, 1f, 0f);
		}
		foreach (tk2dSlicedSprite shadow in shadows) {
			shadow.color = new Color(1f, 1f, 1f, 0f);
		}

		// Handlers run before the reticle becomes visible again.
		if (onDisplayComplete != null)
			onDisplayComplete();

		reticleSprite.color = new Color (1f, 1f, 1f, 0.8f);
	}
}
