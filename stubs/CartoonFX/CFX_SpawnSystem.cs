// Stand-in for Cartoon FX's spawn system (CFX_SpawnSystem): hands out pooled copies of a prefab,
// reusing a copy once it has gone inactive and making a new one when none is free.
using UnityEngine;
using System.Collections.Generic;

public static class CFX_SpawnSystem
{
	// Created on first use; keyed by the prefab object itself.
	static Dictionary<GameObject, List<GameObject>> pools;

	public static GameObject GetNextObject(GameObject prefab, bool activateObject = true)
	{
		if (pools == null)
		{
			pools = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
		}
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}

		// Copies destroyed since (e.g. by a scene load) compare equal to null.
		pool.RemoveAll(o => o == null);

		GameObject obj = null;
		foreach (GameObject o in pool)
		{
			if (!o.activeSelf)
			{
				obj = o;
				break;
			}
		}
		if (obj == null)
		{
			obj = (GameObject)Object.Instantiate(prefab);
			pool.Add(obj);
		}
		obj.SetActive(activateObject);
		return obj;
	}
}
