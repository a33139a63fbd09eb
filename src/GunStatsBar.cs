/*
 * Animates a pair of stat bars whose x scales show two values as percentages, where 100 equals the
 * x scale barMAX had in Awake. Transit stores the targets and restarts the tween from whatever
 * scales the bars have at that moment, so an interrupted animation continues toward the new
 * targets without jumping.
 */
using System.Collections;
using UnityEngine;

public class GunStatsBar : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite bar;
    [SerializeField]
    private tk2dSprite barMAX;

    private float value;
    private float maxValue;
    private bool isUpgrade;

    private float barMaxScale;

    void Awake()
    {
        // Read once before any transit, so this stays the reference width for a value of 100.
        barMaxScale = barMAX.scale.x;
    }

    public void Transit(float newValue, float newMaxValue, bool isUpgrade)
    {
        // reset and memorize the new values
        StopCoroutine("C_Transit");

        this.value = newValue;
        this.maxValue = newMaxValue;
        this.isUpgrade = isUpgrade;

        StartCoroutine("C_Transit");
    }

    private IEnumerator C_Transit()
    {
        Vector3 barOrgScale = bar.scale;
        Vector3 barMAXOrgScale = barMAX.scale;

        float duration = 0.2f;
        // Upgrade transitions last 0.3 seconds instead of 0.2 and tint the bar amber; the bar
        // returns to white at the end.
        if (isUpgrade)
        {
            duration = 0.3f;
            bar.color = new Color(1, 0.7647059f, 0);
        }
        else
        {
            bar.color = Color.white;
        }

        float t = 0.0f;
        while (t < duration)
        {
            float lerpValue = t / duration;

            // For example, a value of 76 with barMaxScale 2 targets an x scale of 1.52.
            bar.scale = Vector3.Lerp(barOrgScale,
                                     new Vector3(value / 100 * barMaxScale, barOrgScale.y, barOrgScale.z),
                                     Mathf.SmoothStep(0.0f, 1.0f, lerpValue));

            barMAX.scale = Vector3.Lerp(barMAXOrgScale,
                                        new Vector3(maxValue / 100 * barMaxScale,
                                                    barMAXOrgScale.y,
                                                    barMAXOrgScale.z),
                                        Mathf.SmoothStep(0.0f, 1.0f, lerpValue));

            yield return null;
            t += Time.deltaTime;
        }

        bar.scale = new Vector3(value / 100 * barMaxScale, barOrgScale.y, barOrgScale.z);
        barMAX.scale = new Vector3(maxValue / 100 * barMaxScale, barMAXOrgScale.y, barMAXOrgScale.z);
        bar.color = Color.white;
    }
}
