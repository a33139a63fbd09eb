/*
 * Shows random hints in a text mesh with a typewriter effect: Start runs one endless coroutine
 * that picks a hint, reveals it one character every 0.04 seconds, then holds it 8 seconds.
 */
using UnityEngine;
using System.Collections;

public class HintMessage : MonoBehaviour {

	[SerializeField][Header("Ignore")]
	tk2dTextMesh hintText;

	[Header("Hint Messages (hints should apply to both aim and noaim)")]
	[SerializeField]
	string[] hintMessages;

	string currMessage;


	void Start(){
		StartCoroutine (ReadHint ());
	}

	IEnumerator ReadHint(){

		int prevSelectedIdx = -1;

		while (true) {

			// Select Message
			int selectedIdx = UnityEngine.Random.Range(0, hintMessages.Length);
			// The length check stops this loop from spinning forever when only one hint exists.
			while (hintMessages.Length > 1 && selectedIdx == prevSelectedIdx) {
				selectedIdx = UnityEngine.Random.Range (0, hintMessages.Length);
			}
			prevSelectedIdx = selectedIdx;

			currMessage = hintMessages [selectedIdx];

			// Read Out the hints
			int messageLength = currMessage.Length;

			// Counting to the length inclusive ends on the full text; a 5-character hint shows 6
			// steps, from empty to whole.
			for (int i = 0; i <= messageLength; i++) {
				hintText.text = currMessage.Substring(0, i);
				yield return new WaitForSeconds (0.04f);

			}
				
			// Wait before starting next hint
			yield return new WaitForSeconds (8f);

		} // end while

	} // end ReadHint



}
