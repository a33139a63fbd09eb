/*
 * Keeps the on-screen ammunition for a gun. Initialise splits a starting total between the gun's
 * clip and its reserve pack, and FireDisplay and AddAmmo change the counts. UpdateAmmoCount
 * redraws both text meshes and raises onAmmoDepleted once the total is spent. A coroutine, started
 * by ReloadDisplayStart and stopped by ReloadDisplayEnd, widens a bar in step with the gun's
 * reload progress.
 */
using UnityEngine;
using System.Collections;

public class AmmoSys : MonoBehaviour {
	//Delegate
	public delegate void AmmoDepleted();
	public event AmmoDepleted onAmmoDepleted;

    [SerializeField]
    private tk2dTextMesh ammoCount;
    [SerializeField]
    private tk2dTextMesh ammoCountMAX;
    private int magSize;
    /// <summary>
    /// Tracked round count that FireDisplay and HasAmmoLeft test; the text itself is drawn from the
    /// gun's Clip and AmmoIn, not from this value.
    /// </summary>
    private int ammo;
    private int totalAmmo;

    private Gun gun;

    [SerializeField]
    private tk2dSprite reloadBar;
    private Vector2 reloadBarFullScale;
    private bool reloading = false;

    private void Start() {
        reloadBarFullScale = reloadBar.scale;
        reloadBar.scale = new Vector3(0, reloadBarFullScale.y);
    }

    public void Initialise(Gun gun, int totalAmmo) {
        this.gun = gun;

        magSize = gun.ClipSize;
        reloadBar.scale = new Vector3(0, reloadBarFullScale.y);

        gun.AmmoIn = 0;
        // The clip takes at most one magazine and the rest goes to the pack: 25 rounds with
        // ClipSize 10 gives Clip 10 and AmmoPack 15, while 4 rounds gives Clip 4 and AmmoPack 0.
        if (totalAmmo > magSize)
            gun.Clip = magSize;
        else
            gun.Clip = totalAmmo;

        gun.AmmoPackMax = totalAmmo - gun.Clip;
        gun.AmmoPack = totalAmmo - gun.Clip;
        
        this.totalAmmo = totalAmmo;

        UpdateAmmoCount(gun.Clip);
    }

    public void AddAmmo(int amt) {
        gun.AmmoPackMax += amt;
        gun.AmmoPack += amt;
        totalAmmo += amt;
        UpdateAmmoCount(ammo);
    }

    public int GetTotalAmmoLeft() {
        return totalAmmo;
    }

    private void UpdateAmmoCount (int count) {
        ammo = count;
        ammoCount.text = (gun.Clip + gun.AmmoIn).ToString();
        ammoCountMAX.text = "/" + (gun.AmmoPack);
        
        // This fires on every update while the total is at or below zero, not only the first time.
        if (totalAmmo <= 0 && onAmmoDepleted != null)
            onAmmoDepleted();
    }

    public bool HasAmmoLeft() {
        return ammo > 0;
    }

    public bool FireDisplay() {
        if (reloading || ammo <= 0)
            return false;
        else {
            totalAmmo--;
            UpdateAmmoCount(ammo - 1);
            return true;
        }
    }

    public void ReloadDisplayStart() {
        if (!reloading) {
            reloading = true;
            // Started by name so that ReloadDisplayEnd can stop it with StopCoroutine.
            StartCoroutine("Reloading");
        }
    }

    public void ReloadDisplayEnd() {
        // Ending stops the bar loop even if progress never reached 1, and sets the shown count to
        // the refilled magazine.
        StopCoroutine("Reloading");
        reloadBar.scale = new Vector3(0, reloadBarFullScale.y);
        UpdateAmmoCount(gun.Clip);
        reloading = false;
    }

    private IEnumerator Reloading() {
        while (gun.GetReloadProgress() < 1) {
            // The bar is full by 80% progress: at 0.4 it is half width.
            reloadBar.scale = new Vector3(reloadBarFullScale.x * Mathf.Min(1f, gun.GetReloadProgress() / 0.8f), reloadBarFullScale.y, 1);
            yield return null;
        }
    }

    public bool IsReloading() {
        return reloading;
    }
}
