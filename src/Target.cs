/*
 * Gives a target's sprite a fixed half-transparent tint once it is finished off.
 */
using UnityEngine;

public class Target : MonoBehaviour {
	[SerializeField]
	private tk2dSprite sprite;
	
	public void FinishOff()
	{
		sprite.color = new Color(0.19607843f, 0, 0, 0.5f);
	}
}
