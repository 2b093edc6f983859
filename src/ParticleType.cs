/// <summary>
/// The effects ParticleManager keeps a pool for, one pool per member.
/// </summary>
public enum ParticleType
{
    Wood,
    Stone,
    Metal,
    Ground,
    WaterEffect,
    LightningBoltEffect,
    CannonMuzzleFlashSmall,
    CannonMuzzleFlashMedium,
    CannonMuzzleFlashLarge
}
