/*
 * Shows the current token count after a dollar sign, every physics step.
 */
using UnityEngine;

public class MoneyLabel : MonoBehaviour 
{
	[SerializeField] tk2dTextMesh text;
	
	void FixedUpdate()
	{
		text.text = "$" + SocialGlobalVar.tokens;
	}
}
