/*
 * Fades every tk2d sprite and text mesh under this object from transparent to its own editor color
 * each time the object is enabled. Awake stores the original colors in arrays parallel to the
 * component arrays, so the fade always targets those colors and not whatever alpha is currently
 * shown. The fade lasts 0.5 seconds with smoothstep easing, and then every component is snapped to
 * its stored color.
 */
using System.Collections;
using UnityEngine;

public class Popout : MonoBehaviour
{
    [SerializeField]
    private float time;

    private tk2dTextMesh[] texts;
    private Color[] textsColor;

    private tk2dSprite[] sprites;
    private Color[] spritesColor;

    void Awake()
    {
        // GetComponentsInChildren includes this object's own components and, by default, skips
        // inactive children, which are then never faded.
        sprites = GetComponentsInChildren<tk2dSprite>();
        spritesColor = new Color[sprites.Length];
        for (int i = 0; i < sprites.Length; i++)
        {
            spritesColor[i] = sprites[i].color;
        }

        texts = GetComponentsInChildren<tk2dTextMesh>();
        textsColor = new Color[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            textsColor[i] = texts[i].color;
        }
    }

    void OnEnable()
    {
        // OnEnable runs on each activation, so re-enabling the object replays the fade.
        StartCoroutine(Appear());
    }

    private IEnumerator Appear()
    {
        float t = 0.0f;

        while (t < 0.5f)
        {
            // At t = 0.25 the easing gives 0.5, so each part shows half its original alpha.
            float lerpVal = t / 0.5f;

            // fade in all the texts
            for (int i = 0; i < texts.Length; i++)
            {
                Color originalColor = textsColor[i];
                
                texts[i].color = Color.Lerp(new Color(originalColor.r, originalColor.g, originalColor.b, 0f), 
                                       new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a),
                                       Mathf.SmoothStep(0.0f, 1.0f, lerpVal));
            }

            // fade in all the sprites
            for (int i = 0; i < sprites.Length; i++)
            {
                Color originalColor = spritesColor[i];

                sprites[i].color = Color.Lerp(new Color(originalColor.r, originalColor.g, originalColor.b, 0f),
                                       new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a),
                                       Mathf.SmoothStep(0.0f, 1.0f, lerpVal));
            }

            yield return null;
            t += Time.deltaTime;
        }

        // The loop ends on elapsed time, so the stored colors are reapplied exactly.
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].color = textsColor[i];
        }
        
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = spritesColor[i];
        }

    }
}
