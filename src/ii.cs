/// <summary>
/// Side a projectile or catapult belongs to (Projectile.hzs, CatapultLogic.gfx); HitAll hurts both sides.
/// </summary>
public enum ii
{
    Player1,
    AI,
    HitAll
}
