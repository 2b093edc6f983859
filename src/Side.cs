/// <summary>
/// Side a unit belongs to: projectiles (Projectile.projectileSide), catapults (CatapultLogic.gfx), characters,
/// arrows (ArrowLogic.arrowSide). HitAll hurts both sides. Player1 comes first, as unset fields take it.
/// </summary>
public enum Side
{
    Player1,
    AI,
    HitAll,
    Neutral,
    Player2
}
