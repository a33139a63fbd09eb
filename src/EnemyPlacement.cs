/*
 * Marks an enemy spawn point in the editor. On each gizmo draw it snaps itself to the nearest
 * surface within 100 units above, then below. It derives depthDifficulty from its distance to the
 * Player-tagged object using the parent EnemyPlacements settings, and it derives moveRadius from
 * its waypoint. At runtime Awake removes the toDestroy object.
 */
using UnityEngine;

public class EnemyPlacement : MonoBehaviour
{
	private Transform playerTransform;
	
	[Header("See but don't change : depthDifficulty is the difficulty for its distance")]
	public float depthDifficulty;
	public float moveRadius;
	
	[SerializeField] 
	private GameObject toDestroy;
	[SerializeField] 
	private Transform wayPoint;


	void Awake()
	{
	      Destroy(toDestroy);
	}

	void OnDrawGizmos()
	{
		RaycastHit hit;
		Physics.Raycast(transform.position, new Vector3(0,1,0), out hit, 100 );
		if(hit.collider != null)
		{
			transform.position = hit.point;
		}
		Physics.Raycast(transform.position, new Vector3(0,-1,0), out hit, 100 );
		if(hit.collider != null)
		{
			transform.position = hit.point;
		}
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(transform.position,1);
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		// Distance 50 with divisor 10 and offset -2 gives 3, floored at 0. This needs a
		// Player-tagged object and an EnemyPlacements on the parent.
		depthDifficulty = Mathf.Max(0, (Vector3.Distance(playerTransform.position ,transform.position)/(transform.parent.GetComponent<EnemyPlacements>().DifficultyDivisor)) +transform.parent.GetComponent<EnemyPlacements>().DifficultyOffset);
		// Levels the waypoint to this point's height, so moveRadius below is the horizontal
		// distance.
		wayPoint.transform.position = new Vector3(wayPoint.transform.position.x, transform.position.y, wayPoint.transform.position.z);
		
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position,Vector3.Distance(wayPoint.transform.position,transform.position));
		Gizmos.DrawSphere(wayPoint.transform.position,0.5f);
		moveRadius = Vector3.Distance(wayPoint.transform.position,transform.position);
	}
}
