// Stand-in for the shooter kit's bullet target (AS_BulletHiter): sits on each hittable collider;
// a bullet that meets the collider calls OnHit, which pushes the hit rigidbody, if there is one.
using UnityEngine;

public class AS_BulletHiter : MonoBehaviour
{
	public GameObject RootObject;

	/// <summary>
	/// Silent: the stand-in has no sound engine.
	/// </summary>
	public void AddAudio(Vector3 point)
	{
	}

	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
		if (hit.rigidbody != null)
		{
			hit.rigidbody.AddForce(bullet.transform.forward * bullet.HitForce, ForceMode.Impulse);
		}
	}
}
