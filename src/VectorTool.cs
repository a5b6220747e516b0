/*
 * Converts a world position into coordinates relative to the screen centre in canvas units. The
 * main camera gives screen pixels, the screen centre is subtracted, and the result is divided by
 * the x scale of the object named "Canvas".
 */
using UnityEngine;

public class VectorTool {
    /// <summary>
    /// The screen centre is captured when the class is first used and is not read again.
    /// </summary>
    private static float screenX = Screen.width / 2f;
    private static float screenY = Screen.height / 2f;
    private static float canvasScale = 0;

    public static Vector3 WorldToScreen(Vector3 vec) {
        // 0 means the scale has not been looked up yet. The lookup needs an object named "Canvas"
        // in the scene.
        if (canvasScale == 0) {
            canvasScale = GameObject.Find("Canvas").transform.localScale.x;
        }

        Vector3 v = Camera.main.WorldToScreenPoint(vec);

        float x = v.x - screenX;
        float y = v.y - screenY;

        // For example, on a 1080x1920 screen with canvas scale 0.5, screen pixel (540, 960) maps
        // to (0, 0) and pixel (640, 960) maps to (200, 0).
        return new Vector3(x, y, 0) / canvasScale;
    }
}
