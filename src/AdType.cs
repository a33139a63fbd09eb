/*
 * Enum of four values; NONE is first, so it is the default.
 */
using UnityEngine;

public enum AdType
{
	NONE, GAMEOVER, LAUNCH, MENU
}
