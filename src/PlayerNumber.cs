/// <summary>
/// Side a thrower or character belongs to (AcidParticle's thrower, the characters' player number).
/// </summary>
public enum PlayerNumber
{
    Player1,
    AI
}
