/*
 * Moves a scan-line sprite upward at a random speed. Once past y 500, it wraps to y -500 with a
 * new random speed, height and transparency.
 */
using UnityEngine;

public class ScanLine : MonoBehaviour 
{
	float ySpeed;
	[SerializeField] tk2dSprite sprite;
	
	void Start()
	{
		Randomise();
	}
	
	void Update()
	{
		transform.position += new Vector3(0f, ySpeed * Time.deltaTime, 0f);
		if (transform.position.y > 500f) {
			transform.position = new Vector3(0f, -500f, 50f);
			Randomise();
		}
	}
	
	void Randomise()
	{
		ySpeed = Random.Range(50f, 300f);
		sprite.scale = new Vector3(
				sprite.scale.x, 
				Random.Range(0.05f, 0.8f),
				1f);
		sprite.color = new Color(1f, 1f, 1f, Random.Range(0f, 0.3f));
	}
	
	
}
