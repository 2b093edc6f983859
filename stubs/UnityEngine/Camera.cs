// Stand-in for the Unity engine: Camera (orthographic projection maths from its transform), Screen, ScreenCapture and GeometryUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first enabled camera tagged MainCamera in the loaded scenes.
        public static Camera main
        {
            get
            {
                foreach (var cam in AllEnabled())
                    if (cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        internal static List<Camera> AllEnabled()
        {
            var list = new List<Camera>();
            foreach (var cam in FindObjectsOfType<Camera>())
                if (cam.enabled) list.Add(cam);
            return list;
        }

        // Every camera draws to the whole screen.
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // Every camera is projected orthographically (the game is 2D).
        // Camera-local point (x right, y up, z forward) to the viewport (0..1 across the view, z kept).
        Vector3 LocalToViewport(Vector3 local)
        {
            float halfH = orthographicSize, halfW = halfH * aspect;
            return new Vector3(local.x / (2f * halfW) + 0.5f, local.y / (2f * halfH) + 0.5f, local.z);
        }

        Vector3 ViewportToLocal(Vector3 v)
        {
            float halfH = orthographicSize, halfW = halfH * aspect;
            return new Vector3((v.x - 0.5f) * 2f * halfW, (v.y - 0.5f) * 2f * halfH, v.z);
        }

        Vector3 WorldToViewportPoint(Vector3 position) => LocalToViewport(Quaternion.Inverse(transform.rotation) * (position - transform.position));
        public Vector3 ViewportToWorldPoint(Vector3 position) => transform.rotation * ViewportToLocal(position) + transform.position;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // A fixed 1920 x 1080 landscape screen.
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class ScreenCapture
    {
        // Nothing is drawn, so a capture is a blank screen-sized texture.
        public static Texture2D CaptureScreenshotAsTexture() => CaptureScreenshotAsTexture(1);
        public static Texture2D CaptureScreenshotAsTexture(int superSize)
        {
            int s = superSize < 1 ? 1 : superSize;
            return new Texture2D(Screen.width * s, Screen.height * s, TextureFormat.RGB24, false);
        }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near (0.3) and far (1000) planes of the camera's view volume, normals pointing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var t = camera.transform;
            Vector3 pos = t.position, right = t.right, up = t.up, fwd = t.forward;
            const float n = 0.3f, f = 1000f;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(right, pos - right * w), new Plane(-right, pos + right * w),
                new Plane(up, pos - up * h), new Plane(-up, pos + up * h),
                new Plane(fwd, pos + fwd * n), new Plane(-fwd, pos + fwd * f)
            };
        }

        // True unless the box lies wholly outside one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (var p in planes)
            {
                Vector3 nrm = p.normal;
                float r = e.x * Mathf.Abs(nrm.x) + e.y * Mathf.Abs(nrm.y) + e.z * Mathf.Abs(nrm.z);
                if (p.GetDistanceToPoint(c) + r < 0f) return false;
            }
            return true;
        }
    }
}
