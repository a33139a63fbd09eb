// Stand-in for the shooter kit's bullet (AS_Bullet): on its first frame it casts a ray from where it
// stands along its forward, calls OnHit of the AS_BulletHiter on the collider it meets, and goes.
using UnityEngine;

public class AS_Bullet : MonoBehaviour
{
	public int Damage;
	public float HitForce;
	[SerializeField] float range = 1000f;
	[SerializeField] int layerMask = 1; // the Default layer

	void Update()
	{
		// Destroyed even if a target's OnHit throws, so a bullet never fires twice.
		try
		{
			RaycastHit hit;
			if (Physics.Raycast(transform.position, transform.forward, out hit, range, layerMask))
			{
				AS_BulletHiter hiter = hit.collider.GetComponent<AS_BulletHiter>();
				if (hiter != null)
				{
					hiter.OnHit(hit, this);
				}
			}
		}
		finally
		{
			Destroy(gameObject);
		}
	}
}
