/// <summary>
/// The sides under the names the ship collisions compare a shot's owner with (Projectile.OwnerType); the
/// values are those of the side enum ii.
/// </summary>
public static class OwnerIdIndex
{
    public const ii AI = ii.AI;
}
