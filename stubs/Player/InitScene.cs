// Stand-in for the engine's scene file InitScene: the persistent managers and the loader.
using UnityEngine;

public static partial class Scenes
{
    static void BuildInitScene()
    {
        Add<GameBalance>("GameBalance");
    }
}
