/*
 * Returns the component to the shared pool when disabled, unless doNotPool is set.
 */
using UnityEngine;

public class Poolable : MonoBehaviour {
	protected bool doNotPool = false;

	void OnDisable () {
		if(!doNotPool){
			Pooling.Instance.Retrieve(this);
		}
	}
}
