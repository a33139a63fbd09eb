/*
 * Spawns targets from a prefab in a row, then finishes them off one at a time in spawn order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetCreator : MonoBehaviour {
	[SerializeField]
	private GameObject targetGO;
	
	private int spawned = 0;
	
	private List<Target> targets;
	
	private int killed = 0;
	
	public void Create()
	{
		// Each target is offset by -40 on x and -1 on z per earlier spawn, so the third lands at
		// (-80, 0, -2) from this object.
		GameObject go = (GameObject)Instantiate(targetGO, this.transform.position + new Vector3(-40*spawned, 0, -spawned), Quaternion.identity);
		if(targets==null) targets = new List<Target>();
		targets.Add(go.GetComponent<Target>());
		
		this.spawned++;
	}
	
	public void KillOffOne()
	{
		// Must be called no more times than Create, since killed indexes the targets in creation
		// order.
		targets[this.killed++].FinishOff();
	}
}
