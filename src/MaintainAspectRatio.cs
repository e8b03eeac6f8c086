/*
 * Letterboxes or pillarboxes the camera's viewport so the visible area keeps a 16:9 ratio. This
 * runs once at Start and again whenever Adjust is called. The camera must be on the same object.
 */
using UnityEngine;

public class MaintainAspectRatio : MonoBehaviour
{
    private void Start() {
        Adjust();
    }

    public void Adjust() {
        float targetAspect = 16.0f / 9.0f;

        float windowAspect = (float) Screen.width / (float) Screen.height;

        // Below 1 the window is narrower than 16:9. A 4:3 window gives 1.333 / 1.778 = 0.75, so
        // the viewport is full width and 0.75 high, with y = 0.125 leaving equal bars at the top
        // and bottom.
        float scaleHeight = windowAspect / targetAspect;

        Camera camera = GetComponent<Camera>();

        if (scaleHeight < 1.0f)
        {
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;
            camera.rect = rect;
        } else {
            // Wider windows get bars at the sides: 2560x1080 gives scaleHeight 1.333, a width of
            // 0.75 and x = 0.125.
            float scaleWidth = 1.0f / scaleHeight;
            Rect rect = camera.rect;
            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }
    }
}
