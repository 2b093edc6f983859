/// <summary>
/// What a projectile is aimed at and how it strikes: AI for shots aimed at the enemy side, Bomb for
/// shots that hit by exploding (Projectile.targetType, Projectile.bonusType).
/// </summary>
public enum TargetType
{
    None,
    AI,
    Bomb
}
