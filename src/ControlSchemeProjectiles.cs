/// <summary>
/// How a projectile is controlled; the water mine upgrade marks its bomb with WaterMine.
/// </summary>
public enum ControlSchemeProjectiles
{
    WaterMine
}
