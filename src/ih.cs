/// <summary>
/// Game mode kept by NewDataController; GameMode names the same values.
/// </summary>
public enum ih
{
    None,
    Single,
    Tutorial
}
