/// <summary>
/// Battle skills. The order is the skill index used by SkillsControl's arrays (GiveSkill casts it)
/// and by BuyPackTemplate's skill mapping; None marks an empty slot.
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
    TowerHeal,
    None
}
