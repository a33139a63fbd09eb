/*
 * A Poolable subclass that adds no members of its own.
 */
using UnityEngine;

public class Bullet : Poolable {
}
