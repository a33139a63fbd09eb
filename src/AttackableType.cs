/*
 * Names three attackable kinds, which take the values zero to two in the order declared.
 */
using UnityEngine;

public enum AttackableType
{
    MINION, BOSS, PROJECTILE
}
