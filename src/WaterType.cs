/// <summary>
/// Kind of water in the level; WaterChanger.waterObjects holds one water object per value, in this order.
/// </summary>
public enum WaterType
{
    Wavy = 0,
    Poison = 1,
    Lava = 2
}
