// Stand-in for the engine's scene file MainScene: the main menu, campaign map, shop and reward screens.
using UnityEngine;

public static partial class Scenes
{
    static void BuildMainScene()
    {
    }
}
