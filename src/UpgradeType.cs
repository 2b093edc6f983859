/// <summary>
/// Upgrade kinds; None, value zero, is what an unset field holds.
/// </summary>
public enum UpgradeType
{
    None,
    SpikeWall,
    WaterMine,
    Tower,
    Archers,
    Cannon
}
