// Stand-in for 2D Toolkit's camera: it sits beside an orthographic Camera that maps screen pixels one
// to one onto the UI's world units.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    /// <summary>Through the first active tk2dCamera in the scene, or straight across when there is none.</summary>
    internal static Vector3 ScreenToWorld(Vector2 screenPoint)
    {
        foreach (GameObject go in Host.Objects)
        {
            tk2dCamera ui = go.GetComponent<tk2dCamera>();
            if (ui != null && go.activeInHierarchy && ui.camera != null)
                return ui.camera.ScreenToWorldPoint(screenPoint);
        }
        return new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0f);
    }
}
