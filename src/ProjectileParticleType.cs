/// <summary>
/// Blast kind of a projectile (Projectile.particleType); None for projectiles that do not explode.
/// </summary>
public enum ProjectileParticleType
{
    None,
    Bomb,
    KamikadzeBomb
}
