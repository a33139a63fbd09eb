/*
 * Pushes the rigidbody with a random explosion force at its own current position on five
 * consecutive frames.
 */
using System.Collections;
using UnityEngine;

public class Exploded : MonoBehaviour
{
	public void Initialise(Vector3 pos)
	{
		StartCoroutine(Explode(transform.position));
	}
	
	private IEnumerator Explode(Vector3 pos)
	{
		for(int i = 0; i < 5; ++i)
		{
			gameObject.rigidbody.AddExplosionForce(Random.Range(10000, 30000), pos, 0, Random.Range(10000, 30000));
			
			yield return null;
		}
	}
}
