/*
 * Enum of three values; TOKEN_LOW is first, so it is the default.
 */
using UnityEngine;

public enum StoreItem
{
	TOKEN_LOW, TOKEN_MED, TOKEN_HIGH
}
