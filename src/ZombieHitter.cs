/*
 * Applies a bullet hit's damage and push to the ZombieStatus on the root object, passing the hit
 * collider's ZombiePart, then plays the hit audio.
 */
using UnityEngine;

public class ZombieHitter : AS_BulletHiter
{
	public override void OnHit (RaycastHit hit, AS_Bullet bullet)
	{
		if (RootObject.GetComponent<ZombieStatus>()) {
			RootObject.GetComponent<ZombieStatus>().ApplyDamage(bullet.Damage, bullet.transform.forward * bullet.HitForce, hit.collider.GetComponent<ZombiePart>(), hit);
		}
		
		AddAudio(hit.point);
		base.OnHit (hit, bullet);
	}
}
