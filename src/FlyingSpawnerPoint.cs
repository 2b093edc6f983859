/*
 * Checks whether a flying ship can be placed at this spawner point. It reshapes this point's
 * capsule collider to match the ship, then overlaps every 2D collider inside that capsule and
 * judges each one by its tag. Air bounding boxes always conflict. Other ships' active colliders
 * and other spawn positions conflict only when the parent FlyingShipSpawnerManager refuses to
 * spawn in front of them. A conflict flags the point and counts a failed try. Reaching the
 * threshold deactivates the point and signals the manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingSpawnerPoint : MonoBehaviour
{
    public bool needsToSpawn;

    private FlyingShipSpawnerManager _spawnerManager;
    private CapsuleCollider2D _collider;

    public int columnIndex;

    public int count;

    private int countThreshold = 35;

    private Vector2[] startPosition;

    /// <summary>
    /// Caches the collider and parent manager that CheckForCollision relies on, so Start must have
    /// run before any check.
    /// </summary>
    void Start()
    {
        _collider = gameObject.GetComponent<CapsuleCollider2D>();
        _spawnerManager = gameObject.GetComponentInParent<FlyingShipSpawnerManager>();
    }

    public void CheckForCollision(FlyingShip ship)
    {
        UpdateColider(ship);
        // The collider's local offset is converted to a world point, while the size is passed as
        // stored and the angle is 0.
        Collider2D[] colliders = Physics2D.OverlapCapsuleAll(transform.TransformPoint(_collider.offset), _collider.size, _collider.direction, 0);

        List<Collider2D> conflictedShips = new List<Collider2D>();

        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject.CompareTag("AirBoundingBox"))
            {
                conflictedShips.Add(colliders[i]);
            }
            else if (colliders[i].gameObject.CompareTag("ActiveColliders"))
            {
                bool isOk = CheckIfShipFlying(ship, colliders[i]);
                if (!isOk) conflictedShips.Add(colliders[i]);
            }
            else if (colliders[i].gameObject.CompareTag("AirPosition"))
            {
                // For another spawn position, the value compared is that point's columnIndex, or
                // -1 when it carries no FlyingSpawnerPoint.
                bool isOk = _spawnerManager.CanSpawnShipInFront(ship, GetPositionSize(colliders[i]));
                if (!isOk)
                {
                    conflictedShips.Add(colliders[i]);
                }
            }
        }

        if (conflictedShips.Count > 0)
        {
            AssignChildToShip();
        }
        else
        {
            AssignPositionToShip();            
        }
    }

    void UpdateColider(FlyingShip ship)
    {
        CapsuleCollider2D shipCollider = ship.capsuleCollider2d;
        _collider.direction = shipCollider.direction;
        _collider.offset = shipCollider.offset;
        _collider.size = shipCollider.size;
    }

    /// <summary>
    /// Returns false for any collider not tagged ActiveColliders; otherwise the manager decides
    /// using the other ship's positionSize.
    /// </summary>
    bool CheckIfShipFlying(FlyingShip ship, Collider2D collider)
    {
        bool result = false;

        if (collider.gameObject.CompareTag("ActiveColliders"))
        {
            FlyingShip otherShip = collider.GetComponentInParent<FlyingShip>();
            result = _spawnerManager.CanSpawnShipInFront(ship, otherShip.positionSize);
        }

        return result;
    }

    int GetPositionSize(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("AirPosition"))
        {
            FlyingSpawnerPoint child = collider.gameObject.GetComponent<FlyingSpawnerPoint>();
            if (child == null)
            {
                return -1;
            }

            return child.columnIndex;
        }

        return -1;
    }

    /// <summary>
    /// The count only grows here and is cleared only by ResetCountTrys, so a clear check does not
    /// reset earlier failures.
    /// </summary>
    void AssignChildToShip()
    {
        count++;
        needsToSpawn = true;
        FinalCheck();
    }

    void AssignPositionToShip()
    {
        needsToSpawn = false;
    }

    void FinalCheck()
    {
        // Because count rises by one per conflict, equality triggers exactly on the 35th failed
        // try since the last reset.
        if (count == countThreshold)
        {
            ResetCountTrys();
            _spawnerManager.activeSpawner = false;_spawnerManager.spawnWhile++;
        }
    }

    /// <summary>
    /// Clears the try counter and deactivates this GameObject, which stops it from checking until
    /// it is reactivated.
    /// </summary>
    public void ResetCountTrys()
    {
        count = 0;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the value in columnIndex, which is what GetPositionSize reads when another point
    /// overlaps this one.
    /// </summary>
    public void SetPositionSize(int size)
    {
        columnIndex = size;
    }
}
