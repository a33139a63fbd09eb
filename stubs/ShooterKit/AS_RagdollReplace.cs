// Stand-in for the shooter kit's ragdoll swap (AS_RagdollReplace): only the part the action camera
// looks at once the ragdoll replaces the body.
using UnityEngine;

public class AS_RagdollReplace : MonoBehaviour
{
	public Transform LootAtObject;
}
