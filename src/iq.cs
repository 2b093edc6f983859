/// <summary>
/// Kind of a battle upgrade placed by UpgradesControl.
/// </summary>
public enum iq
{
    SpikeWall,
    WaterMine
}
