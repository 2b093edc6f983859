/*
 * Drives a kamikaze ship's final run and its bomb. Setup caches the spawner manager, the movement
 * controller and the sorting group, picks which tower center to head for from the current level,
 * and registers the boat engine sound for water kamikazes. A hit method unregisters that sound,
 * sends the movement controller to the tower center, sets the sort order and schedules an
 * explosion after delayForExplode seconds. The explode methods share _isBombDrooped, so a second
 * explode call on the same ship returns early. The engine toggles and stickman methods switch the
 * engine animator and pass a decision to the target's animation controller.
 */
using Logic;
using UnityEngine;

public class KamikadzeShip : MonoBehaviour
{
    /// <summary>
    /// Tower point the ship is sent to once a hit method runs; Start and the Init methods overwrite
    /// any value set in the inspector.
    /// </summary>
    public Transform _targetCenterPos;

    /// <summary>
    /// Character whose isStickman flag and animationController the stickman methods read; those
    /// methods dereference it without a null check, so it must be assigned.
    /// </summary>
    public CharacterLogic _target;
    public ProjectileBomb _bomb;
    public Animator _engineAnimator;
    public GameObject _engineSpriteObject;
    public AudioSource _engineSound;

    /// <summary>
    /// Seconds between a hit method and its scheduled explosion.
    /// </summary>
    public float delayForExplode = 3f;
    public float delayForNewTimer = 1f;

    public bool is_waterkamikadze;
    // Blast power against the tower's kamikadze hold (ProjectileExplosion reads it).
    public float blastPower = 50f;
    public bool IsShipAttackPausedByExpansion;
    /// <summary>
    /// Set by the hit methods other than StopMovement, so only the first such hit on a ship starts
    /// the move-and-explode sequence.
    /// </summary>
    private bool _isDead;
    /// <summary>
    /// Set after the bomb explodes; every explode method returns early once it is true.
    /// </summary>
    private bool _isBombDrooped;

    private UnityEngine.Rendering.SortingGroup shipSortingGroup;

    private ShipMovementController _movementController;

    private ShipSpawnerManager spawnerManager;

    /// <summary>
    /// Unity start; ReferencesHolder.instance and SoundMgr.Instance must already exist. Every
    /// register and unregister call for the engine sound is guarded by is_waterkamikadze, so a
    /// flying kamikadze never touches the boat sound list.
    /// </summary>
    private void Start()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        // Water rule: levels 0 and 1 head for towerCenter1transform, and level 2 and up head for
        // towerCenter2transform.
        _targetCenterPos = GetCenterWorldPosByLevelIdForWater();
        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    /// <summary>
    /// Same setup as Start but with the flying threshold for the tower center; the other Init and
    /// Reinit methods repeat Start with one of the two thresholds.
    /// </summary>
    private void InitForFlyKamikadze()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdFlyKamikadze();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    private void InitForWater()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdForWater();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    private void InitForFlyKamikadzeOnSpawn()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdFlyKamikadze();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    private void ReinitForWater()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdForWater();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    private void InitOnRespawn()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdForWater();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    private void InitOnReset()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdForWater();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    private void ReinitForFlyKamikadze()
    {
        spawnerManager = ReferencesHolder.instance.shipSpawnerManager;
        _movementController = gameObject.GetComponentInChildren<ShipMovementController>();
        shipSortingGroup = GetComponent<UnityEngine.Rendering.SortingGroup>();

        _targetCenterPos = GetCenterWorldPosByLevelIdFlyKamikadze();

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.RegisterBoatEngineSound(_engineSound);
        }
    }

    /// <summary>
    /// Chooses between the two tower centers by level with threshold 3; the water and flying
    /// variants below use 2 and 5. Example: at currentLevel 3 this method and the water variant
    /// return towerCenter2transform, while the flying variant still returns towerCenter1transform.
    /// </summary>
    private Transform GetCenterWorldPosByLevelId()
    {
        if (LevelManager.Instance.currentLevel < 3)
        {
            return spawnerManager.towerCenter1transform;
        }

        return spawnerManager.towerCenter2transform;
    }

    private Transform GetCenterWorldPosByLevelIdForWater()
    {
        if (LevelManager.Instance.currentLevel < 2)
        {
            return spawnerManager.towerCenter1transform;
        }

        return spawnerManager.towerCenter2transform;
    }

    private Transform GetCenterWorldPosByLevelIdFlyKamikadze()
    {
        if (LevelManager.Instance.currentLevel < 5)
        {
            return spawnerManager.towerCenter1transform;
        }

        return spawnerManager.towerCenter2transform;
    }

    /// <summary>
    /// Ground contact path, called from Ground's collision checks. The _isDead guard makes repeat
    /// contacts return early, so only the first one schedules an explosion.
    /// </summary>
    public void OnGroundHit()
    {
        if (_isDead)
            return;


        _isDead = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }

        // Sends the ship to the chosen tower center; _movementController must have been found by
        // Start or an Init method first.
        _movementController.SetPositionToMove(_targetCenterPos);
        // Ground hits use sort order 5, shore hits 2, obstacles 4 and StopMovement 1, so each kind
        // of hit draws the ship on its own layer.
        shipSortingGroup.sortingOrder = 5;
        // Both flags are true: the body-collision and center arguments that are passed on to
        // ProjectileBomb.Explode.
        this.RunDelayed(() => ExplodeKamikadzeBomb(true, true), delayForExplode);
    }

    /// <summary>
    /// Same sequence as OnGroundHit, with sort order 2.
    /// </summary>
    public void OnShoreHit()
    {
        if (_isDead)
            return;

        _isDead = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }

        _movementController.SetPositionToMove(_targetCenterPos);
        shipSortingGroup.sortingOrder = 2;
        this.RunDelayed(() => ExplodeKamikadzeBomb(true, true), delayForExplode);
    }

    public void OnObstacleHit()
    {
        if (_isDead)
            return;

        _isDead = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }

        _movementController.SetPositionToMove(_targetCenterPos);
        shipSortingGroup.sortingOrder = 4;
        // Goes through TryExplodeBomb, which sets _isBombDrooped, so a later explode call on this
        // ship does not reach _bomb.Explode a second time.
        this.RunDelayed(() => TryExplodeBomb(true, true), delayForExplode);
    }

    /// <summary>
    /// Unlike the other hit methods, this leaves _isDead false. A later OnGroundHit, OnShoreHit or
    /// OnObstacleHit still runs, and each call schedules another timer. The _isBombDrooped guard
    /// lets only the first timer reach Explode.
    /// </summary>
    public void StopMovement()
    {
        if (_isDead)
            return;

        _isDead = false;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }

        _movementController.SetPositionToMove(_targetCenterPos);
        shipSortingGroup.sortingOrder = 1;
        this.RunDelayed(() => ExplodeKamikadzeBomb(true, true), delayForExplode);
    }

    /// <summary>
    /// Does nothing when the target is a stickman or is hiding. Otherwise it enables the engine
    /// animator through the front toggle and passes true to the target's decision.
    /// </summary>
    public void StickmanActivatesShipFireCannon_WaterBoat()
    {
        if (_target.isStickman)
            return;

        if (_target.animationController.isHiding)
            return;

        ToggleEngineAnimatorFront(true);
        _target.animationController.GetDecision(true);
    }

    /// <summary>
    /// Mirror of the method above: it disables the engine animator, which drops the engine sprite
    /// to sort order 0, and passes false.
    /// </summary>
    public void StickmanJump()
    {
        if (_target.isStickman)
            return;

        if (_target.animationController.isHiding)
            return;

        ToggleEngineAnimator(false);
        _target.animationController.GetDecision(false);
    }

    /// <summary>
    /// Enabling leaves the engine sprite's sort order as it is. Disabling sets it to 0 here, in
    /// ToggleEngineAnimatorBack and in SetEngineAnimatorState, and to 1 in the Front and Active
    /// variants. Non-water kamikazes return at once, so their _engineAnimator may be left
    /// unassigned.
    /// </summary>
    public void ToggleEngineAnimator(bool state)
    {
        if (!is_waterkamikadze)
            return;

        _engineAnimator.enabled = state;
        if (!state)
        {
            _engineSpriteObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
    }

    public void ToggleEngineAnimatorBack(bool state)
    {
        if (!is_waterkamikadze)
            return;

        _engineAnimator.enabled = state;
        if (!state)
        {
            _engineSpriteObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
    }

    public void ToggleEngineAnimatorFront(bool state)
    {
        if (!is_waterkamikadze)
            return;

        _engineAnimator.enabled = state;
        if (!state)
        {
            _engineSpriteObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
    }

    public void SetEngineAnimatorState(bool state)
    {
        if (!is_waterkamikadze)
            return;

        _engineAnimator.enabled = state;
        if (!state)
        {
            _engineSpriteObject.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
    }

    public void SetEngineAnimatorActive(bool state)
    {
        if (!is_waterkamikadze)
            return;

        _engineAnimator.enabled = state;
        if (!state)
        {
            _engineSpriteObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
    }


    /// <summary>
    /// Each of the four drop methods makes the same ProjectileBomb call and does nothing when no
    /// bomb is assigned.
    /// </summary>
    public void DropBombFromShip()
    {
        if (_bomb != null)
        {
            _bomb.DropKamikadzeBomb();
        }
    }

    public void DropBomb()
    {
        if (_bomb != null)
        {
            _bomb.DropKamikadzeBomb();
        }
    }

    public void ReleaseBomb()
    {
        if (_bomb != null)
        {
            _bomb.DropKamikadzeBomb();
        }
    }

    public void DropBombOnTarget()
    {
        if (_bomb != null)
        {
            _bomb.DropKamikadzeBomb();
        }
    }

    /// <summary>
    /// Unity calls this when the ship is disabled or destroyed, so a water kamikaze leaves the boat
    /// engine sound list even if it never exploded.
    /// </summary>
    private void OnDisable()
    {
        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    private void UnregisterEngineSound()
    {
        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    private void StopEngineSound()
    {
        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    /// <summary>
    /// Explodes through ProjectileBomb, then marks the bomb as used and drops the engine sound. The
    /// defaults are false and false; the hit timers pass true and true. ExplodeBomb, DetonateBomb,
    /// ExplodeShipBomb and TryExplodeBomb share the same flag, so whichever of them runs first is
    /// the one that explodes.
    /// </summary>
    public void ExplodeKamikadzeBomb(bool isBodyCollision = false, bool center = false)
    {
        if (_isBombDrooped)
            return;

        _bomb.Explode(isBodyCollision, center);
        _isBombDrooped = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    public void ExplodeBomb(bool isBodyCollision = false, bool center = false)
    {
        if (_isBombDrooped)
            return;

        _bomb.Explode(isBodyCollision, center);
        _isBombDrooped = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    public void DetonateBomb(bool isBodyCollision = false, bool center = false)
    {
        if (_isBombDrooped)
            return;

        _bomb.Explode(isBodyCollision, center);
        _isBombDrooped = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    public void ExplodeShipBomb(bool isBodyCollision = false, bool center = false)
    {
        if (_isBombDrooped)
            return;

        _bomb.Explode(isBodyCollision, center);
        _isBombDrooped = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    public void TryExplodeBomb(bool isBodyCollision = false, bool center = false)
    {
        if (_isBombDrooped)
            return;

        _bomb.Explode(isBodyCollision, center);
        // Sets the flag, so a later explode call on the same ship does nothing.
        _isBombDrooped = true;

        if (is_waterkamikadze)
        {
            SoundMgr.Instance.UnregisterBoatEngineSound(_engineSound);
        }
    }

    /// <summary>
    /// These two wrappers fix the arguments: no body collision, with center false here and true in
    /// ExplodeBombAtCenter.
    /// </summary>
    private void ExplodeBombDefault()
    {
        TryExplodeBomb(false, false);
    }

    private void ExplodeBombAtCenter()
    {
        TryExplodeBomb(false, true);
    }
}
