// Stand-in for the Unity engine: Debug (log lines go to the console; warnings and errors are prefixed).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string message)
        {
            string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.Out.WriteLine(prefix + message);
            Application.RaiseLog(message, type);
        }

        public static void Log(object message) => Write(LogType.Log, Text(message));
        public static void LogWarning(object message) => Write(LogType.Warning, Text(message));
        public static void LogError(object message) => Write(LogType.Error, Text(message));
        public static void LogException(Exception exception) => Write(LogType.Exception, Describe(exception));
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, Describe(exception));

        // The exception with its stack, without the reflection frames of the stand-in's message calls.
        static string Describe(Exception e)
        {
            var lines = new System.Collections.Generic.List<string>();
            foreach (var line in e.ToString().Split('\n'))
                if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_")) lines.Add(line.TrimEnd('\r'));
            return string.Join("\n", lines);
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
