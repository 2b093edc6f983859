/// <summary>
/// Kind of a flying projectile; also picks its fragment pool in IngameShop.
/// </summary>
public enum ProjectileType
{
    Stone,
    Steel,
    StoneThorns,
    WaterMine,
    AI,
    ShootPart
}
