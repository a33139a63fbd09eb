using UnityEngine;
using System.Collections;

/// <summary>
/// One gun: magazine and pack counts (filled by AmmoSys), shooting, reloading over reloadTime,
/// and zoom on the FPS camera.
/// </summary>
public class Gun : MonoBehaviour {
	[SerializeField] AmmoSys ammoSys;
	[SerializeField] Camera fpsCamera;
	[SerializeField] FPSController fpsController;
	[SerializeField] GameObject bulletPrefab; // holds an AS_Bullet
	[SerializeField] float reloadTime = 1.5f;
	[SerializeField] string shotSound = "";
	[SerializeField] float hitForce = 10f;
	[SerializeField] float recoilKick = 0.1f; // aim per unit of recoil: half a degree at the FPS controller's 5 degrees per unit

	public int ClipSize;
	public int AmmoIn;
	public int Clip;
	public int AmmoPack;
	public int AmmoPackMax;
	public float IndexZoom = 30f;

	float recoil;
	float damage;
	bool reloading;
	float reloadTimer;
	float startFieldOfView;

	void Awake() {
		startFieldOfView = fpsCamera.fieldOfView;
	}

	public void Initialise(float recoil, int magSize, float damage) {
		this.recoil = recoil;
		this.damage = damage;
		ClipSize = magSize;
		reloading = false;
	}

	public void Shoot() {
		if (Clip <= 0 || !ammoSys.HasAmmoLeft() || ammoSys.IsReloading()) {
			return;
		}
		// The round leaves the magazine first, so the label FireDisplay writes shows the new count.
		Clip--;
		ammoSys.FireDisplay();

		// The bullet leaves along the aim the shot was taken at, before the recoil lifts it.
		GameObject bulletGO = (GameObject)Instantiate(bulletPrefab, fpsCamera.transform.position, fpsCamera.transform.rotation);
		AS_Bullet bullet = bulletGO.GetComponent<AS_Bullet>();
		bullet.Damage = (int)damage;
		bullet.HitForce = hitForce;

		fpsController.Aim(new Vector2(0f, recoil * recoilKick));
		if (!string.IsNullOrEmpty(shotSound)) {
			SoundManager.Instance.PlaySound(shotSound);
		}
	}

	public void Reload() {
		if (reloading || ammoSys.IsReloading() || AmmoPack <= 0 || Clip >= ClipSize) {
			return;
		}
		StartCoroutine(Reloading());
	}

	IEnumerator Reloading() {
		reloading = true;
		reloadTimer = 0f;
		ammoSys.ReloadDisplayStart();
		while (reloadTimer < reloadTime) {
			yield return null;
			reloadTimer += Time.deltaTime;
		}

		int rounds = Mathf.Min(ClipSize - Clip, AmmoPack);
		AmmoPack -= rounds;
		Clip += rounds;
		reloading = false;
		ammoSys.ReloadDisplayEnd();
	}

	/// <summary>
	/// 0 when a reload starts, 1 once reloadTime has passed; AmmoSys polls it for the bar.
	/// </summary>
	public float GetReloadProgress() {
		if (reloadTime <= 0f) {
			return 1f;
		}
		return Mathf.Clamp01(reloadTimer / reloadTime);
	}

	public void ZoomIn() {
		fpsCamera.fieldOfView = IndexZoom;
	}

	public void ZoomOut() {
		fpsCamera.fieldOfView = startFieldOfView;
	}
}
