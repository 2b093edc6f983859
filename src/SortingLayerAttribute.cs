using UnityEngine;

/// <summary>
/// Marks an int field as a sorting layer id, for the inspector (ZippyWater2D.SortingLayerID).
/// </summary>
public class SortingLayerAttribute : PropertyAttribute
{
}
