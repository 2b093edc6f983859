/// <summary>
/// The sides under the names the bird and arrow code compares a shooter with (Projectile.projectile_owner,
/// ArrowLogic.owner_p); the values are those of the side enum ii.
/// </summary>
public static class Owner
{
    public const ii Player1 = ii.Player1;
    public const ii AI = ii.AI;
}
