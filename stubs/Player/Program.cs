// Stand-in for the engine's player: boots the first scene, runs the frame loop and reads typed commands.
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Opencoding.CommandHandlerSystem;

public static class Program
{
    const int FramesPerLine = 30;

    public static void Main(string[] args)
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line.Trim());
        }
        Application.Quit();
    }

    public static void Boot()
    {
        SceneManager.BuildScenes = Scenes.Names;
        SceneManager.Builder = Scenes.Build;
        SceneManager.LoadScene(Scenes.Names[0]);
        Engine.RunFrames(FramesPerLine);
    }

    public static void Execute(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        if (verb == "frames")
        {
            Engine.RunFrames(int.Parse(rest, CultureInfo.InvariantCulture));
            return;
        }
        if (verb == "tap") Tap(rest);
        else if (verb == "get") Get(rest);
        else CommandHandlers.Execute(line);
        Engine.RunFrames(FramesPerLine);
    }

    // Finds the active component whose class is named by "Component.member".
    static Component Find(string path, out string member)
    {
        int dot = path.LastIndexOf('.');
        member = dot < 0 ? "" : path.Substring(dot + 1);
        string typeName = dot < 0 ? path : path.Substring(0, dot);
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.Name == typeName || t.FullName == typeName));
        Component found = type == null ? null : UnityEngine.Object.FindObjectOfType(type) as Component;
        if (found == null) Console.WriteLine("No active " + typeName);
        return found;
    }

    static void Tap(string rest)
    {
        string[] parts = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) { Console.WriteLine("tap Component.Method [argument]"); return; }
        Component target = Find(parts[0], out string name);
        if (target == null) return;
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
        if (method == null) { Console.WriteLine("No public method " + name + " on " + target.GetType().Name); return; }
        object[] arguments = parts.Length > 1 ? new[] { Convert(parts[1], method.GetParameters()[0].ParameterType) } : new object[0];
        method.Invoke(target, arguments);
    }

    static void Get(string rest)
    {
        Component target = Find(rest, out string name);
        if (target == null) return;
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        Type type = target.GetType();
        object value;
        FieldInfo field = type.GetField(name, flags);
        PropertyInfo property = field == null ? type.GetProperty(name, flags) : null;
        MethodInfo method = field == null && property == null ? type.GetMethod(name, flags, null, Type.EmptyTypes, null) : null;
        if (field != null) value = field.GetValue(target);
        else if (property != null) value = property.GetValue(target);
        else if (method != null) value = method.Invoke(target, null);
        else { Console.WriteLine("No member " + name + " on " + type.Name); return; }
        Console.WriteLine(rest + " = " + Show(value));
    }

    static string Show(object value)
    {
        if (value is Array array) return "[" + string.Join(", ", array.Cast<object>().Select(Show)) + "]";
        return value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "null";
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(bool) && (text == "0" || text == "1")) return text == "1";
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
