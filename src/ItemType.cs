/*
 * Names two item kinds, where MEDKIT takes the value zero and BERSERK takes one.
 */
using UnityEngine;
public enum ItemType
{
	MEDKIT, BERSERK
}
