/*
 * Enum of six values; HEAD is first, so it is the default.
 */
using UnityEngine;

public enum ZOMBIE_PART
{
	HEAD, BODY, L_ARM, R_ARM, L_LEG, R_LEG
}
