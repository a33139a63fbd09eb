/*
 * Names four menu tab values; NONE comes last with the value three, after GUN, ITEM and CASH.
 */
using UnityEngine;

public enum MENUTAB
{
	GUN, ITEM, CASH, NONE
}
