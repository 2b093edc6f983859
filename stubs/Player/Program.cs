// Stand-in for the engine's player: boots the first scene, runs the frame loop and reads typed commands.
using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Opencoding.CommandHandlerSystem;

public static class Program
{
    const int FramesPerLine = 30;

    // No argument: boot to the menu. `ConsoleDemo`: the touch console's demo. A scene's name: boot and stop there
    // (e.g. `CinematicIntroScene` on a first run, to watch or skip the intro).
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "ConsoleDemo") BootConsoleDemo();
        else Boot(args.Length > 0 ? args[0] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line.Trim());
        }
        Application.Quit();
    }

    public static void Boot()
    {
        Boot(null);
    }

    // Boots the first scene and runs frames while the game needs no player: the loader's bar and, on a first run, the
    // intro cinematic, which ends by itself (at most 30 s); or until the scene named stopAt is active.
    public static void Boot(string stopAt)
    {
        SceneManager.BuildScenes = Scenes.Names;
        SceneManager.Builder = Scenes.Build;
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene " + scene.name + "]");
        SceneManager.LoadScene(Scenes.Names[0]);
        int frame = 0;
        string active;
        do
        {
            Engine.RunFrame();
            active = SceneManager.GetActiveScene().name;
        }
        while (++frame < 1800 && active != stopAt && (active == "InitScene" || active == "CinematicIntroScene"));
        Engine.RunFrames(FramesPerLine);
    }

    // The touch console's demo, a build of its one scene.
    public static void BootConsoleDemo()
    {
        SceneManager.BuildScenes = new[] { "ConsoleDemo" };
        SceneManager.Builder = name => { Scenes.BuildConsoleDemoScene(); return true; };
        SceneManager.LoadScene("ConsoleDemo");
        Engine.RunFrames(FramesPerLine);
    }

    // A line that throws is told as an error and the frames run on.
    public static void Execute(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (verb == "frames")
            {
                Engine.RunFrames(int.Parse(rest, CultureInfo.InvariantCulture));
                return;
            }
            if (verb == "tap") Tell(EventSystem.Tap(Named(rest)));
            else if (verb == "get") Get(rest);
            else if (verb == "press" && args.Length == 1) Tell(EventSystem.Press(Named(args[0])));
            else if (verb == "press") Input.Press(new Vector2(Number(args[0]), Number(args[1])));
            else if (verb == "release") EventSystem.Release();
            else if (verb == "drag") Tell(EventSystem.Drag(Named(args[0]), new Vector2(Number(args[1]), Number(args[2]))));
            else if (verb == "contact") Tell(Physics2D.Contact(Named(args[0]), Named(args[1]), args.Length > 2 && args[2] == "end"));
            else if (verb == "event")
            {
                // An animation event: the clip calls the method on the scripts of its Animator's object.
                GameObject go = Named(args[0]);
                if (go.GetComponent<Animator>() == null) throw new ArgumentException(args[0] + " holds no Animator");
                go.SendMessage(args[1]);
            }
            else if (verb == "key")
            {
                // The key is down during the next frame, e.g. `key Escape`.
                if (Enum.TryParse(rest, true, out KeyCode key)) Input.PressKey(key);
                else Console.WriteLine("No key " + rest + " (" + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")");
            }
            else CommandHandlers.Execute(line);
        }
        catch (Exception e)
        {
            if (e is IndexOutOfRangeException) Debug.LogError("Too few arguments: " + line);
            else Debug.LogError((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
        }
        Engine.RunFrames(FramesPerLine);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Tell(string problem)
    {
        if (problem != null) Console.WriteLine(problem);
    }

    // The active object of that name or path (`Parent/Child`).
    static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("No active object " + name);

    // Finds the component named by "Component.member" or "Component[ObjectName].member" (the one on the object of that
    // name): an active one, else an inactive one, as the inspector shows a closed panel too.
    static Component Find(string path, out string member)
    {
        int close = path.IndexOf(']');
        int dot = close < 0 ? path.LastIndexOf('.') : path.IndexOf('.', close);
        member = dot < 0 ? "" : path.Substring(dot + 1);
        string typeName = dot < 0 ? path : path.Substring(0, dot), objectName = null;
        int open = typeName.IndexOf('[');
        if (open > 0 && typeName.EndsWith("]"))
        {
            objectName = typeName.Substring(open + 1, typeName.Length - open - 2);
            typeName = typeName.Substring(0, open);
        }
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.Name == typeName || t.FullName == typeName));
        Component found = null;
        for (int pass = 0; type != null && found == null && pass < 2; pass++)
            found = UnityEngine.Object.FindObjectsOfType(type, pass == 1).Cast<Component>()
                .FirstOrDefault(c => objectName == null || c.gameObject.name == objectName);
        if (found == null) Console.WriteLine("No " + typeName + (objectName == null ? "" : " on " + objectName));
        return found;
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
        // A method that returns nothing only does something: it is no value to read.
        if (method != null && method.ReturnType == typeof(void)) method = null;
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
}
