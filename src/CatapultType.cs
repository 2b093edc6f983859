/// <summary>
/// SimpleCatapult is 0, the value an unset field of this type holds.
/// </summary>
public enum CatapultType
{
    SimpleCatapult,
    Trebuchet,
    DoubleCatapult,
    Ballista
}
