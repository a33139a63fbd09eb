/*
 * Holds per-group settings that each child EnemyPlacement reads through its parent.
 */
using UnityEngine;

public class EnemyPlacements : MonoBehaviour
{
	[Header("Change to alter depth difficulty of each placement. Round Off (DepthDifficulty = DistanceAway/DifficultyDivisor + DifficultyOffset)")]
	public float DifficultyOffset = -2f;
	public float DifficultyDivisor= 10f;
}
