// Stand-in for the Unity engine: Resources and TextAsset. Load reads the files under <output>/Resources/
// (path without extension, any extension: .json, .txt, .bytes ...) as TextAssets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public string text
        {
            get
            {
                var b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public byte[] bytes => (byte[])m_Bytes.Clone();
        public long dataSize => m_Bytes.Length;
        public override string ToString() => text;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, TextAsset> s_Loaded = new Dictionary<string, TextAsset>();

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            var stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")) return f;
            return null;
        }

        static TextAsset LoadText(string path)
        {
            if (path == null) return null;
            if (s_Loaded.TryGetValue(path, out var cached) && cached) return cached;
            var file = FindFile(path);
            if (file == null) return null;
            var ta = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            s_Loaded[path] = ta;
            return ta;
        }

        public static Object Load(string path) => LoadText(path);
        public static T Load<T>(string path) where T : Object => LoadText(path) as T;
        public static Object Load(string path, Type systemTypeInstance) => systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) ? LoadText(path) : null;

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Complete();
            return r;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var list = new List<Object>();
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return list.ToArray();
            var dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) return list.ToArray();
            foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                if (f.EndsWith(".meta")) continue;
                var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                var ta = LoadText(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length));
                if (ta != null) list.Add(ta);
            }
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
