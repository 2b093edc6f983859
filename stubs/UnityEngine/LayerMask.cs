// Stand-in for the Unity engine: LayerMask (Unity's built-in layer names; other layers are used by number).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);
    }
}
