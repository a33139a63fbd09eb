/*
 * Every physics step, shows "x" and the stored count of medkits or berserk items; any other item
 * type shows x0.
 */
using UnityEngine;

public class ItemCount : MonoBehaviour 
{
	[SerializeField] ItemType itemType;
	[SerializeField] tk2dTextMesh text;
	
	void FixedUpdate()
	{
		int count = 0;
		if (itemType == ItemType.MEDKIT) {
			count = PlayerDetails.Instance.GetItem_Health();
		}
		else if (itemType == ItemType.BERSERK) {
			count = PlayerDetails.Instance.GetItem_Berserk();
		}
		text.text = "x" + count;
	}
}
