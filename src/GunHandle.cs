using UnityEngine;

/// <summary>
/// Holds the guns by id; only the one Initialise picks is shown, and the calls go to it.
/// </summary>
public class GunHandle : MonoBehaviour {
	[SerializeField] Gun[] guns;
	Gun currentGun;

	public Gun CurrentGun {
		get { return currentGun; }
	}

	public void Hide() {
		foreach (Gun g in guns) {
			g.gameObject.SetActive(false);
		}
	}

	public void Initialise(int gunID, float recoil, int magSize, float damage) {
		currentGun = guns[gunID];
		currentGun.gameObject.SetActive(true);
		currentGun.Initialise(recoil, magSize, damage);
	}

	public void ZoomIn() {
		currentGun.ZoomIn();
	}

	public void ZoomOut() {
		currentGun.ZoomOut();
	}

	/// <summary>
	/// The damage and headshot flag are not used: the bullet carries the damage given to Initialise
	/// and the hit part decides the rest.
	/// </summary>
	public void Shoot(int damage, bool headshot) {
		currentGun.Shoot();
	}

	public void Reload() {
		currentGun.Reload();
	}
}
