/// <summary>
/// Kind of a projectile (Projectile.projectileKind): what it is made of and how it hits.
/// </summary>
public enum ProjectileKind
{
    Stone,
    StoneThorns,
    Steel,
    StoneFire,
    StoneShoot,
    ShootPart,
    Bomb,
    BombThorns,
    KamikadzeBomb,
    WaterMine,
    BossProjectile,
    Fragment,
    Lead,
    Chain,
    Charge,
    Harpoon,
    Barren
}
