/*
 * Waits 2.5 seconds after the scene starts, then asks the shared Fader to cover the screen and
 * load the level named in the inspector.
 */
using UnityEngine;
using System.Collections;

public class FadeForwarder : MonoBehaviour
{
    [SerializeField]
    private string levelName;
    
    void Start()
    {
        StartCoroutine(FadeAfterSomeTime());
    }

    private IEnumerator FadeAfterSomeTime()
    {
        yield return new WaitForSeconds(2.5f);
        Fader.Instance.TransitTo(levelName);
    }
}
