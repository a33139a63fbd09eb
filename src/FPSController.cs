using UnityEngine;

/// <summary>
/// Turns the view (this transform, which is or holds the FPS camera) by the aim drag, and sways it
/// by noiseX/noiseY. Yaw and pitch are kept here, not read back from localEulerAngles, which wraps
/// to 0..360 and would defeat the clamp.
/// </summary>
public class FPSController : MonoBehaviour {
	public float noiseX;
	public float noiseY;

	[SerializeField] float sensitivity = 5f; // degrees per unit of aim
	[SerializeField] float maxPitch = 60f;
	[SerializeField] float swayDegrees = 10f; // degrees of sway per unit of noise
	[SerializeField] float swaySpeed = 1f;

	float yaw;
	float pitch;
	float swayX;
	float swayY;

	void Start() {
		Vector3 angles = transform.localEulerAngles;
		yaw = angles.y;
		// localEulerAngles.x is 0..360 and positive looks down, e.g. 350 is 10 degrees up.
		pitch = angles.x > 180f ? 360f - angles.x : -angles.x;
	}

	void Update() {
		// A slow figure of eight: e.g. noise 0.1 sways up to 1 degree each way.
		float t = Time.time * swaySpeed;
		swayX = noiseX * swayDegrees * Mathf.Sin(t);
		swayY = noiseY * swayDegrees * Mathf.Sin(t * 2f);
		Apply();
	}

	/// <summary>
	/// x turns right, y looks up.
	/// </summary>
	public void Aim(Vector2 amount) {
		yaw += amount.x * sensitivity;
		pitch = Mathf.Clamp(pitch + amount.y * sensitivity, -maxPitch, maxPitch);
		Apply();
	}

	void Apply() {
		transform.localEulerAngles = new Vector3(-(pitch + swayY), yaw + swayX, 0f);
	}
}
