/*
 * Loads the scene named "game" as soon as this object starts.
 */
using UnityEngine;

public class Forwarder : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel("game");
    }
}
