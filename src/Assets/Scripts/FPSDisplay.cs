/*
 * On-screen frame timer that smooths frame time and draws milliseconds and FPS in the top-left
 * corner.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    private float deltaTime;

    private void Update()
    {
        // Exponential average with weight 0.1. For example, 0.016 s smoothed plus a 0.026 s frame
        // gives 0.017 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    private void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // Label height is 2% of screen height in integer math, so 1080 gives 21.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = Color.white;
        float msec = deltaTime * 1000f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
