/*
 * Holds the inspector-tuned numbers for two guns and the shop: unlock and item prices, each gun's
 * default and maximum damage, magazine, sway and recoil, upgrade cost tables and zoom limits.
 * Awake publishes the component through a static Instance. Lookups switch on gun index 0 or 1 and
 * on GUN_STATS_TYPE, returning -1 for any other gun or unhandled type. GetCurrentValue combines
 * these numbers with the purchase count from PlayerDetails to interpolate linearly from default to
 * max. The length of each cost array sets how many upgrades that stat allows.
 */
using UnityEngine;

public class GunStatistics : MonoBehaviour
{
    private static GunStatistics instance;
    
    /// <summary>
    /// Gun 0 has no unlock field; GetGunUnlockPrice returns 0 for it.
    /// </summary>
    [Header("Gun Unlock Costs")]
    [SerializeField]
    private int Gun1_UnlockCost = 5000;
    
    [Header("Item Costs")]
    [SerializeField]
    private int Item_MagazinePackCost = 800;
    [SerializeField]
    private int Item_SlowTimeCost = 800;
    
    [Header("ATTRIBUTE Eg: actual value = default + (max-default)*numUpgrades")]
    
    /** GUN 0 **/
    [Header("Gun 0 Stats")]
    [SerializeField]
    private int Gun0_DamageDefault = 60;
    [SerializeField]
    private int Gun0_DamageMax = 100;
    [SerializeField]
    private int[] Gun0_DamageCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private int Gun0_MagazineDefault = 40;
    [SerializeField]
    private int Gun0_MagazineMax = 100;
    [SerializeField]
    private int[] Gun0_MagazineCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private int Gun0_SwayDefault = 80;
    [SerializeField]
    private int Gun0_SwayMax = 100;
    [SerializeField]
    private int[] Gun0_SwayCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private int Gun0_RecoilDefault = 60;
    [SerializeField]
    private int Gun0_RecoilMax = 100;
    [SerializeField]
    private int[] Gun0_RecoilCost = new[] { 500, 900, 1500, 5000, 10000 };
    /// <summary>
    /// Returned unchanged by GetZoomMin and GetZoomMax; by default the min value (30) is larger
    /// than the max value (5).
    /// </summary>
    [SerializeField]
    private float Gun0_ZoomMin = 30.0f;
    [SerializeField]
    private float Gun0_ZoomMax = 5.0f;

    /** GUN 1 **/
    [Header("Gun 1 Stats")]
    [SerializeField]
    private int Gun1_DamageDefault = 60;
    [SerializeField]
    private int Gun1_DamageMax = 100;
    [SerializeField]
    private int[] Gun1_DamageCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private int Gun1_MagazineDefault = 40;
    [SerializeField]
    private int Gun1_MagazineMax = 100;
    [SerializeField]
    private int[] Gun1_MagazineCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private int Gun1_SwayDefault = 80;
    [SerializeField]
    private int Gun1_SwayMax = 100;
    [SerializeField]
    private int[] Gun1_SwayCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private int Gun1_RecoilDefault = 60;
    [SerializeField]
    private int Gun1_RecoilMax = 100;
    [SerializeField]
    private int[] Gun1_RecoilCost = new[] { 500, 900, 1500, 5000, 10000 };
    [SerializeField]
    private float Gun1_ZoomMin = 30.0f;
    [SerializeField]
    private float Gun1_ZoomMax = 5.0f;

    void Awake()
    {
        // set the instance to this
        instance = this;
    }

    public static GunStatistics Instance
    {
        get { return instance; }
    }
    
    /// <summary>
    /// Returns -1 for any gun other than 0 or 1.
    /// </summary>
    public float GetZoomMin(int gunIdx)
    {
        switch (gunIdx)
        {
            case 0:
                return Gun0_ZoomMin;
            case 1:
                return Gun1_ZoomMin;
            default:
                return -1;
        }
    }
    
    public float GetZoomMax(int gunIdx)
    {
        switch (gunIdx)
        {
            case 0:
                return Gun0_ZoomMax;
            case 1:
                return Gun1_ZoomMax;
            default:
                return -1;
        }
    }

    /// <summary>
    /// A type not listed breaks out of the inner switch and reaches the shared -1.
    /// </summary>
    public int GetDefault(int gunIdx, GUN_STATS_TYPE type)
    {
        switch (gunIdx)
        {
            case 0:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun0_DamageDefault;
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun0_RecoilDefault;
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun0_MagazineDefault;
                    case GUN_STATS_TYPE.SWAY:
                        return Gun0_SwayDefault;
                }
                break;
            case 1:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun1_DamageDefault;
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun1_RecoilDefault;
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun1_MagazineDefault;
                    case GUN_STATS_TYPE.SWAY:
                        return Gun1_SwayDefault;
                }
                break;
        }
        return -1;
    }

    public int GetCurrentValue(int gunIdx, GUN_STATS_TYPE type)
    {
        // The bought count comes from PlayerDetails; everything else comes from this component's
        // fields.
        int numUpgrades = PlayerDetails.Instance.GetNumUpgrades(gunIdx,type);
        int numUpgradesPossible = GetNumUpgradesPossible(gunIdx, type);

        int defaultVal = GetDefault(gunIdx, type);
        int max = GetMAX(gunIdx, type);

        // Checking equality first returns exactly max, even when the float product would land just
        // below it and be truncated. It also covers an empty cost array, where 0 bought equals 0
        // possible and the stat starts at max.
        if (numUpgrades == numUpgradesPossible)
            return max;

        // Example with gun 0 damage, going from 60 to 100 over 5 upgrades: 40 / 5 = 8 per upgrade,
        // so 2 upgrades give 60 + 16 = 76.
        float valuePerUpgrade = ((max - defaultVal)/(float)numUpgradesPossible);
        float add = valuePerUpgrade*numUpgrades;

        // The cast truncates, so fractional steps round down for positive values. For example,
        // sway going from 80 to 100 with a 3-entry cost array gives 86.67 after one upgrade,
        // returned as 86.
        return (int)(defaultVal + add);
    }

    /// <summary>
    /// The limit is the length of the matching cost array, so adding or removing entries in the
    /// inspector changes it.
    /// </summary>
    public int GetNumUpgradesPossible(int gunIdx, GUN_STATS_TYPE type)
    {
        switch (gunIdx)
        {
            case 0:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun0_DamageCost.Length;
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun0_RecoilCost.Length;
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun0_MagazineCost.Length;
                    case GUN_STATS_TYPE.SWAY:
                        return Gun0_SwayCost.Length;
                }
                break;
            case 1:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun1_DamageCost.Length;
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun1_RecoilCost.Length;
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun1_MagazineCost.Length;
                    case GUN_STATS_TYPE.SWAY:
                        return Gun1_SwayCost.Length;
                }
                break;
        }

        return -1;
    }

    public int GetNumUpgrades(int gunIdx, GUN_STATS_TYPE type)
    {
        // Passes through to PlayerDetails so bought levels can be read next to the limits defined
        // here.
        return PlayerDetails.Instance.GetNumUpgrades(gunIdx,type);
    }

    public int GetMAX(int gunIdx, GUN_STATS_TYPE type)
    {
        switch (gunIdx)
        {
            case 0:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun0_DamageMax;
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun0_RecoilMax;
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun0_MagazineMax;
                    case GUN_STATS_TYPE.SWAY:
                        return Gun0_SwayMax;
                }
                break;
            case 1:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun1_DamageMax;
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun1_RecoilMax;
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun1_MagazineMax;
                    case GUN_STATS_TYPE.SWAY:
                        return Gun1_SwayMax;
                }
                break;
        }
        return -1;
    }
    
    /// <summary>
    /// upgradeNum indexes the cost array directly from zero. A value outside the array throws
    /// instead of returning -1.
    /// </summary>
    public int GetUpgradeCost(int gunIdx, int upgradeNum, GUN_STATS_TYPE type)
    {
        switch (gunIdx)
        {
            case 0:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun0_DamageCost[upgradeNum];
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun0_RecoilCost[upgradeNum];
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun0_MagazineCost[upgradeNum];
                    case GUN_STATS_TYPE.SWAY:
                        return Gun0_SwayCost[upgradeNum];
                }
                break;
            case 1:
                switch (type)
                {
                    case GUN_STATS_TYPE.DAMAGE:
                        return Gun1_DamageCost[upgradeNum];
                    case GUN_STATS_TYPE.RECOIL:
                        return Gun1_RecoilCost[upgradeNum];
                    case GUN_STATS_TYPE.MAGAZINE:
                        return Gun1_MagazineCost[upgradeNum];
                    case GUN_STATS_TYPE.SWAY:
                        return Gun1_SwayCost[upgradeNum];
                }
                break;
        }
        
        return -1;
    }
    
    /// <summary>
    /// MEDKIT is priced from Item_MagazinePackCost and BERSERK from Item_SlowTimeCost; any other
    /// item gives -1.
    /// </summary>
    public int GetItemPrice(ItemType item)
    {
        switch (item)
        {
            case ItemType.MEDKIT:
                return Item_MagazinePackCost;
            case ItemType.BERSERK:
                return Item_SlowTimeCost;
        }
        return -1;
    }

    /// <summary>
    /// Gun 0 is free, gun 1 uses the serialized unlock cost, and any other id gives -1.
    /// </summary>
    public int GetGunUnlockPrice(int id)
    {
        switch (id)
        {
            case 0:
                return 0;
            case 1:
                return Gun1_UnlockCost;
        }
        return -1;
    }
}
