/*
 * Guarantees a BoxCollider2D and exposes a ShipMovementController reference; holds no logic.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CheckFrontShip : MonoBehaviour
{
    public ShipMovementController shipMovementController;
}
