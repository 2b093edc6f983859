// Stand-in for the engine's scene file CinematicIntroScene: the intro cinematic.
using UnityEngine;

public static partial class Scenes
{
    static void BuildCinematicIntroScene()
    {
    }
}
