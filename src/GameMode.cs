/// <summary>
/// Game mode kept by NewDataController.
/// </summary>
public enum GameMode
{
    None,
    Single,
    Tutorial
}
