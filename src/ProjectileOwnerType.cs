/// <summary>
/// The sides under the names the storms compare a shot's owner with (Projectile.ownerType); the values are
/// those of the side enum ii.
/// </summary>
public static class ProjectileOwnerType
{
    public const ii AI = ii.AI;
}
