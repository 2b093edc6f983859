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
        public override string ToString() => text;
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

        /// <summary>
        /// Any type that TextAsset cannot be cast to comes back as null here, unlike Unity, which
        /// also loads textures, prefabs and other asset types from a Resources folder.
        /// </summary>
        public static T Load<T>(string path) where T : Object => LoadText(path) as T;
    }
}
