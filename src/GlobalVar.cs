/*
 * Process-wide static fields holding the chosen gun's stats and mission state; ArenaSetting maps
 * the percentage fields into weapon values.
 */
using UnityEngine;

public static class GlobalVar {
    
    //Show Player Details
    public static bool isPlayerDetailsInstantiated;

    public static int GunID = 1;
    public static float GunStats_Damage_Percent = 50;
    public static float GunStats_Ammo_Percent = 100;
    public static float GunStats_ZoomMin = 30;
    public static float GunStats_ZoomMax = 5;
    public static float GunStats_Sway_Percent;
    public static float GunStats_Recoil_Percent;

    public static int currentMissionNum = 0;
    public static bool aimControls;
}
