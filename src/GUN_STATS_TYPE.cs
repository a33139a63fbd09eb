/*
 * Names four gun statistics, which take the values zero to three in the order declared.
 */
using UnityEngine;

public enum GUN_STATS_TYPE
{
	DAMAGE, MAGAZINE, SWAY, RECOIL
}
