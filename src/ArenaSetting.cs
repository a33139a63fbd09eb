/*
 * Turns the 0–100 gun stat percentages in GlobalVar into weapon values by linear interpolation
 * between serialized minimum and maximum bounds. It also holds player and item tuning numbers, and
 * exposes itself through a static Instance set in Awake.
 */
using UnityEngine;

public class ArenaSetting : MonoBehaviour {
    private static ArenaSetting instance;
    public static ArenaSetting Instance { get { return instance; } }

    [SerializeField]
    private float damageMIN = 5;
    [SerializeField]
    private float damageMAX = 85;
    [SerializeField]
    private float swayMIN = 0.02f;
    [SerializeField]
    private float swayMAX = 0.1f;
    [SerializeField]
    private float magSizeMIN = 1;
    [SerializeField]
    private float magSizeMAX = 10;

    [SerializeField]
    private float recoilMIN = 0;
    [SerializeField]
    private float recoilMAX = 5;

    public int playerHP = 15;

    [Header("medkit - hp to restore")]
    public int item_HPToRestore = 10;
    [Header("berserk - duration(s)")]
    public float item_BerserkDuration = 10;

    private void Awake() {
        instance = this;
    }

    public float GetGunDamage() {
        float gunDamageValue = GlobalVar.GunStats_Damage_Percent;

        // At 50 percent, damage is 5 + 80 × 0.5 = 45; percentages outside 0–100 are not clamped
        // and go past the bounds.
        float totalDmgAmt = damageMIN + ((damageMAX - damageMIN) * (gunDamageValue / 100));

        return totalDmgAmt;
    }
    public float GetGunSway() {
        //Lower the stronger
        float gunSwayValue = GlobalVar.GunStats_Sway_Percent;

        // Inverted: a higher percentage gives less sway, so the default of 0 yields swayMAX.
        float totalSwayAmt = swayMIN + ((swayMAX - swayMIN) * ((100 - gunSwayValue) / 100));

        return totalSwayAmt;
    }
    public int GetGunMagazineSize() {
        float gunAmmoValue = GlobalVar.GunStats_Ammo_Percent;

        float totalAmmoAmt = magSizeMIN + ((magSizeMAX - magSizeMIN) * (gunAmmoValue / 100));

        // The cast truncates: 50 percent gives 5.5, which is returned as 5.
        return (int)totalAmmoAmt;
    }

    public float GetRecoil() {
        float gunRecoilValue = GlobalVar.GunStats_Recoil_Percent;

        // Also inverted, so 0 percent gives the full recoilMAX of 5.
        float totalRecoilAmt = recoilMIN + ((recoilMAX - recoilMIN) * ((100 - gunRecoilValue) / 100));

        return totalRecoilAmt;
    }
}
