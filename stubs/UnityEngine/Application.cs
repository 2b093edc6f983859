// Stand-in for the Unity engine: Application (persistentDataPath, OpenURL logged; Quit sends OnApplicationQuit and saves PlayerPrefs) and ThreadPriority.
// Stand-in-only: persistentDataPath has a public setter (tests point it at a temporary folder; setting it drops the
// in-memory PlayerPrefs so they are read again from the new folder). Default: $PERSISTENT_DATA_PATH, else
// <LocalApplicationData>/unity-standin.
using System;
using System.IO;

namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        static string s_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    var env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set
            {
                s_PersistentDataPath = value;
                PlayerPrefs.ClearCache();
            }
        }
        public static string version { get; set; } = "1.0";
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            Engine.SendToScripts("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
