// Stand-in for the Unity engine: Input (idle unless the host sets the mouse or a key press), Touch, KeyCode and the immediate-mode GUI label.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

    public enum KeyCode { Escape = 27, Space = 32, B = 98, C = 99, V = 118, X = 120, Z = 122 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Stand-in-only host API: SetMouse and PressKey (a key is down during the next frame only).
    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static bool s_LeftButton;
        static readonly Dictionary<KeyCode, int> s_KeyFrames = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
        public static bool GetMouseButton(int button) => button == 0 && s_LeftButton;
        public static bool GetKeyDown(KeyCode key) => s_KeyFrames.TryGetValue(key, out var f) && f == Time.frameCount;
        public static float GetAxis(string axisName) => 0f;

        public static void SetMouse(Vector3 position, bool leftButton)
        {
            mousePosition = position;
            s_LeftButton = leftButton;
        }
        public static void PressKey(KeyCode key) => s_KeyFrames[key] = Time.frameCount + 1;
    }

    public enum TextAnchor { UpperLeft = 0 }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Nothing is drawn.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    // There is no Java runtime here: asking a Java class for anything fails as it does off-device.
    public class AndroidJavaClass : System.IDisposable
    {
        readonly string m_ClassName;
        public AndroidJavaClass(string className) { m_ClassName = className; }
        public T GetStatic<T>(string fieldName) => throw new System.NotSupportedException("No Java runtime for " + m_ClassName + "." + fieldName);
        public void Dispose() { }
    }
}
