using UnityEngine;

public class CannonController : MonoBehaviour
{
    /// <summary>
    /// Kind of a ship's gun; ShipPropertiesTemplate keeps the health and shot delays of each kind.
    /// </summary>
    public enum CannonTypes
    {
        SmallCannon,
        SingleSmallCannon,
        SingleMortierCannon,
    }
}
