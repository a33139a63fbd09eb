/*
 * Names four cash bundle kinds; the three packs are zero to two and RESTORE is three.
 */
using UnityEngine;

public enum CashBundleType 
{
	PACK1, PACK2, PACK3, RESTORE
}
