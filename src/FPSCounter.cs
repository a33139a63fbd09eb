/*
 * Requests a 60 FPS target and draws the smoothed frame rate as an integer in the top-left corner.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	void Start()
	{
		Application.targetFrameRate = 60;
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, 100, 100), ((int)(1.0f/Time.smoothDeltaTime)).ToString());
	}
}
