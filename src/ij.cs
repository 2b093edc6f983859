/// <summary>
/// Aiming help setting, saved as its number under "AimingHelp".
/// </summary>
public enum ij
{
    None = 0
}
