/*
 * Drives a full-screen black sprite that fades away when a scene starts and fades back to opaque
 * before another level loads. Awake publishes the static instance and shows the sprite. Start
 * reveals the scene unless startLater is set, in which case FadeIn must be called later. TransitTo
 * latches goingElsewhere so repeat calls are ignored, and the covering coroutine loads a level
 * only while that flag is set, which is why FadeInWithoutTransiting darkens without loading.
 */
using UnityEngine;
using System.Collections;

public class Fader : MonoBehaviour
{
    private static Fader instance;
    
    [SerializeField]
    private tk2dSprite sprite;

    public bool blockFadeIn = false;

    [SerializeField]
    private bool startLater = false;

    private bool goingElsewhere = false;
    
    void Awake()
    {
        // Time scale is reset because both fades wait on fixed updates, which do not run while
        // time is paused.
        Time.timeScale = 1;
        instance = this;
        sprite.gameObject.SetActive(true);
    }

    void Start()
    {
        if (!startLater)
            FadeIn();
    }

    public static Fader Instance
    {
        get { return instance; }
    }

    public void FadeIn()
    {
        StartCoroutine(FadeOut());
    }

    public void TransitTo(string levelName)
    {
        if (!goingElsewhere)
        {
            goingElsewhere = true;

            Time.timeScale = 1;
            StartCoroutine(FadeIn(levelName));
        }
    }
    
    public void FadeInWithoutTransiting()
    {
        StartCoroutine(FadeIn(string.Empty));
    }

    private IEnumerator FadeIn(string levelName)
    {
        sprite.gameObject.SetActive(true);

        float alpha = 0.0f;

        // Alpha rises by 0.05 per fixed step, about 20 steps from clear to black, and is then set
        // to exactly 1.
        while (alpha < 1f)
        {
            sprite.color = new Color(0, 0, 0, alpha);
            yield return new WaitForFixedUpdate();
            alpha += 0.05f;
        }

        sprite.color = new Color(0, 0, 0, 1);

        if (goingElsewhere)
            Application.LoadLevel(levelName);
    }

    private IEnumerator FadeOut()
    {
        sprite.gameObject.SetActive(true);

        float alpha = 1f;

        while (alpha > 0f)
        {
            sprite.color = new Color(0, 0, 0, alpha);
            yield return new WaitForFixedUpdate();
            alpha -= 0.05f;
        }

        sprite.color = new Color(0, 0, 0, 0);
        sprite.gameObject.SetActive(false);
    }
}
