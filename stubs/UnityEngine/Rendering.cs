// Stand-in for the Unity engine: renderers, sprites, textures, materials, meshes, lights and gradients (plain value holders; nothing is drawn; a texture encodes as a blank PNG).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;
        // Each renderer starts with its own material; copies made by Instantiate share it, as a scene's renderers share theirs.
        public Material sharedMaterial = new Material((Shader)null);

        // Without art, a renderer's bounds are its sprite's bounds (or a point) placed by the transform.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // Visible when enabled, active and inside the view of an enabled camera.
        public bool isVisible => IsSeenBy(Camera.AllEnabled().ConvertAll(GeometryUtility.CalculateFrustumPlanes));

        // Seen through one of the cameras' view planes.
        internal bool IsSeenBy(List<Plane[]> views)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            foreach (var planes in views)
                if (GeometryUtility.TestPlanesAABB(planes, bounds)) return true;
            return false;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Bounds bounds;

        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void UploadMeshData(bool markNoLongerReadable) { }
    }

    public class Sprite : Object
    {
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit;

        // Local bounds in world units; the pivot (in pixels) is the origin.
        internal Bounds bounds => new Bounds((m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0.2f));

        // pivot is given relative to the rectangle (0..1).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit };
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // Nothing is drawn, so there are no screen pixels to read.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
    }

    public static class ImageConversion
    {
        // An 8-bit RGB PNG of the texture's size; nothing is drawn, so its pixels are blank (black).
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var rows = new byte[(1 + 3 * tex.width) * tex.height]; // each row: filter 0, then its pixels
            var idat = new MemoryStream();
            using (var zlib = new ZLibStream(idat, CompressionLevel.Fastest)) zlib.Write(rows, 0, rows.Length);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, tex.width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), tex.height);
            header[8] = 8; // bits a channel
            header[9] = 2; // colour type: RGB
            var png = new MemoryStream();
            var writer = new BinaryWriter(png);
            writer.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(writer, "IHDR", header);
            Chunk(writer, "IDAT", idat.ToArray());
            Chunk(writer, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Length, type, data and the CRC-32 of type and data (numbers big-endian).
        static void Chunk(BinaryWriter png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BinaryPrimitives.ReverseEndianness(data.Length));
            png.Write(body);
            png.Write(BinaryPrimitives.ReverseEndianness(Crc32.HashToUInt32(body)));
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        public Material(Shader shader) { }

        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey { color = Color.white }, new GradientColorKey { color = Color.white, time = 1f } };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey { alpha = 1f }, new GradientAlphaKey { alpha = 1f, time = 1f } };

        // Linear blend between the keys on each side of time.
        public Color Evaluate(float time)
        {
            Color c = Blend(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time, Color.white);
            c.a = Blend(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(0, 0, 0, alphaKeys[i].alpha), time, Color.white).a;
            return c;
        }

        static Color Blend(int n, Func<int, float> t, Func<int, Color> c, float time, Color fallback)
        {
            if (n == 0) return fallback;
            if (time <= t(0)) return c(0);
            for (int i = 1; i < n; i++)
                if (time <= t(i)) return Color.Lerp(c(i - 1), c(i), (time - t(i - 1)) / Math.Max(1e-6f, t(i) - t(i - 1)));
            return c(n - 1);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}
