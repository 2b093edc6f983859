using System;

/// <summary>
/// Data of a spike wall upgrade, set on the prefab.
/// </summary>
[Serializable]
public class SpikeWallData
{
}
