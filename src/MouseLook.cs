/*
 * Rotates the object from mouse movement each frame, around yaw, pitch or both depending on axes.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
		public enum RotationAxes
		{
				MouseXAndY = 0,
				MouseX = 1,
				MouseY = 2
		}

		public MouseLook.RotationAxes axes;
		public float sensitivityX = 15f;
		public float sensitivityY = 15f;
		public float minimumX = -360f;
		public float maximumX = 360f;
		public float minimumY = -60f;
		public float maximumY = 60f;
		private float rotationY;

		private void Start()
		{
				// Freezing a rigidbody's rotation stops physics from turning the object against
				// the mouse.
				if (this.rigidbody)
				{
						this.rigidbody.freezeRotation = true;
				}
		}

		private void Update()
		{
				if (this.axes == MouseLook.RotationAxes.MouseXAndY)
				{
						float rotationX = this.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * this.sensitivityX;
						// Pitch builds up in rotationY and is clamped to minimumY–maximumY, so
						// with the defaults the view never tilts past 60 degrees; yaw adds to the
						// current angle with no limit.
						this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
						this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
						// Pitch is negated because a positive X Euler angle tilts the view
						// downward.
						this.transform.localEulerAngles = new Vector3(-this.rotationY, rotationX, 0f);
				}
				else
				{
						if (this.axes == MouseLook.RotationAxes.MouseX)
						{
								this.transform.Rotate(0f, Input.GetAxis("Mouse X") * this.sensitivityX, 0f);
						}
						else
						{
								this.rotationY += Input.GetAxis("Mouse Y") * this.sensitivityY;
								this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
								this.transform.localEulerAngles = new Vector3(-this.rotationY, this.transform.localEulerAngles.y, 0f);
						}
				}
		}
}
