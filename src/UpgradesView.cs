using UnityEngine;

/// <summary>
/// The icons of the battle upgrades; the upgrade tutorial's archer aims at the first one.
/// </summary>
public class UpgradesView : MonoBehaviour
{
    public GameObject[] UpgradesIcons;
}
