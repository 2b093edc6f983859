// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath
// (read lazily on first use, written by Save() and Application.Quit()).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        /// <summary>
        /// Unity keeps PlayerPrefs in the platform's own store, such as the registry on Windows or
        /// a plist on macOS, while this stub reads and writes a JSON file of its own.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    // If the file is not valid JSON, the stub logs the exception and starts with
                    // no keys, and it skips any value that is not an integer, a float or a string.
                    try
                    {
                        JObject root;
                        using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(FilePath))) { DateParseHandling = DateParseHandling.None })
                            root = JObject.Load(reader);
                        foreach (var p in root.Properties())
                        {
                            switch (p.Value.Type)
                            {
                                case JTokenType.Integer: s_Values[p.Name] = (int)(long)p.Value; break;
                                case JTokenType.Float: s_Values[p.Name] = (float)(double)p.Value; break;
                                case JTokenType.String: s_Values[p.Name] = (string)p.Value; break;
                            }
                        }
                    }
                    catch (JsonException e) { Debug.LogException(e); }
                }
                return s_Values;
            }
        }

        internal static void ClearCache() { s_Values = null; }

        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            var o = new JObject();
            foreach (var kv in Values)
            {
                if (kv.Value is int i) o[kv.Key] = i;
                else if (kv.Value is float f) o[kv.Key] = new JValue((double)f);
                else o[kv.Key] = (string)kv.Value;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }
    }
}
