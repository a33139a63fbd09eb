/*
 * A Poolable object whose Initialise tints its serialized tk2d sprite.
 */
using UnityEngine;

public class Blood : Poolable {
	[SerializeField] tk2dSprite sprite;

	public void Initialise(Color color) {
		sprite.color = color;
	}
}
