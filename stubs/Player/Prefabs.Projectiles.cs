// Stand-in for the engine's prefab assets: the projectiles of the catapult's catalogue.
using UnityEngine;

public static partial class Scenes
{
    public static GameObject[] ProjectilePrefabs()
    {
        return new GameObject[0];
    }
}
