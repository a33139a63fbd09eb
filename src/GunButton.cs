/*
 * Turns a tk2d UI item into a gun button that, when pressed, switches to its down colors and grows
 * slightly. When released, it shrinks back over 0.05 seconds and keeps the down colors until
 * FadeToUp blends them back. Two flags gate this sequence: pressing is true only between Press and
 * Release, while down stays true from Press until FadeToUp, so a released button cannot be pressed
 * again until FadeToUp has run. Listeners learn of presses and releases through onDown and onUp,
 * which pass the button itself.
 */
using System.Collections;
using UnityEngine;

public class GunButton : MonoBehaviour
{
    public int ID;

    public delegate void Down(GunButton gunBtn);
    public event Down onDown;

    public delegate void Up(GunButton gunBtn);
    public event Up onUp;

    [SerializeField]
    private tk2dSprite gunIcon;
    /// <summary>
    /// Up colors are captured from the serialized parts in Awake, so whatever colors are set in the
    /// editor become the up state.
    /// </summary>
    private Color gunIconColorUp;
    private Color gunIconColorDown = Color.white;
    
    [SerializeField]
    private tk2dSprite back;
    private Color backColorUp;
    private Color backColorDown = Color.white;
    
    [SerializeField]
    private tk2dTextMesh gunName;
    private Color gunNameColorUp;
    private Color gunNameColorDown = Color.black;

    /// <summary>
    /// Only x is recorded; every rescale here writes the same value to x and y and 1 to z.
    /// </summary>
    private float orgScale;

    private tk2dUIItem uiItem;

    private bool down;
    private bool pressing;

    private void Awake()
    {
        // initialise the up colors
        gunIconColorUp = gunIcon.color;
        backColorUp = back.color;
        gunNameColorUp = gunName.color;

        uiItem = GetComponent<tk2dUIItem>();
        // Falls back to a child when the UI item is not on this object itself.
        if (uiItem == null)
            uiItem = GetComponentInChildren<tk2dUIItem>();
        
        uiItem.OnDown += Press;
        // The lambda adapts the parameterless OnUp event to Release, so the click sound plays with
        // its default argument.
        uiItem.OnUp += () => Release();

        // record down the org scale for future references
        orgScale = transform.localScale.x;
    }

    public void Press()
    {
        if (!down && !pressing)
        {
            down = true;

            if (onDown != null)
                onDown(this);
        
            // Stopping by name only affects coroutines started by name, which is why every
            // coroutine here is started with a string.
            StopCoroutine("ReleaseScale");
            StopCoroutine("FadeToDownColor");
            StopCoroutine("FadeToUpColor");

            // change to down colors
            gunIcon.color = gunIconColorDown;
            back.color = backColorDown;
            gunName.color = gunNameColorDown;

            // make the button grow slightly
            transform.localScale = new Vector3(orgScale + 0.1f, orgScale + 0.1f, 1);

            pressing = true;
        }

    }

    public void Release(bool playSound = true)
    {
        if (down && pressing)
        {
            // Passing false releases the button silently.
            if (playSound)
                SoundManager.Instance.PlaySound("UI_Butten_20");

            if (onUp != null)
                onUp(this);

            StopCoroutine("ReleaseScale");
            StopCoroutine("FadeToDownColor");
            StopCoroutine("FadeToUpColor");
            StartCoroutine("ReleaseScale");

            pressing = false;
        }
    }

    /// <summary>
    /// Shrinks from orgScale + 0.1 back to orgScale over 0.05 seconds with smoothstep easing. The
    /// loop exits on elapsed time, so the last line snaps exactly to orgScale.
    /// </summary>
    private IEnumerator ReleaseScale()
    {
        float t = 0.0f;
        while (t < 0.05f)
        {
            float lerpValue = t / 0.05f;
            transform.localScale = Vector3.Lerp(
                new Vector3(orgScale + 0.1f, orgScale + 0.1f, 1),
                new Vector3(orgScale, orgScale, 1),
                Mathf.SmoothStep(0.0f, 1.0f, lerpValue));

            yield return null;
            t += Time.deltaTime;
        }

        transform.localScale = new Vector3(orgScale, orgScale, 1);
    }

    /// <summary>
    /// Blends all three parts from the up colors to the down colors over 0.2 seconds, then snaps to
    /// the exact down colors.
    /// </summary>
    private IEnumerator FadeToDownColor()
    {
        float t = 0.0f;
        while (t < 0.2f)
        {
            float lerpValue = t / 0.2f;
            gunIcon.color = Color.Lerp(gunIconColorUp, gunIconColorDown, Mathf.SmoothStep(0.0f, 1.0f, lerpValue));
            back.color = Color.Lerp(backColorUp, backColorDown, Mathf.SmoothStep(0.0f, 1.0f, lerpValue));
            gunName.color = Color.Lerp(gunNameColorUp, gunNameColorDown, Mathf.SmoothStep(0.0f, 1.0f, lerpValue));

            yield return null;
            t += Time.deltaTime;
        }

        gunIcon.color = gunIconColorDown;
        back.color = backColorDown;
        gunName.color = gunNameColorDown;
    }

    public void FadeToUp()
    {
        // Acts only on a pressed button. Clearing down lets Press work again once a Release has
        // also cleared pressing.
        if (down)
        {
            down = false;

            StopCoroutine("ReleaseScale");
            StopCoroutine("FadeToDownColor");
            StopCoroutine("FadeToUpColor");
            StartCoroutine("FadeToUpColor");
        }
    }

    /// <summary>
    /// Mirrors FadeToDownColor in the other direction. For example, at t = 0.1 lerpValue is 0.5,
    /// smoothstep gives 0.5, and each part sits halfway between its down and up colors.
    /// </summary>
    private IEnumerator FadeToUpColor()
    {
        float t = 0.0f;
        while (t < 0.2f)
        {
            float lerpValue = t / 0.2f;
            gunIcon.color = Color.Lerp(gunIconColorDown, gunIconColorUp, Mathf.SmoothStep(0.0f, 1.0f, lerpValue));
            back.color = Color.Lerp(backColorDown, backColorUp, Mathf.SmoothStep(0.0f, 1.0f, lerpValue));
            gunName.color = Color.Lerp(gunNameColorDown, gunNameColorUp, Mathf.SmoothStep(0.0f, 1.0f, lerpValue));

            yield return null;
            t += Time.deltaTime;
        }

        gunIcon.color = gunIconColorUp;
        back.color = backColorUp;
        gunName.color = gunNameColorUp;
    }
}
