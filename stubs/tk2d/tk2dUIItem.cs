// Stand-in for 2D Toolkit's UI item and camera: a touch that begins over the item's 2D collider on
// the UI layer (5) raises OnDown; when that finger lifts, OnUp. The screen point is mapped into the
// world through the scene's tk2dCamera.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    const int UILayerMask = 1 << 5;

    public event Action OnDown;
    public event Action OnUp;

    int finger = -1;

    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began && finger < 0 && Hit(t.position))
            {
                finger = t.fingerId;
                if (OnDown != null)
                    OnDown();
            }
            else if ((t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) && t.fingerId == finger)
            {
                finger = -1;
                if (OnUp != null)
                    OnUp();
            }
        }
    }

    void OnDisable() { finger = -1; }

    bool Hit(Vector2 screenPoint)
    {
        Vector3 world = tk2dCamera.ScreenToWorld(screenPoint);
        RaycastHit2D hit = Physics2D.Raycast(world, Vector2.zero, 1000f, UILayerMask);
        return hit.collider != null && hit.collider.gameObject == gameObject;
    }
}
