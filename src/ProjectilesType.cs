/// <summary>
/// Projectiles a pack can grant, in shop order (BuyPackTemplate maps them to slots 1 to 9).
/// </summary>
public enum ProjectilesType
{
    Tripple,
    Bomb,
    StoneThorns,
    Steel,
    StoneShoot,
    BombThorns,
    Barrel,
    BarrelAcid,
    StoneFire
}
