/*
 * Links a tab object to the pack entry it shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackTab : MonoBehaviour
{
    public PackItem Item;
}
