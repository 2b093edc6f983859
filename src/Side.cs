/// <summary>
/// Side an arrow or catapult belongs to (ArrowLogic.arrowSide, CatapultLogic.side).
/// </summary>
public enum Side
{
    Neutral,
    Player1,
    Player2,
    AI,
    HitAll
}
