/*
 * Draws frame time and smoothed fps in the top-left corner through immediate-mode GUI, and
 * survives scene loads. The defend flag gates drawing, sampling and persistence alike.
 */
using Logic;
using Opencoding.Console;
using UnityEngine;

public class FPS_Controller : MonoBehaviour
{
    public bool defend = true;
    private float deltaTime;
    private void OnGUI()
    {
        if (defend)
        {
            int width = Screen.width, height = Screen.height;
            GUIStyle style = new GUIStyle();
            Rect rect = new Rect(0, 0, width, height * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            // Integer math on screen height, e.g. 1080 gives font size 64.
            style.fontSize = height * 6 / 100;
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(rect, text, style);
        }
    }

    private void Update()
    {
        if (defend)
        {
            // Unscaled time keeps the reading independent of Time.timeScale; each frame moves the
            // average a tenth toward the latest frame.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        }
    }


    private void Awake()
    {
        if (defend)
        {
            // Checked only once in Awake, so setting defend later does not change persistence.
            DontDestroyOnLoad(this);
        }
    }
}
