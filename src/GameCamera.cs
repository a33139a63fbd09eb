using UnityEngine;

public class GameCamera : MonoBehaviour {

    [Header("IGNORE")]
	[SerializeField] private Transform playerTransform;

    [Header("Bounds of the camera (aim controls only)")]
    [SerializeField] private float rightMostX = 800.0f; 
    [SerializeField] private float leftMostX = -800.0f; 
    [SerializeField] private float upMostY = 500.0f; 
    [SerializeField] private float downMostY = -500.0f; 

	void Update () {
	}

	void LateUpdate () 
	{
	}

    /// <summary>
    /// Clamps the camera position into the rectangle bounded by leftMostX..rightMostX and
    /// downMostY..upMostY; z is left untouched.
    /// </summary>
    public void ReadjustPos() {
        // check if too much on the right
        if (transform.position.x > rightMostX) {
            transform.position = new Vector3(rightMostX, transform.position.y, transform.position.z);
        }

        // check if too much on the left
        if (transform.position.x < leftMostX) {
            transform.position = new Vector3(leftMostX, transform.position.y, transform.position.z);
        }

        // check if too much up
        if (transform.position.y > upMostY) {
            transform.position = new Vector3(transform.position.x, upMostY, transform.position.z);
        }

        // check if too much down
        if (transform.position.y < downMostY) {
            transform.position = new Vector3(transform.position.x, downMostY, transform.position.z);
        }
    }
}
