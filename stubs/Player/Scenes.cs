// Stand-in for the engine's scene files: builds each scene the game loads from the project's own components
// (the root objects a scene would hold and the references their code reads; no art, no layout).
using UnityEngine;

public static partial class Scenes
{
    public static readonly string[] Names = { "InitScene", "CinematicIntroScene", "MainScene", "GameScene" };

    public static bool Build(string name)
    {
        switch (name)
        {
            case "InitScene": BuildInitScene(); return true;
            case "CinematicIntroScene": BuildCinematicIntroScene(); return true;
            case "MainScene": BuildMainScene(); return true;
            case "GameScene": BuildGameScene(); return true;
        }
        return false;
    }

    // A new object, under parent when one is given.
    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    // A new object holding one component.
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    // A new UI object (with a RectTransform).
    public static RectTransform Ui(string name, Transform parent = null)
    {
        return Obj(name, parent).AddComponent<RectTransform>();
    }

    public static TextAsset Text(string path)
    {
        return Resources.Load<TextAsset>(path);
    }
}
