/*
 * Shows the player's token count, padded to three digits and refreshed every physics step.
 */
using UnityEngine;

public class TokenLeftLabel : MonoBehaviour {
	
	[SerializeField]
	private tk2dTextMesh label;
	
	void FixedUpdate () {
		label.text = addLeadingZeroes(SocialGlobalVar.tokens);
	}
	
	private string addLeadingZeroes(int val)
	{
		// D3 pads to at least three digits: 7 becomes "007", while 1234 stays "1234".
		return val.ToString("D3");
	}
}
