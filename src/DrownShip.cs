/*
 * Drives an enemy ship's death: it detects whirlpool contact, runs the different drowning paths,
 * sinks and rotates the hull or its broken parts each physics step, and manages the crew listed in
 * enemies. Awake gathers components, then Start caches each crew member's components, reads sink
 * speeds from GameBalance and prepares rowers and warriors. The drown entry points set state flags
 * (isDrowning, isRotating, isBrokenInCenter, isRotatingLeft) that FixedUpdate reads every step to
 * move the ship. ShipDrown(float) raises ShipDrowning, whose handlers are added in OnEnable, and
 * then schedules ShipDrowned after a delay.
 */
using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class DrownShip : ShipMain
{
    /// <summary>
    /// Raised by ShipDrownInvoke at the start of ShipDrown(float); OnEnable adds HandleDrown and
    /// then ActivateRagdolls, so the crew stop attacking before they die.
    /// </summary>
    public event DrownShip.onDrown ShipDrowning;
    /// <summary>
    /// Set in Awake from a PeriscopeSubmarine on the same object; null when there is none, which
    /// turns DrownPeriscopeSubmarineWithoutDestruct into a no-op.
    /// </summary>
    [UnityEngine.HideInInspector] public PeriscopeSubmarine periscopeSubmarine = null; 
	
	/// <summary>
	/// Runs 2.2 s after DrownPeriscopeSubmarineWithoutDestruct. It only takes the ship out of its
	/// scenario type and sends it to the drown point, without raising ShipDrowning.
	/// </summary>
	private void OnSubmarineKilled()
    {
        this.RemoveShipFromScenarioType();
        this.shipMoveController.MoveShipToDrownPointOnly();
    }

    /// <summary>
    /// A forceDestroyTime of 0 means use ShipDrownTime, so CenterBoat() finishes after 5 s by
    /// default while the whirlpool path's DrownOnly(2f) finishes after 2 s. Tweens on the transform
    /// are killed so they stop moving a sinking ship.
    /// </summary>
    public void ShipDrown(float forceDestroyTime = 0f)
    {
        this.ShipDrownInvoke();
        Go.killAllTweensWithTarget(base.transform);
        float time;
        if (forceDestroyTime == 0f)
        {
            time = this.ShipDrownTime;
        }
        else
        {
            time = forceDestroyTime;
        }
        // Disabling the health component stops its Unity callbacks for the rest of the sink.
        this.shipInit.enabled = false;
        this.RunDelayed(new UnityEngine.Events.UnityAction(this.ShipDrowned), time);
    }

    /// <summary>
    /// Latches the first whirlpool hit so that later trigger entries do not schedule a second kill.
    /// </summary>
    private bool whirlpoolKillStarted;

    private void OnTriggerEnter2D(Collider2D other)
    {
        CollisionWithTerritoryBorder(other);
        if (other.gameObject.CompareTag("WhirlpoolDestroyCollider"))
        {
            if (this.isDrowning)
            {
                return;
            }
            if (this.whirlpoolKillStarted)
            {
                return;
            }
            this.StopEnemiesAttacks();
            // The kill waits 3 s, then PlayerWhirlpoolKillAction sinks the ship with a 2 s destroy
            // delay.
            this.RunDelayed(this.PlayerWhirlpoolKillAction, 3f);
            // Set before the gold call, so AddMultiKillGoldForSmallerShips always receives true
            // here.
            this.whirlpoolKillStarted = true;
            if (SkillsControl.Instance.currentWhirlpool != null)
            {
                SkillsControl.Instance.currentWhirlpool.AddMultiKillGoldForSmallerShips(this.whirlpoolKillStarted, this);
            }
        }
    }

    /// <summary>
    /// Reads characterLogic, so it relies on CacheEnemyComponents having run first.
    /// </summary>
    private void CollectRowers()
    {
        for (int i = 0; i < this.enemies.Length; i++)
        {
            if (this.enemies[i].characterLogic.animationController.mCurrentAnimation == StickmanAnimationController.Animations.Rower || this.enemies[i].characterLogic.animationController.mCurrentAnimation == StickmanAnimationController.Animations.KamikadzeRower)
            {
                this.rowers.Add(this.enemies[i].characterLogic);
            }
        }
    }

    /// <summary>
    /// The Unity object bool check guards each assignment, so a crew member with no such component
    /// keeps a null field. CannonMain is looked up in the parents as well as on the enemy itself.
    /// </summary>
    private void CacheEnemyComponents()
    {
        for (int i = 0; i < this.enemies.Length; i++)
        {
            if (this.enemies[i].enemy.GetComponent<CharacterLogic>())
            {
                this.enemies[i].characterLogic = this.enemies[i].enemy.GetComponent<CharacterLogic>();
            }

            if (this.enemies[i].enemy.GetComponent<EnemyAimingD>())
            {
                this.enemies[i].archer = this.enemies[i].enemy.GetComponent<EnemyAimingD>();
            }

            if (this.enemies[i].enemy.GetComponentInParent<CannonMain>())
            {
                this.enemies[i].cannonLogic = this.enemies[i].enemy.GetComponentInParent<CannonMain>();
            }
        }
    }

    /// <summary>
    /// Null slots in shipParts are skipped.
    /// </summary>
    private void EnableShipParts()
    {
        for (int i = 0; i < this.shipParts.Length; i++)
        {
            if (this.shipParts[i] != null)
            {
                this.shipParts[i].simulated = true;
            }
        }
    }

    /// <summary>
    /// Only acts for ships that carry a PeriscopeSubmarine. Inside a whirlpool it just frees
    /// rotation and returns; otherwise it freezes rotation and hands off to OnSubmarineKilled after
    /// 2.2 s, unless the ship is already heading to the drown point or drowning.
    /// </summary>
    public void DrownPeriscopeSubmarineWithoutDestruct()
    {
        if(periscopeSubmarine == null)
            return;
        
        if (this.isInWhirlpool)
        {
            this.shipRb.freezeRotation = false;
            return;
        }
        if (this.shipMoveController.isMovingToDrownPoint)
        {
            return;
        }
        if (this.isDrowning)
        {
            return;
        }
        this.shipRb.freezeRotation = true;
        this.RunDelayed(new UnityEngine.Events.UnityAction(this.OnSubmarineKilled), 2.2f);
    }

    /// <summary>
    /// Waits until every enemy in the water is dead. The delayed StopAndDrownSubmarine does not
    /// check isDrowning again when it runs 1.5 s later.
    /// </summary>
    public void DrownWithoutDestructSubmarine()
    {
        if (this.ThisShipCategory != ShipMain.ShipCategory.Submarine)
            return;
        
        if (this.isInWhirlpool)
        {
            this.shipRb.freezeRotation = false;
            return;
        }
        
        if (!this.CheckIfAllEnemiesInWaterAreDead(this.enemies))
            return;
        
        if (this.shipMoveController.isMovingToDrownPoint)
        {
            return;
        }

        if (this.isDrowning)
        {
            return;
        }
        
        this.shipRb.freezeRotation = true;
        this.RunDelayed(new UnityEngine.Events.UnityAction(this.StopAndDrownSubmarine), 1.5f);
    }

    /// <summary>
    /// Breaks the ship in half: isBrokenInCenter makes FixedUpdate sink every part in shipParts and
    /// turn the first and last parts in opposite directions. A kinematic body is no longer moved by
    /// forces or gravity, so only these scripted moves act on it.
    /// </summary>
    public void CenterBoat(float forceDestroyTime = 0f)
    {
        if (this.isDrowning)
        {
            return;
        }
        
        this.shipMoveController.StopShipMoving();
        this.shipRb.isKinematic = true;
        this.shipRb.freezeRotation = true;
        this.isRotating = true;
        this.isBrokenInCenter = true;
        this.isDrowning = true;
        this.ShipDrown(forceDestroyTime);
    }

    /// <summary>
    /// isRotatingLeft stays false, so the whole hull turns at rightRotationSpeed (+30 × 0.45 = 13.5
    /// degrees per second) while SinkShip lowers it.
    /// </summary>
    public void LeftBoat(float forceDestroyTime = 0f)
    {
        if (this.isDrowning)
        {
            return;
        }

        this.shipMoveController.StopShipMoving();
        this.shipRb.isKinematic = true;
        this.isRotating = true;
        this.isDrowning = true;
        this.ShipDrown(forceDestroyTime);
    }

    /// <summary>
    /// Sets isRotatingLeft, so the hull turns at leftRotationSpeed, −13.5 degrees per second after
    /// the 0.45 multiplier.
    /// </summary>
    public void RightBoat(float forceDestroyTime = 0f)
    {
        if (this.isDrowning)
        {
            return;
        }

        this.shipMoveController.StopShipMoving();
        this.shipRb.isKinematic = true;
        this.isRotating = true;
        this.isRotatingLeft = true;
        this.isDrowning = true;
        this.ShipDrown(forceDestroyTime);
    }
    
    /// <summary>
    /// Submarines only: the cannoniers enter, a periscope submarine fires a delayed projectile, and
    /// every kind except Submarine_1B_Water gets its rotation unfrozen.
    /// </summary>
    public void OnSubmarineArrive()
    {
        if (this.ThisShipCategory != ShipMain.ShipCategory.Submarine)
            return;
        
        this.ActivateCannonierAnimation();
        if (this.periscopeSubmarine != null)
            this.periscopeSubmarine.CreateProjectileDelayed();

        if(this.ShipKind != ShipMain.ShipKindOf.Submarine_1B_Water)
            this.shipRb.freezeRotation = false;
    }

    private void OnEnable()
    {
        this.ShipDrowning += new DrownShip.onDrown(this.HandleDrown);
        this.ShipDrowning += new DrownShip.onDrown(this.ActivateRagdolls);
    }

    /// <summary>
    /// OnEnable subscribes these handlers, so unsubscribing here stops a re-enabled object from
    /// piling up duplicate handlers.
    /// </summary>
    private void OnDisable()
    {
        this.ShipDrowning -= this.HandleDrown;
        this.ShipDrowning -= this.ActivateRagdolls;
        Go.killAllTweensWithTarget(base.transform);
    }

    /// <summary>
    /// Default ShipDrowning handler: the crew stop attacking and the ship is counted as killed, so
    /// its slot is freed and its coins are paid.
    /// </summary>
    private void HandleDrown()
    {
        this.StopEnemiesAttacks();
        this.RemoveShip();
    }

    /// <summary>
    /// Sets a straight-down velocity on each non-null part, e.g. sinkSpeed 2 gives (0, −2). Because
    /// FixedUpdate calls this every step, the velocity is applied again each step.
    /// </summary>
    private void SinkShipParts(Rigidbody2D[] parts, float sinkSpeed)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] != null)
            {
                parts[i].velocity = new Vector2(0f, -sinkSpeed);
            }
        }
    }

    /// <summary>
    /// With no subscribers the event is null, so it is skipped rather than called.
    /// </summary>
    private void ShipDrownInvoke()
    {
        if (this.ShipDrowning != null)
        {
            this.ShipDrowning();
        }
    }

    /// <summary>
    /// Collision between this ship's collider and any collider tagged ActiveColliders is turned off
    /// for that pair.
    /// </summary>
    private void CollisionWithTerritoryBorder(Collider2D other)
    {
        if (other.gameObject.CompareTag("ActiveColliders"))
        {
            Physics2D.IgnoreCollision(base.GetComponent<Collider2D>(), other.GetComponent<Collider2D>());
        }
    }

    /// <summary>
    /// Called every FixedUpdate and does nothing until isDrowning is set. A ship broken in the
    /// centre sinks its parts, at double speed inside a whirlpool; any other ship is lowered as a
    /// whole by the movement controller.
    /// </summary>
    private void ShipDrown()
    {
        if (this.isDrowning)
        {
            if (this.isBrokenInCenter)
            {
                float v = this.isInWhirlpool ? this.whirlpoolPartsSinkSpeed : this.partsSinkSpeed;
                this.SinkShipParts(this.shipParts, v);
            }
            else
            {
                this.shipMoveController.SinkShip(this.shipSinkSpeed, false, Vector2.zero);
            }
        }
    }

    /// <summary>
    /// Components must be cached before rowers are collected, because CollectRowers reads
    /// characterLogic. Warriors are removed before EnemiesWereAddedToObject so that dropped
    /// warriors are never counted. The whirlpool part sink speed is twice the normal one.
    /// </summary>
    private void Start()
    {
        this.CacheEnemyComponents();
        this.partsSinkSpeed = GameBalance.data.BIG_SHIP_PARTS_SINK_SPEED;
        this.whirlpoolPartsSinkSpeed = GameBalance.data.BIG_SHIP_PARTS_SINK_SPEED * 2f;
        this.shipSinkSpeed = this.GetShipSinkSpeed();
        this.CollectRowers();
        this.ToggleRowerMoveAnimation(true);
        this.ToggleWarriors();
        this.EnemiesWereAddedToObject(this.enemies);
        this.EnableShipParts();
    }

    /// <summary>
    /// Sinking runs before rotation within each physics step.
    /// </summary>
    private void FixedUpdate()
    {
        this.ShipDrown();
        this.RotateDrowingBoatBottomPart();
        this.UpdateActivationTimer();
    }

    /// <summary>
    /// Runs after 0.2 s; playAnimation is captured by the closure, so the value in effect when the
    /// call was made is the one applied.
    /// </summary>
    public void ToggleRowerMoveAnimation(bool playAnimation = true)
    {
        this.RunDelayed(() =>
        {
            for (int i = 0; i < this.rowers.Count; i++)
            {
                this.rowers[i].animationController.PlayRowerAnimation(playAnimation);
            }
        }, 0.2f);
    }

    /// <summary>
    /// ShipDrown(0f) falls back to ShipDrownTime. isDrowning is not set on this path, so the
    /// per-step sinking in ShipDrown() stays idle while the controller moves the ship to the drown
    /// point.
    /// </summary>
    private void StopAndDrownSubmarine()
    {
        this.shipMoveController.StopShipMoving();
        this.ShipDrown(0f);
        this.shipMoveController.MoveShipToDrownPointOnly();
    }

    private void PlayerWhirlpoolKillAction()
    {
        this.DrownOnly(2f);
    }

    /// <summary>
    /// Unlike CenterBoat and its two siblings, this skips the isDrowning guard and leaves the
    /// rotation flags alone, so it can run even on a ship that is already drowning.
    /// </summary>
    public void DrownOnly(float forceDestroyTime = 0f)
    {
        this.isDrowning = true;
        this.ShipDrown(forceDestroyTime);
    }

    /// <summary>
    /// Only crew with a cached cannon are affected.
    /// </summary>
    public void DestroyCannons()
    {
        for (int i = 0; i < this.enemies.Length; i++)
        {
            if (this.enemies[i].cannonLogic != null)
            {
                this.enemies[i].cannonLogic.CannonDestroyed();
            }
        }
    }

    /// <summary>
    /// Non-boss ships and bosses without a BossHitShip child are left unchanged.
    /// </summary>
    public void DisableBossHitCollider()
    {
        if (this.IsBossShip)
        {
            BossHitShip bossHit = base.GetComponentInChildren<BossHitShip>();
            if (bossHit != null)
            {
                bossHit.DisableObject();
            }
        }
    }

    /// <summary>
    /// Crew that are inactive, that have no CharacterLogic, or whose animation already reports
    /// death are skipped, so StickmanDeath is not repeated on them.
    /// </summary>
    public void ActivateRagdolls()
    {
        if (this.ThisShipCategory == ShipMain.ShipCategory.Submarine)
        {
            this.ToggleCannonShoot(false);
        }

        for (int i = 0; i < this.enemies.Length; i++)
        {
            if (this.enemies[i].enemy != null && this.enemies[i].enemy.activeSelf && this.enemies[i].characterLogic &&
                !this.enemies[i].characterLogic.animationController.IsStickmanDead())
            {
                this.enemies[i].characterLogic.StickmanDeath();
            }
        }
    }

    /// <summary>
    /// The Enter flag is set on every cannonier animator first; the cannons start 0.25 s later in
    /// SubmarineCannonierEntrance.
    /// </summary>
    private void ActivateCannonierAnimation()
    {
        if (this.ThisShipCategory == ShipCategory.Submarine)
        {
            if (this.cannonierAnimators.Length == 0)
            {
                return;
            }
            
            for (int i = 0; i < this.cannonierAnimators.Length; i++)
            {
                this.cannonierAnimators[i].SetBool(AnimationsNames.Enter, true);
            }
            this.RunDelayed(new UnityEngine.Events.UnityAction(SubmarineCannonierEntrance), 0.25f);
        }
    }

    /// <summary>
    /// The category is checked again because this method is public and can be called directly.
    /// </summary>
    public void SubmarineCannonierEntrance()
    {
        if (this.ThisShipCategory == ShipCategory.Submarine)
        {
            if (this.enemies.Length == 0)
            {
                return;
            }

            for (int i = 0; i < this.enemies.Length; i++)
            {
                if (this.enemies[i].cannonLogic)
                {
                    this.enemies[i].cannonLogic.DelayedStartSubmarinesCannon();
                }
            }
        }
    }
    
    /// <summary>
    /// Whole-hull case: rotation changes by speed × 0.45 × fixedDeltaTime, e.g. 30 × 0.45 × 0.02 =
    /// 0.27 degrees per step at a 0.02 s step. Broken case: the first part turns at −24 and the
    /// last part at +24 degrees per second, so the two halves split apart.
    /// </summary>
    private void RotateDrowingBoatBottomPart()
    {
        if (this.isRotating)
        {
            if (!this.isBrokenInCenter)
            {
                if (this.isRotatingLeft)
                {
                    this.currentRotationSpeed = this.leftRotationSpeed;
                }
                else
                {
                    this.currentRotationSpeed = this.rightRotationSpeed;
                }
                this.shipRb.MoveRotation(this.shipRb.rotation + this.currentRotationSpeed * this.shipRotationMultiplier * Time.fixedDeltaTime);
            }
            else if (this.shipParts.Length > 0)
            {
                this.shipParts[0].MoveRotation(this.shipParts[0].rotation + this.leftRotationSpeed * this.partsRotationMultiplier * Time.fixedDeltaTime);
                this.shipParts[this.shipParts.Length - 1].MoveRotation(this.shipParts[this.shipParts.Length - 1].rotation + this.rightRotationSpeed * this.partsRotationMultiplier * Time.fixedDeltaTime);
            }
        }
    }

    /// <summary>
    /// Called from FixedUpdate, where Time.deltaTime returns the fixed step. While inactive, the
    /// timer counts down from 1 s; when it reaches 0 the ship becomes active and the timer is reset
    /// to 1.
    /// </summary>
    private void UpdateActivationTimer()
    {
        if (this.isActivationSkipped)
        {
            return;
        }
        if (!this.isActive)
        {
            this.activationTimer -= Time.deltaTime;
            if (this.activationTimer <= 0f)
            {
                this.isActive = true;
                this.activationTimer = 1f;
            }
        }
    }

    /// <summary>
    /// Ships of one to five blocks get their own balance value; every other ShipAIStatus gets the
    /// submarine sink speed.
    /// </summary>
    private float GetShipSinkSpeed()
    {
        switch (this.ShipAIStatus)
        {
            case ShipMovementController.ShipInfo.Ship_1_Blocks:
                return GameBalance.data.SHIP_1_SINK_SPEED;
            case ShipMovementController.ShipInfo.Ship_2_Blocks:
                return GameBalance.data.SHIP_2_SINK_SPEED;
            case ShipMovementController.ShipInfo.Ship_3_Blocks:
                return GameBalance.data.SHIP_3_SINK_SPEED;
            case ShipMovementController.ShipInfo.Ship_4_Blocks:
                return GameBalance.data.SHIP_4_SINK_SPEED;
            case ShipMovementController.ShipInfo.Ship_5_Blocks:
                return GameBalance.data.SHIP_5_SINK_SPEED;
            default:
                return GameBalance.data.SUBMARINE_SINK_SPEED;
        }
    }
    
    public void StopEnemiesAttacks()
    {
        for (int i = 0; i < this.enemies.Length; i++)
        {
            if (this.enemies[i].archer != null)
            {
                this.enemies[i].archer.StopShooting();
            }
            if (this.enemies[i].cannonLogic != null)
            {
                this.enemies[i].cannonLogic.StopShooting();
            }
        }
    }

    public List<StickmanAnimationController> GetWarriors()
    {
        return this.GetEnemiesOfType(StickmanAnimationController.Animations.Warrior, this.enemies);
    }

    /// <summary>
    /// Acts only in level mode below the warrior minimum level. Each matching enemy is hidden and
    /// dropped from enemies through GameExtensions.RemoveAt, and the array is reassigned while the
    /// loop is still running.
    /// </summary>
    public void ToggleWarriors()
    {
        if (!LevelManager.Instance.levelModeActive)
        {
            return;
        }
        if (LevelManager.Instance.currentLevel < GameBalance.data.MINIMUM_LEVEL_FOR_WARRIORS_TO_APPEAR)
        {
            for (int i = 0; i < this.enemies.Length; i++)
            {
                if (this.enemies[i].enemy.GetComponent<StickmanAnimationController>().mCurrentAnimation == StickmanAnimationController.Animations.Warrior)
                {
                    this.enemies[i].enemy.gameObject.SetActive(false);
                    this.enemies = GameExtensions.RemoveAt(this.enemies, i);
                }
            }
        }
    }

    /// <summary>
    /// shipRb is a serialized field, so it is passed to InitComponentsOfShip as it was set in the
    /// Inspector; the other components are looked up on this object or its children.
    /// </summary>
    private void Awake()
    {
        this.shipMoveController = base.GetComponentInChildren<ShipMovementController>();
        this.shipInit = base.GetComponent<ShipHealthSystem>();
        this.periscopeSubmarine = base.GetComponent<PeriscopeSubmarine>();
        this.InitComponentsOfShip(this.shipMoveController.type, this.shipRb, this.shipMoveController, base.GetComponent<PolygonCollider2D>(), this.shipInit, false, this, null);
        this.ImbaCoinsOnDrown = GlobalLogic.Instance.ImbaCoinsOnDrown;
    }

    /// <summary>
    /// enemy and enemiePosition are set in the Inspector; CacheEnemyComponents fills in the three
    /// hidden references at Start.
    /// </summary>
    [Serializable]
    public class Enemies
    {
        public GameObject enemy;
        public ShipMain.ShipSideParts enemiePosition;
        [HideInInspector] public CharacterLogic characterLogic;
        [HideInInspector] public EnemyAimingD archer;
        [HideInInspector] public CannonMain cannonLogic;
    }

    public delegate void onDrown();
    
    public Enemies[] enemies;
	public Animator[] cannonierAnimators;
    public bool isDrowning;
    /// <summary>
    /// Destroy delay in seconds, used whenever ShipDrown is given 0.
    /// </summary>
    public float ShipDrownTime = 5f;
    public bool isActivationSkipped;
    private bool isActive;
    private bool ImbaCoinsOnDrown;
    private ShipMovementController shipMoveController;
    private ShipHealthSystem shipInit;
    public Rigidbody2D shipRb;
    /// <summary>
    /// In the broken-in-centre case, index 0 and the last index are the two halves that get
    /// rotated.
    /// </summary>
    public Rigidbody2D[] shipParts;
    private List<CharacterLogic> rowers = new List<CharacterLogic>();
    private float shipSinkSpeed;
    private float partsSinkSpeed;
    private float whirlpoolPartsSinkSpeed;
    private float rightRotationSpeed = 30f;
    private float leftRotationSpeed = -30f;
    private float currentRotationSpeed;
    private bool isRotating;
    private bool isBrokenInCenter;
    private bool isRotatingLeft;
    /// <summary>
    /// The hull turns at 45% of the base speed and the broken parts at 80%.
    /// </summary>
    private float shipRotationMultiplier = 0.45f;
    private float partsRotationMultiplier = 0.8f;
    private float activationTimer = 1f;
}
