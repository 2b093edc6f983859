/// <summary>
/// Kind of a battle upgrade placed by UpgradesControl.
/// </summary>
public enum UpgradeObjectType
{
    SpikeWall,
    WaterMine
}
