/*
 * Slides this object from y 1200 to the origin over one second with SmoothStep easing. It then
 * snaps to the exact end, because the last frame may stop short.
 */
using UnityEngine;
using System.Collections;

public class GameOverCurtain : MonoBehaviour {

    public IEnumerator SwingDown() {
        float t = 0.0f;
        while (t < 1.0f) {
            float n = t / 1.0f;
            transform.position = Vector3.Lerp(new Vector3(0.0f, 1200.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), Mathf.SmoothStep(0.0f, 1.0f, n));
            yield return null;
            t += Time.deltaTime;
        }
        transform.position = new Vector3(0.0f, 0.0f, 0.0f); 
    }
}
