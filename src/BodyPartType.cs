/// <summary>
/// Kind of a stickman's body part; an armour part turns arrows aside.
/// </summary>
public enum BodyPartType
{
    Body,
    Armor,
}
