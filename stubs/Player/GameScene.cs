// Stand-in for the engine's scene file GameScene: the battle.
using UnityEngine;

public static partial class Scenes
{
    static void BuildGameScene()
    {
    }
}
