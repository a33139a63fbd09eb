/*
 * Edit-mode component holding a prefab, per-axis rotation amounts and a count.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TerrainRand : MonoBehaviour {

	public GameObject prefab;

	public float randomRotationX = 0;
	public float randomRotationY = 0;
	public float randomRotationZ = 0;

	public int count = 1000;
}
