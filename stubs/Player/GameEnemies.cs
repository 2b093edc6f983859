// Stand-in for the engine's scene file GameScene, enemy side: spawners, grids and the ship and stickman prefabs.
using UnityEngine;

public static partial class Scenes
{
    static void BuildEnemySide(Transform root, ReferencesHolder refs)
    {
    }
}
