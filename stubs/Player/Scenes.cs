// Stand-in for the engine's scene files: builds each scene the game loads from the project's own components.
using UnityEngine;

public static class Scenes
{
    public static readonly string[] Names = { "InitScene", "CinematicIntroScene", "MainScene", "GameScene" };

    public static bool Build(string name)
    {
        switch (name)
        {
            case "InitScene": BuildInitScene(); return true;
        }
        return false;
    }

    static void BuildInitScene()
    {
        new GameObject("GameBalance").AddComponent<GameBalance>();
    }
}
