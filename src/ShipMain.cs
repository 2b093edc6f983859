/*
 * Abstract base component for one ship. A subclass calls InitComponentsOfShip to wire up the
 * rigidbody, movement controller, health modules and drowning or flying helper. From then on the
 * ship keeps a count of enemies on board. EnemyHasDied runs a caller's callback once that count
 * reaches zero, which drives sinking or sending a flying ship upward. Destruction runs through
 * RemoveShip, which releases the grid slot, reports the kill to the active spawner and awards
 * coins and stats, and then through ShipDrowned or MakeShipOnScrap. IsOnScrapAlready is the shared
 * guard that keeps a ship from being counted or scrapped twice, and water sorter ships skip most
 * physics and removal steps.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using Sequence = DG.Tweening.Sequence;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Main class that manages entire ship
/// </summary>
public abstract class ShipMain : MonoBehaviour
{
    /// <summary>
    /// Signature of OnShipStartMovingAction, raised through OnShipStartMoving with the flag the
    /// caller passes.
    /// </summary>
    public delegate void ShipDelegate(bool shipDied);

    /// <summary>
    /// Values are grouped by hundreds: water ships from 100, water bosses from 150, submarines from
    /// 200 and flying ships from 300, with None at -1.
    /// </summary>
    public enum ShipKindOf
    {
        None = -1,

        #region WATER

        Ship_1B_Water = 100,

        Ship_1B_Water_KamikadzeRower = 102,
        Ship_1B_Water_KamikadzeEngine = 103,

        Ship_2B_Water = 104,
        Ship_3B_Water = 105,
        Ship_4B_Water1_1 = 106,
        Ship_4B_Water2_1 = 107,

        Ship_3B_Water_BigGun_1 = 108,
        Ship_3B_Water_BigGun_2 = 109,
        Ship_3B_Water_BigGun_3 = 110,

        Ship_3B_Water_2 = 111,
        Ship_2B_Water_2 = 112,

        Ship_4B_Water1_2 = 113,
        Ship_4B_Water2_2 = 114,

        Ship_3B_Water_Mortier_1 = 115,
        Ship_3B_Water_Mortier_2 = 116,

        Ship_2B_Water_KamikadzeRower = 117,
        Ship_2B_Water_KamikadzeEngine = 118,

        #endregion

        #region WATER BOSS

        Ship_4B_Water_Boss1 = 150,
        Ship_4B_Water_Boss2 = 151,
        Ship_5B_Water_Boss3 = 152,

        #endregion

        #region SUBMARINE

        Submarine_1B_Water = 200,
        Submarine_2B_Water = 201,
        Submarine_4B_Water = 202,
        Submarine_2B_Water_Periscope = 203,
        Submarine_3B_Water_Periscope = 204,

        #endregion

        #region FLYING

        Ship_1B_Flying = 300,
        Ship_2B_Flying = 301,
        Ship_3B_Flying = 302,

        Ship_4B_Flying_Boss = 303,
        Ship_5B_Flying_Boss = 304,

        Ship_2B_Flying_BigGun_1 = 305,
        Ship_2B_Flying_BigGun_2 = 306,
        Ship_2B_Flying_BigGun_3 = 307,

        Ship_2B_Flying_2 = 308,
        Ship_1B_Flying_Cannon_1 = 309,
        Ship_1B_Flying_Cannon_2 = 310,
        Ship_3B_Flying_2 = 311,

        #endregion
    }

    /// <summary>
    /// Several methods branch on this category: Submarine enables ToggleCannonShoot, Water and
    /// Submarine trigger GetAllUntakenBlocks on removal, Water allows SinkWaterShip, and Flying
    /// sets IsFlying.
    /// </summary>
    public enum ShipCategory
    {
        Water,
        WaterKamikadze,
        Submarine,
        Flying
    }

    public enum ShipSideParts
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// InitGravityAndDrag applies SHIP_GRAVITY as the rigidbody gravityScale and SHIP_DRAG as its
    /// angularDrag.
    /// </summary>
    public const float SHIP_DRAG = 0.075f;
    public const float SHIP_GRAVITY = 1f;
    public const float SHIP_MASS = 1f;
    /// <summary>
    /// Key that the scenario and endless spawners receive in KillWaveShip and KillBossShip.
    /// </summary>
    public string shipId;

    public ShipPropertiesTemplate Properties;

    public event ShipDelegate OnShipStartMovingAction;
    public ShipKindOf ShipKind;
    public ShipCategory ThisShipCategory;
    public int ShipNumber;
    /// <summary>
    /// Set by EnemiesWereAddedToObject and decremented by EnemyHasDied; reaching zero or below
    /// fires the death callback.
    /// </summary>
    public int NumberOfEnemiesOnShip;

    protected float BoundBoxAdditionOnBoss = 7f;

    #region COMPONENTS

    [HideInInspector] public DrownShip _drownShip;
    [HideInInspector] public FlyingShip _flyingShip;
    [HideInInspector] public ShipMovementController _movementController;
    [HideInInspector] public ShipMovementController.ShipInfo ShipAIStatus;
    [HideInInspector] public PolygonCollider2D _shipBoundsObject;
    public UnityEngine.Collider2D _shipBoundsCollider;
    [HideInInspector] public Rigidbody2D _shipObjectBody;
    [HideInInspector] public ShipHealthSystem _shipModules;
    [HideInInspector] public Camera MainCamera;

    #endregion

    /// <summary>
    /// These weapons count as extra enemies in the DrownShip overload of EnemiesWereAddedToObject,
    /// and AreAllSpecialWeaponsDead checks them.
    /// </summary>
    public CannonMain[] SpecialWeaponSpawns; // WEAPON SPAWNS like mortier
    /// <summary>
    /// One-shot permission for a projectile push: AddForceToShip clears it after applying force,
    /// and later calls return early while it stays false.
    /// </summary>
    public bool CanAddBackForce;
    /// <summary>
    /// When true, the ship skips gravity setup, projectile pushes, grid release, water
    /// unregistering, SecureDestroyWaterShip and delayed deactivation.
    /// </summary>
    public bool IsWaterSorterShip;
    public bool IsBossShip;
    public bool IsCenterOfShipDestroyed;
    public bool SpawningFlag = false;
    public bool IsOnScreenFlag;
    /// <summary>
    /// Set at the end of RemoveShip; removal, scrapping and side drowning all return early once it
    /// is true.
    /// </summary>
    public bool IsOnScrapAlready;
    public bool isShipNotActive;
    public float ShipWeightNormal = 100;

    public bool IsInSearch { get; set; }

    public bool IsShipCenterDestroyed
    {
        get { return IsCenterOfShipDestroyed; }
    }

    [HideInInspector] public bool isInWhirlpool;
    [HideInInspector] public bool wasInWhirlpool;
    public bool isEnemy = true;
    public bool isSpecialShip;
    public bool hasSpecialPosition;
    public bool DestroyForEditor;
    public bool HasAscended;
    public bool IsKamikazeCalledAnimationReady;
    [HideInInspector] public bool isVictory;
    public bool isBonusShip;

    public bool IsFlying => ThisShipCategory == ShipCategory.Flying;
    // Kamikadze boats are the spawner's "friendly" prefabs; bosses take the reserved slots.
    public bool isFriendlyShip => ThisShipCategory == ShipCategory.WaterKamikadze;
    /// <summary>
    /// Reads through _movementController, so it is only usable after InitComponentsOfShip has
    /// assigned it.
    /// </summary>
    public bool isInReserve => _movementController.spawnerManager.gridBuilder.reservedElements.Contains(this);

    /// <summary>
    /// The null check lets the ship raise the event when nobody has subscribed.
    /// </summary>
    public void OnShipStartMoving(bool shipDied)
    {
        if (OnShipStartMovingAction != null) OnShipStartMovingAction(shipDied);
    }

    /// <summary>
    /// Init method that gets all necessary components
    /// </summary>
    protected void InitComponentsOfShip(
        ShipMovementController.ShipInfo AI,
        Rigidbody2D shipRigDrownBlig,
        ShipMovementController ShipMovementController,
        PolygonCollider2D movementObjectPolygon,
        ShipHealthSystem shipHealthSystem,
        bool isWaterShip,
        DrownShip currentDrownShip,
        FlyingShip currentFlyingShip
        )
    {
        ShipAIStatus = AI;
        _shipObjectBody = shipRigDrownBlig;
        _movementController = ShipMovementController;
        _shipBoundsObject = movementObjectPolygon;
        _shipModules = shipHealthSystem;
        MainCamera = Camera.main;

        IsWaterSorterShip = isWaterShip;

        _drownShip = currentDrownShip;
        _flyingShip = currentFlyingShip;

        // Bosses update the progress bar with true when initialised, while ordinary ships removed
        // from a scenario update it with false.
        if (IsBossShip)
        {
            GameMenuControl.Instance.UpdateProgressBar(true);
        }


        // Runs last because it reads IsWaterSorterShip and _shipObjectBody, both assigned above.
        InitGravityAndDrag();
    }

    protected void InitGravityAndDrag()
    {
        // Sorter ships keep whatever rigidbody settings they already have.
        if (IsWaterSorterShip) return;


        if (_shipObjectBody != null)
        {
            _shipObjectBody.gravityScale = SHIP_GRAVITY;
            // Linear drag is fixed at 1, while angular drag uses SHIP_DRAG.
            _shipObjectBody.drag = 1f;
            _shipObjectBody.angularDrag = SHIP_DRAG;
        }
        else Debug.LogError("SHIP WITH PROBLEM " + name);
    }

    protected void AddAllCoinsOnDeck()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// When the enemies are added assign the count
    /// </summary>
    /// <param name="allObjectsFromArray"></param>
    protected void EnemiesWereAddedToObject(DrownShip.Enemies[] allObjectsFromArray)
    {
        // An empty or null array gives zero, and special weapons are then not counted either. For
        // example, 3 enemies and 2 special weapons give 5.
        if (allObjectsFromArray == null || allObjectsFromArray.Length <= 0)
        {
            NumberOfEnemiesOnShip = 0;
            return;
        }

        int numberOfMortierAsEnemies = SpecialWeaponSpawns.Length;

        NumberOfEnemiesOnShip = allObjectsFromArray.Length + numberOfMortierAsEnemies;
    }

    /// <summary>
    /// Unlike the DrownShip overload, special weapons are not added here.
    /// </summary>
    protected void EnemiesWereAddedToObject(FlyingShip.Enemies[] allObjectsFromArray)
    {
        if (allObjectsFromArray == null || allObjectsFromArray.Length <= 0)
        {
            NumberOfEnemiesOnShip = 0;
            return;
        }

        NumberOfEnemiesOnShip = allObjectsFromArray.Length;
    }

    public void EnemyHasDied(Action shipDied = null)
    {
        // The callback runs on every call that leaves the count at zero or below. Starting from 1,
        // the first call reaches 0 and runs it, and a second call reaches -1 and runs it again.
        NumberOfEnemiesOnShip--;
        if (NumberOfEnemiesOnShip <= 0)
        {
            if (shipDied != null)
            {
                shipDied();
            }
        }
    }

    public void TriggerBallonToSky()
    {
        // Without a flying helper nothing happens, not even the decrement. Otherwise the whole
        // ship goes to the sky once the last enemy is counted.
        if (_flyingShip != null)
        {
            EnemyHasDied(_flyingShip.TriggerWholeShipToSky);
        }
    }

    public void SetShipCategory(ShipCategory shipType)
    {
        ThisShipCategory = shipType;
    }

    public ShipCategory GetShipCategory()
    {
        return ThisShipCategory;
    }

    /// <summary>
    /// Destroy object when it drowns and remove it from water
    /// </summary>
    public void ShipDrowned()
    {
        // Ships that are not sorters are first unregistered from the current water's
        // ZippyWaterExtentions; both branches then destroy the GameObject.
        if (!IsWaterSorterShip)
        {
            ReferencesHolder.instance.waterChanger.GetCurrentWater().GetComponent<ZippyWaterExtentions>().RemoveShipFromWater(this);
            Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Removes ship from spawner and counts the kill
    /// </summary>
    protected void RemoveShip()
    {
        // Guards against counting the same kill twice; the flag is set only at the end of this
        // method.
        if (IsOnScrapAlready)
        {
            return;
        }

        if (!IsWaterSorterShip)
        {
            // The grid slot is released only while the spawner manager is enabled.
            if (_movementController.spawnerManager.enabled)
                _movementController.spawnerManager.ReleasePosition(_movementController);
        }

        // Must run before IsOnScrapAlready is set, because RemoveShipFromScenario and
        // RemoveShipFromEndless return early once it is true.
        RemoveShipsFromSpawner();

        // Only water ships and submarines make the spawner recompute free blocks.
        if (ThisShipCategory == ShipCategory.Submarine || ThisShipCategory == ShipCategory.Water)
        {
            _movementController.spawnerManager.GetAllUntakenBlocks();
        }

        // The kill prize from Properties is awarded as coins, followed by a point and the kill
        // statistics.
        var savedPointsOnShipDie = Properties.GetDestroyShipPrize();
        Logic.GlobalLogic.Instance.AddCoinsOnShipKill(savedPointsOnShipDie);
        GlobalLogic.Instance.AddPoint();
        StatisticsManager.instance.SaveShipKills();
        StatisticsManager.instance.currentGameStats.AddKill();
        IsOnScrapAlready = true;
    }


    public void RemoveShipsFromSpawner()
    {
        var scenarioSpawner = ReferencesHolder.instance.scenarioSpawner;
        var endlessSpawner = ReferencesHolder.instance.endlessSpawner;

        // The spawner is chosen by which one is enabled together with levelModeActive. If neither
        // combination matches, the kill is not reported to any spawner.
        if (scenarioSpawner.enabled && LevelManager.Instance.levelModeActive)
        {
            // Bosses report BossKilled and KillBossShip instead of a wave kill. The level tutorial
            // is closed only in this scenario branch.
            if (IsBossShip)
            {
                GlobalLogic.Instance.BossKilled();
                scenarioSpawner.KillBossShip(shipId);
            }
            else
            {
                RemoveShipFromScenario(scenarioSpawner);
            }

            if (GlobalLogic.Instance.IsInLevelTutorial())
            {
                GameMenuControl.Instance.DisableLevelTutorial();
            }
        }
        else if (endlessSpawner.enabled && !LevelManager.Instance.levelModeActive)
        {
            if (IsBossShip)
            {
                GlobalLogic.Instance.BossKilled();
                // Endless bosses also end the current segment's boss before being removed by id.
                endlessSpawner.KillSegmentBoss();
                endlessSpawner.KillBossShip(shipId);
            }
            else
            {
                RemoveShipFromEndless(endlessSpawner);
            }
        }
    }

    public void RemoveShipFromScenario(ScenarioSpawner currentScenarioSpawner)
    {
        if (IsOnScrapAlready)
        {
            return;
        }

        currentScenarioSpawner.KillWaveShip(shipId);
        // Each non-boss kill in a scenario moves the progress bar with false.
        GameMenuControl.Instance.UpdateProgressBar(false);
    }

    public void RemoveShipFromEndless(EndlessSpawner currentEndlessSpawner)
    {
        if (IsOnScrapAlready)
        {
            return;
        }

        currentEndlessSpawner.KillWaveShip(shipId);
    }

    /// <summary>
    /// Same spawner choice as RemoveShipsFromSpawner, but bosses are also removed through the
    /// ordinary wave path and no boss, tutorial or stats handling happens.
    /// </summary>
    public void RemoveShipFromScenarioType()
    {
        var scenarioSpawner = ReferencesHolder.instance.scenarioSpawner;
        var endlessSpawner = ReferencesHolder.instance.endlessSpawner;

        if (scenarioSpawner.enabled && LevelManager.Instance.levelModeActive)
        {
            RemoveShipFromScenario(scenarioSpawner);
        }
        else if (endlessSpawner.enabled && !LevelManager.Instance.levelModeActive)
        {
            RemoveShipFromEndless(endlessSpawner);
        }
    }

    /// <summary>
    /// Order matters: RemoveShip counts the kill and releases the slot while the components still
    /// exist, then ShipDrowned destroys the object.
    /// </summary>
    public void SecureDestroyWaterShip()
    {
        if (IsWaterSorterShip)
            return;

        RemoveShip();
        ShipDrowned();
    }

    /// <summary>
    /// Resets velocity of the objects and pushes them down
    /// </summary>
    /// <param name="enemyObjects"></param>
    /// <param name="velocityForce"></param>
    protected void AddForceToEnemies(Rigidbody2D[] enemyObjects, float velocityForce)
    {
        // Each body gets a straight-down velocity; a velocityForce of 4 gives (0, -4). The deck
        // flag is set whenever the array is non-null, even if it is empty.
        if (enemyObjects != null)
        {
            for (int a = 0; a < enemyObjects.Length; a++)
            {
                Rigidbody2D enemyToPush = enemyObjects[a];
                enemyToPush.velocity = Vector2.zero;
                enemyToPush.velocity = new Vector2(0, -velocityForce);
            }

            _movementController.IsStickOnDeckPositionFlag = true;
        }
    }

    public List<StickmanAnimationController> GetEnemiesOfType(StickmanAnimationController.Animations stickState,
        DrownShip.Enemies[] enemiesOfShip)
    {
        List<StickmanAnimationController> enemies = new List<StickmanAnimationController>();

        for (int a = 0; a < enemiesOfShip.Length; a++)
        {
            // Entries with no enemy object or no StickmanAnimationController are skipped, and only
            // those whose current animation equals stickState are returned.
            if (enemiesOfShip[a].enemy != null &&
                enemiesOfShip[a].enemy.GetComponent<StickmanAnimationController>() &&
                enemiesOfShip[a].enemy.GetComponent<StickmanAnimationController>().mCurrentAnimation == stickState)
            {
                enemies.Add(enemiesOfShip[a].enemy.GetComponent<StickmanAnimationController>());
            }
        }

        return enemies;
    }

    /// <summary>
    /// Checks if all enemies are dead
    /// </summary>
    /// <param name="allEnemies"></param>
    /// <returns></returns>
    protected bool CheckIfAllEnemiesInWaterAreDead(DrownShip.Enemies[] allEnemies)
    {
        // An enemy counts as dead when its character is dead or its cannon parts are constructive.
        // All on an empty list is true, so an empty array reports all dead.
        List<bool> statuses = new List<bool>();

        for (int i = 0; i < allEnemies.Length; i++)
        {
            if (allEnemies[i].characterLogic.isDead || allEnemies[i].cannonLogic.cannonPartsConstructive)
            {
                statuses.Add(true);
            }
            else
            {
                statuses.Add(false);
            }
        }

        bool allDead = statuses.All(x => x);
        return allDead;
    }

    /// <summary>
    /// Toggles between shooting
    /// </summary>
    /// <param name="toggleOn"></param>
    public void ToggleCannonShoot(bool toggleOn)
    {
        // Only submarines toggle their child weapons; for other categories the call changes
        // nothing.
        if (ThisShipCategory == ShipCategory.Submarine)
        {
            CannonMain[] allWeapons = GetComponentsInChildren<CannonMain>();
            foreach (CannonMain weapon in allWeapons)
            {
                weapon.canShootTheWeapon = toggleOn;
            }
        }
    }

    /// <summary>
    /// Checks if all turrets are dead
    /// </summary>
    /// <returns></returns>
    public bool AreAllSpecialWeaponsDead()
    {
        // An empty array returns false here, so ships without special weapons are never scrapped
        // through DestroyShipIfSpecialWeaponsDead.
        if (SpecialWeaponSpawns.Length == 0)
        {
            return false;
        }

        // True only when every special weapon has cannonPartsConstructive set.
        var previousStatus = SpecialWeaponSpawns.All(x => x.cannonPartsConstructive);

        if (previousStatus)
        {
            return true;
        }

        return false;
    }

    public void DestroySpecialWeapons()
    {
        for (int i = 0; i < SpecialWeaponSpawns.Length; i++)
        {
            // Null slots in the array are skipped.
            if (SpecialWeaponSpawns[i] != null)
            {
                SpecialWeaponSpawns[i].CannonDestroyed();
            }
        }
    }

    public void DestroyShipIfSpecialWeaponsDead()
    {
        if (IsOnScrapAlready)
        {
            return;
        }

        if (AreAllSpecialWeaponsDead())
        {
            // Scrapping starts 2 seconds after the last special weapon is found dead.
            MakeShipOnScrap(2f);
        }
    }

    /// <summary>
    /// Pushes the ship when a scrap part or cannon is hit by a projectile
    /// </summary>
    /// <param name="collider2d"></param>
    /// <param name="projectile"></param>
    /// <param name="onShipCollision"></param>
    public void AddForceToShip(UnityEngine.Collision2D collider2d, Logic.Projectile projectile, OnShipCollisions onShipCollision)
    {
        // Sorter ships are never pushed, and only hits on objects tagged ScrapPart or Cannon lead
        // to a push.
        if (IsWaterSorterShip)
        {
            return;
        }

        if (collider2d.gameObject.CompareTag("ScrapPart") || collider2d.gameObject.CompareTag("Cannon"))
        {
            AddForceToShip(projectile, onShipCollision);
        }
    }

    public void AddForceToShip(Logic.Projectile projectile, OnShipCollisions onShipCollision)
    {
        if (!CanAddBackForce)
        {
            return;
        }

        // Only the vertical component of the projectile's velocity is used as the push direction,
        // while the full speed is tested against the threshold below.
        Vector2 projectileRbVelocity = projectile.GetRigidbody().velocity;
        float projectileRbVelM = projectile.GetRigidbody().velocity.magnitude;
        Vector2 relativeForce = new Vector2(0, projectileRbVelocity.y);

        var forceOnShipHit = projectile.GetForceOnShipHit();

        // The first hit while the ship is not stuck on deck sets the flag, schedules its reset
        // after 0.5 seconds and raises the force by half; a force of 10 becomes 15.
        if (!_movementController.IsStickOnDeckPositionFlag)
        {
            _movementController.IsStickOnDeckPositionFlag = true;
            this.RunDelayed(IsStickOnDeckPositionFlagFalse, .5f);
            forceOnShipHit = projectile.GetForceOnShipHit() * 1.5f;
        }

        // Projectiles at speed 5 or below do not push. For example, a vertical velocity of -8, a
        // force of 15 and a weight of 100 give a force of (0, -1200000).
        if (projectileRbVelM > 5)
        {
            _shipObjectBody.AddForce((relativeForce) * forceOnShipHit * ShipWeightNormal);

            CanAddBackForce = false;
            onShipCollision.DataSentWasRocket = true;
        }
    }

    public void WaterBossDestroyShip(ShipMain shipBoss)
    {
        if (IsBossShip)
        {
            // Only a boss acts: it drowns the given ship from its right side and then moves itself
            // to its special position.
            shipBoss.DrownShipFromSide(ShipModule.ModulePart.Right);
            _movementController.SetSpecialShipPosition();
        }
    }

    /// <summary>
    /// Runs event after duration
    /// </summary>
    /// <param name="eventToAction"></param>
    /// <param name="duration"></param>
    protected void RunEventAfterDuration(Action eventToAction, float duration)
    {
        // The delayed action deactivates the GameObject before invoking the optional callback.
        UnityAction ShipEvent = () =>
        {
            gameObject.SetActive(false);
            if (eventToAction != null)
                eventToAction();
        };

        // Scheduling happens only for on-screen ships that are not sorters. isShipNotActive is set
        // immediately, while the deactivation waits for the duration; otherwise neither the
        // deactivation nor the callback runs.
        if (IsOnScreenFlag && !IsWaterSorterShip)
        {
            isShipNotActive = true;
            this.RunDelayed(ShipEvent, duration);
        }
    }

    public void SinkWaterShip()
    {
        // Only water ships with an intact center count a death here. When the count hits zero,
        // SinkEvent scraps the ship after 2.5 seconds.
        if (ThisShipCategory == ShipCategory.Water && !IsCenterOfShipDestroyed)
        {
            EnemyHasDied(SinkEvent);
        }
    }

    public ShipModule GetModule(ShipModule.ModulePart module)
    {
        ShipModule shipModuleToDestroy = _shipModules.GetModule(module);

        return shipModuleToDestroy;
    }

    /// <summary>
    /// Safe destroy ShipModule
    /// </summary>
    /// <param name="moduleSide"></param>
    public void DrownShipFromSide(ShipModule.ModulePart moduleSide)
    {
        if (IsOnScrapAlready)
        {
            return;
        }

        ShipModule shipModuleToDestroy = _shipModules.GetModule(moduleSide);
        // If the requested side has no module, the whole ship is scrapped through its center
        // module instead.
        if (shipModuleToDestroy != null)
        {
            shipModuleToDestroy.DestroyAllModuleParts();
        }
        else
        {
            MakeShipOnScrap();
        }
    }

    public void MakeAllModulesOnScrap(bool deactivated = true)
    {
        // With the default of true the call returns at once; only an explicit false destroys every
        // module's parts.
        if (deactivated)
            return;

        for (int i = 0; i < _shipModules.modules.Length; i++)
        {
            ShipModule shipModule = _shipModules.modules[i];
            shipModule.DestroyAllModuleParts();
        }
    }
    
    /// <summary>
    /// Makes ship on scrap
    /// </summary>
    public void MakeShipOnScrap(float time = 0.1f)
    {
        if (IsOnScrapAlready)
        {
            return;
        }

        var centerModule = _shipModules.GetModule(ShipModule.ModulePart.Center);

        // A ship without a center module is left unchanged. Otherwise its parts are destroyed
        // after the given delay, 0.1 seconds by default.
        if (centerModule != null)
        {
            this.RunDelayed(() => { centerModule.DestroyAllModuleParts(); }, time);
        }
    }

    /// <summary>
    /// Scheduled by AddForceToShip to end the on-deck state half a second after the first boosted
    /// hit.
    /// </summary>
    private void IsStickOnDeckPositionFlagFalse()
    {
        _movementController.IsStickOnDeckPositionFlag = false;
    }

    /// <summary>
    /// Callback that SinkWaterShip passes to EnemyHasDied.
    /// </summary>
    private void SinkEvent()
    {
        MakeShipOnScrap(2.5f);
    }
}
