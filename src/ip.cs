/// <summary>
/// Battle skills. The order is the skill index used by SkillsControl's arrays (GiveSkill casts it),
/// None marks an empty slot.
/// </summary>
public enum ip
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
