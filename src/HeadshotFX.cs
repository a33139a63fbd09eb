/*
 * Moves a headshot text away with a random sideways speed and a vertical speed that changes at a
 * constant rate. Its alpha fades, and the object destroys itself after 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class HeadshotFX : MonoBehaviour
{
    private float ySpeed;
    private float xSpeed;

    [SerializeField]
    private tk2dTextMesh text;
    
    void Start()
    {
        // random the sideways speed
        xSpeed = Random.Range(-300, 300);

        ySpeed = -300;

        StartCoroutine(Appear());
    }

    void Update()
    {
        // Position is reduced by the speed, so the initial ySpeed of -300 moves the text toward
        // +y; adding 1000 per second reverses that after 0.3 seconds.
        transform.position -= new Vector3(xSpeed*Time.deltaTime, ySpeed*Time.deltaTime, 0);
        ySpeed += Time.deltaTime * 1000;
    }

    private IEnumerator Appear()
    {
        Vector3 orgPos = transform.position;
        
        float t = 0.0f;
        while (t < 0.5f)
        {
            float lerpValue = t/0.5f;
            // Alpha starts at 3 and reaches 1 only after two thirds of the fade, so the text stays
            // fully opaque for about 0.33 seconds.
            text.color = Color.Lerp(new Color(text.color.r, text.color.g, text.color.b, 3.0f), 
                                    new Color(text.color.r, text.color.g, text.color.b, 0.0f),
                                    lerpValue);

            yield return null;
            t += Time.deltaTime;
        }

        Destroy(gameObject);
    }
}
