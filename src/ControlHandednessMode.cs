/// <summary>
/// The hand the player controls the catapult with; stored in PlayerPrefs "ControlHand" as its
/// number. The right hand mirrors the battle layout.
/// </summary>
public enum ControlHandednessMode
{
    LeftHand = 0,
    RightHand = 1
}
