/// <summary>
/// The sides under the names the stone logic compares owners with (Projectile.unit); the values are those
/// of the side enum ii.
/// </summary>
public static class Ownership
{
    public const ii Player = ii.Player1;
    public const ii AI = ii.AI;
}
