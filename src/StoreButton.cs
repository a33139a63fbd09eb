/*
 * Holds inspector-assigned references to store buttons and the store screen; it attaches no
 * handlers and has no behaviour of its own.
 */
using UnityEngine;
using Soomla.Store;

public class StoreButton : MonoBehaviour {

	[SerializeField]
	tk2dUIItem tokens10Btn;
	[SerializeField]
	tk2dUIItem tokens50Btn;
	[SerializeField]
	tk2dUIItem tokensUnlimited;
	[SerializeField]
	tk2dUIItem closeStoreBtn;
	[SerializeField]
	tk2dUIItem restoreBtn;

	StoreItem selectedPurchaseItem;

	[SerializeField]
	GameObject storeScreen;
}
