// Stand-in for the Unity engine: Input (idle unless the host presses the finger or a key), Touch, KeyCode and the immediate-mode GUI label.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public enum KeyCode { Escape = 27, Space = 32, B = 98, C = 99, V = 118, X = 120, Z = 122 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Stand-in-only host API: Press / Release (one finger, which is the first touch and the mouse's left button; a
    // change shows from the next frame on) and PressKey (a key is down during the next frame only).
    public static class Input
    {
        static bool s_Down;
        static Vector2 s_Position;
        static int s_BeganFrame, s_MovedFrame, s_EndedFrame = -1;
        static readonly Dictionary<KeyCode, int> s_KeyFrames = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition => s_Position;
        // The lifted finger is still a touch, Ended, in the frame after the release.
        public static int touchCount => s_Down || s_EndedFrame == Time.frameCount ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new System.IndexOutOfRangeException("Index out of bounds.");
            int f = Time.frameCount;
            var phase = !s_Down ? TouchPhase.Ended : f <= s_BeganFrame ? TouchPhase.Began : f == s_MovedFrame ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = s_Position, phase = phase };
        }
        public static bool GetMouseButton(int button) => button == 0 && s_Down;
        public static bool GetKeyDown(KeyCode key) => s_KeyFrames.TryGetValue(key, out var f) && f == Time.frameCount;
        public static float GetAxis(string axisName) => 0f;

        // The finger goes down at the screen point, or moves there if it is down.
        public static void Press(Vector2 position)
        {
            if (!s_Down) s_BeganFrame = Time.frameCount + 1;
            else if (position != s_Position) s_MovedFrame = Time.frameCount + 1;
            s_Down = true;
            s_Position = position;
        }
        public static void Release()
        {
            if (!s_Down) return;
            s_Down = false;
            s_EndedFrame = Time.frameCount + 1;
        }
        public static void PressKey(KeyCode key) => s_KeyFrames[key] = Time.frameCount + 1;

        internal static void ResetAll()
        {
            s_Down = false;
            s_Position = Vector2.zero;
            s_BeganFrame = s_MovedFrame = 0;
            s_EndedFrame = -1;
            s_KeyFrames.Clear();
        }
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
