using UnityEngine;

public class ZombiePart : MonoBehaviour {

	[SerializeField]
	private ZOMBIE_PART part;
	[SerializeField]
	private GameObject[] gibs;

	public ZOMBIE_PART getPartHit () {
		return part;
	}

	public void HideBodyPart () {
		// Gibs are hidden along with the part itself; a null entry in gibs throws here.
		foreach (GameObject gibsPart in gibs) {
			gibsPart.SetActive(false);
		}
		this.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
