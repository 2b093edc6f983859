/// <summary>
/// Skill kinds a pack can grant; BuyPackTemplate maps them to skill indexes in this order.
/// </summary>
public enum PlayerSkillsType
{
    RainOfArrows,
    RainOfStones,
    RainOfBombs,
    WaterWhirlpool,
    RainOfFireArrows,
    AreaStorm,
    FullMapStorm,
    MegaShield,
    TowerHeal
}
