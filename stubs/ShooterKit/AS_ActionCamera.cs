// Stand-in for the shooter kit's action camera (AS_ActionCamera): only the two targets it follows.
using UnityEngine;

public class AS_ActionCamera : MonoBehaviour
{
	public GameObject ObjectLookAtRoot;
	public GameObject ObjectLookAt;
}
