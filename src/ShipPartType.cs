/// <summary>
/// Kind of a ship's scrap part; ShipPropertiesTemplate gives each kind its health.
/// </summary>
public enum ShipPartType
{
    Light,
    Medium,
    Critical,
    Parus,
    LightShield,
    MediumShield,
    StrongShield,
}
