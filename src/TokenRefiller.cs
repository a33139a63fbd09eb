using UnityEngine;

public class TokenRefiller : MonoBehaviour {
	
	private System.DateTime lastTokenRefillTime;

	// Use this for initialization
	private void Start () {
		
	}
}
