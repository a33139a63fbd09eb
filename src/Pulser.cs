/*
 * Plays a one-shot pulse on the object. It hides the sprite, waits waitTime, plays the named
 * sound, shows the sprite, then swells the scale to enlarge and back over about 0.16 seconds. When
 * toDestroy is set, it fades the sprite out after destroyAfter seconds and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class Pulser : MonoBehaviour {

    [SerializeField]
    private tk2dSprite sprite;
    [SerializeField]
    private string sound;
    [SerializeField]
    private float waitTime;
    [SerializeField]
    private float enlarge = 1.1f;
    [SerializeField]
    private bool toDestroy = true;
    [SerializeField]
    private float destroyAfter = 1f;

    public void Initialise() {
        gameObject.SetActive(true);
        // Stopping first makes a repeat call restart the pulse, instead of running two copies that
        // fight over scale and colour.
        StopCoroutine("Pulse");
        StartCoroutine("Pulse");
    }

    private IEnumerator Pulse() {
        if (sprite)
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);

        yield return new WaitForSeconds(waitTime);
        if (sound != string.Empty)
            SoundManager.Instance.PlaySound(sound);
        
        if (sprite)
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);

        for (float t = 0; t < 0.08f; t += Time.deltaTime) {
            float lerpVal = t / 0.08f;
            // SmoothStep eases both ends; when t is 0.04 the scale is halfway, 1.05 with the
            // default enlarge.
            transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(enlarge, enlarge, 1), Mathf.SmoothStep(0, 1, lerpVal));
            yield return null;
        }
        for (float t = 0; t < 0.08f; t += Time.deltaTime) {
            float lerpVal = t / 0.08f;
            transform.localScale = Vector3.Lerp(new Vector3(enlarge, enlarge, 1), new Vector3(1, 1, 1), Mathf.SmoothStep(0, 1, lerpVal));
            yield return null;
        }
        // Snaps to exact unit scale because both loops stop before lerpVal reaches 1.
        transform.localScale = new Vector3(1, 1, 1);

        if (toDestroy) {
            yield return new WaitForSeconds(destroyAfter);

            for (float t = 0; t < 0.1f; t += Time.deltaTime) {
                float lerpVal = t / 0.1f;
                if (sprite)
                    sprite.color = Color.Lerp(new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f), new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0), Mathf.SmoothStep(0, 1, lerpVal));
                yield return null;
            }
            gameObject.SetActive(false);
        }
    }
}
