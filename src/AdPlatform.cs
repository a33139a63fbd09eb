/*
 * Enum of five values; NONE is first, so it is the default.
 */
using UnityEngine;

public enum AdPlatform
{
	NONE, CB, PH, HZ, UA
}
