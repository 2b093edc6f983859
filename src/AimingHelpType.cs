/// <summary>
/// Aiming help setting, saved as its number under "AimingHelp".
/// </summary>
public enum AimingHelpType
{
    None = 0
}
