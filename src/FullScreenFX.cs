/*
 * Draws a tinted texture over the whole screen with the immediate-mode GUI. When fading, it blends
 * from startColor to endColor over duration seconds, then destroys itself one second after the
 * fade ends. SetIntensity must run before Start copies startColor into currentColor. StartFading
 * starts a fade later for effects that do not fade from the start.
 */
using UnityEngine;

public class FullScreenFX : MonoBehaviour
{
    [SerializeField]
    Texture bloodTexture;

    float fadeStartTime;
    [SerializeField] Color startColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    [SerializeField] Color endColor = new Color(1.0f, 0.0f, 0.0f, 0.0f);
    Color currentColor;
    [SerializeField] float duration = 1.0f;
    [SerializeField]
    bool randScale;
    [SerializeField]
    bool fadeFromStart;
    float screenWidth;
    float screenHeight;

    public void SetIntensity(float intensity) {
        startColor = new Color(startColor.r, startColor.g, startColor.b, intensity);
        // Weaker effects fade faster. Intensity 0.5 scales duration by 0.55, and 1.0 scales it by
        // 0.9. Repeated calls compound.
        duration *= (intensity * 0.7f + 0.2f);        
    }
    void Start()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        if (randScale)
        {
            screenWidth += Random.Range(0, screenWidth / 10.0f);
            screenHeight += Random.Range(0, screenHeight / 10.0f);
        }

        fadeStartTime = Time.time;
        currentColor = startColor;
        if (fadeFromStart)
        {
            GameObject.Destroy(gameObject, duration + 1.0f);
        }
    }

    void OnGUI()
    {
        GUI.depth = -1;
        GUI.color = currentColor;
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), bloodTexture);
    }

    public void StartFading()
    {
        fadeStartTime = Time.time;
        fadeFromStart = true;

        GameObject.Destroy(gameObject, duration + 1.0f);
    }

    void Update()
    {
        if (fadeFromStart)
        {
            currentColor = Color.Lerp(startColor, endColor, (Time.time - fadeStartTime) / duration);
        }
    }
}
