/// <summary>
/// The game modes under the names the battle code compares NewDataController.GetGameMode() with;
/// the values are those of the saved mode enum ih.
/// </summary>
public static class GameMode
{
    public const ih None = ih.None;
    public const ih Single = ih.Single;
    public const ih Tutorial = ih.Tutorial;
}
