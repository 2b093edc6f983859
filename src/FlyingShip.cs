/*
 * Drives a balloon-carried enemy ship through its whole life: it scales in, flies its root body
 * toward a target point, hovers, and then comes down or floats away depending on what was
 * destroyed. SetMovePosition arms FixedUpdate, which steers the balloon until it is close to the
 * target; OnArrivedAtPosition then starts a looping hover tween and turns the colliders back on.
 * Sail collection, side destruction and the whole-ship trigger each set state flags (bPrevBallAsc,
 * lSideDestr, rSideDestr, bAllSidesDestroyed, bBallIsDestroyed) that change which FixedUpdate
 * branches run. These paths end in CallEndGameFailMethods, which raises the death event at most
 * once, and in DestroyShip, which notifies the spawn manager once.
 */
using Logic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class FlyingShip : ShipMain {

    #region BOOLEAN VARS

    /// <summary>
    /// When true, the two hover tweens keep restarting each other. StopHovering clears it.
    /// </summary>
    public bool shouldMoveBallonAhead;
    /// <summary>
    /// Set once the balloon starts rising or failing. It blocks steering in FixedUpdate and blocks
    /// RotateBalloon, and while hovering is off it lets FixedUpdateSpeeds push rb2 upward.
    /// </summary>
    public bool bPrevBallAsc;
    public Vector3 moveToPos;
    /// <summary>
    /// Set by SetMovePosition and cleared by StopMoving. ScaleToPosition also refuses to run while
    /// it is true.
    /// </summary>
    bool canBeMoved;
    public FlyingSpawnerPoint spawnerPoint;
    bool destroyedOnce;
    [HideInInspector] public bool lSideDestr;
    [HideInInspector] public bool rSideDestr;
    public bool bEndGame;
    bool bAllSidesDestroyed;
    bool bBallIsDestroyed;
    bool bIsBalooonFalling;
    [HideInInspector] public bool balloonRotated;
    /// <summary>
    /// Start overwrites this with calcBalloonShipMoveSpeed.
    /// </summary>
    float shipMoveSpeed = 10f;
    public bool shouldFloatAfterDestroy = true;
    /// <summary>
    /// TriggerWholeShipToSky only schedules the ascent while this is zero or negative.
    /// </summary>
    public float floatTime;
    public float floatingTimeValues = 5f;
    public bool scaleDirection;
    public int positionSize = 1;
    /// <summary>
    /// distance and stopSec are one-shot countdowns used by rotateBalloonRoll and never reset. With
    /// a 0.02 fixed step, stopSec runs out on the third step, steering lasts about seven steps, and
    /// release happens on about the tenth.
    /// </summary>
    float distance = 0.15f;
    float stopSec = 0.05f;

    #endregion

    #region REFERNECES

    public Transform balloon;
    public Rigidbody2D rb;
    public Rigidbody2D rb2;
    /// <summary>
    /// This object's own Rigidbody2D, so setting its velocity moves the whole ship.
    /// </summary>
    Rigidbody2D rbBalloon;
    public GameObject[] ropes;
    public HingeJoint2D joint2d;
    public Enemies[] enemies;
    public HingeJoint2D[] joints2d;
    /// <summary>
    /// Hinge on rb2's object. joint2dlimit is a struct copy of its limits, so any edit must be
    /// assigned back to joint.limits.
    /// </summary>
    HingeJoint2D joint;
    JointAngleLimits2D joint2dlimit;
    public CapsuleCollider2D capsuleCollider2d;
    public Collider2D BallonParachute;
    public CapsuleCollider[] playerSideColliders;
    FlyingShipSpawnerManager spawnManager;
    ShipHealthSystem shipHealthSystem;
    SailSwapScr sailSwap;

    #endregion

    /// <summary>
    /// Hover anchor recorded on arrival. Both hover tweens are measured from it.
    /// </summary>
    Vector3 posBef;
    float balloonFSecs = 0.175f;
    /// <summary>
    /// Upward velocity of 10 units per second, shared by both ascent paths.
    /// </summary>
    Vector2 get10VecUp = new Vector2(0, 10);
    bool deathMethodsCalled;
    public bool hasBeenActivated;

    /// <summary>
    /// Subscribed in Start and unsubscribed in OnDisable. Raised only through
    /// CallEndGameFailMethods.
    /// </summary>
    public delegate void DestrShipSpawnManager();
    public event DestrShipSpawnManager DestrShipSpawnManagerEvent;

    #region CODE

    public void DestroyAllSides()
    {
        lSideDestr = true;
        rSideDestr = true;
    }

    /// <summary>
    /// Runs every physics step once the whole ship has been sent skyward, so it keeps rising.
    /// </summary>
    void BallonToSkyN()
    {
        if (bBallIsDestroyed)
        {
            rbBalloon.velocity = get10VecUp;
        }
    }

    void DeactivateFlyingSpawnerPoint()
    {
        if (spawnerPoint != null)
        {
            spawnerPoint.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ping-pong hover: one second down 0.5 units from posBef, then ShouldMoveBallonAheadEnd spends
    /// one second back up, and each onComplete starts the other. The loop stops when the flag is
    /// cleared or when DisableMovingTweens kills the tweens.
    /// </summary>
    void ShouldMoveBallonAhead()
    {
        if (!shouldMoveBallonAhead)
            return;

        GoTweenConfig config = new GoTweenConfig();
        config.position(posBef + new Vector3(0, -0.5f, 0), false);
        config.easeType = GoEaseType.SineInOut;
        config.onComplete((x) => ShouldMoveBallonAheadEnd());
        Go.to(this.transform, 1f, config);
    }

    void ShouldMoveBallonAheadEnd()
    {
        if (!shouldMoveBallonAhead)
            return;

        GoTweenConfig config = new GoTweenConfig();
        config.position(posBef, false);
        config.easeType = GoEaseType.SineInOut;
        config.onComplete((x) => ShouldMoveBallonAhead());
        Go.to(this.transform, 1f, config);
    }

    /// <summary>
    /// Lifts rb2 only while no hover tween is meant to move the ship.
    /// </summary>
    void FixedUpdateSpeeds()
    {
        if (bPrevBallAsc && !shouldMoveBallonAhead)
        {
            rb2.velocity = get10VecUp;
        }
    }

    /// <summary>
    /// Order matters: joint must be fetched before its limits are copied, and enemies must be
    /// cached before the death event can reach ActivateRagdolls. Cannons stay silent until
    /// OnShipBecameVisible.
    /// </summary>
    private void Start()
    {
        SetShipCategory(ShipMain.ShipCategory.Flying);

        this.spawnManager = Singleton<ReferencesHolder>.instance.flyingShipSpawnerManager;

        this.sailSwap = base.GetComponentInChildren<SailSwapScr>();
        this.rbBalloon = base.gameObject.GetComponent<Rigidbody2D>();
        this.shipHealthSystem = base.GetComponent<ShipHealthSystem>();
        this.joint = this.rb2.gameObject.GetComponent<HingeJoint2D>();
        this.joint2dlimit = this.joint.limits;
        this.SetUpEnemies();

        this.InitComponentsOfShip(ShipMovementController.ShipInfo.None, this.rb, null, null, this.shipHealthSystem, true, null, this);
        this.shipMoveSpeed = this.calcBalloonShipMoveSpeed();
        foreach (CannonMain cannon in GetComponentsInChildren<CannonMain>()) cannon.canShootTheWeapon = false;

        this.DestrShipSpawnManagerEvent += this.ActivateRagdolls;
        this.DestrShipSpawnManagerEvent += this.RemoveShip;
        this.DestrShipSpawnManagerEvent += this.DeactivateFlyingSpawnerPoint;
        this.DestrShipSpawnManagerEvent += this.DisableStaticArrowsFromBallon;

        this.EnemiesWereAddedToObject(this.enemies);
    }

    /// <summary>
    /// Skips entries with no enemy, no cached CharacterLogic, or an already dead character.
    /// </summary>
    public void ActivateRagdolls()
    {
        for (int i = 0; i < this.enemies.Length; i++)
        {
            if (this.enemies[i].enemy != null && this.enemies[i].characterLogic && !this.enemies[i].characterLogic.isDead)
            {
                this.enemies[i].characterLogic.StickmanDeath();
            }
        }
    }

    /// <summary>
    /// The bEndGame guard makes sure the spawn manager hears of the destruction once and
    /// ShipDrowned is scheduled once, after floatingTimeValues seconds (5 by default).
    /// </summary>
    public void DestroyShip()
    {
        if (!bEndGame)
        {
            bEndGame = true;
            this.RunDelayed(ShipDrowned, floatingTimeValues);
            spawnManager.DestroyFlyingShip();
        }
    }

    /// <summary>
    /// Schedules the whole-ship ascent two seconds later, only for ships meant to float after
    /// destruction.
    /// </summary>
    public void TriggerWholeShipToSky()
    {
        if (shouldFloatAfterDestroy && floatTime <= 0)
        {
            this.RunDelayed(TriggerWholeShipToSkyDELAYED, 2f);
        }
    }

    public void TriggerShipRigidbody()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
    }

    /// <summary>
    /// Flies at constant speed toward moveToPos. For example, with a remaining offset of (3, 4) and
    /// speed 10, the velocity is (6, 8). It stops steering as soon as BallonCheck reports any
    /// destruction state.
    /// </summary>
    void MoveToPosition()
    {
        if (!canBeMoved)
        {
            return;
        }
        if (!BallonCheck())
        {
            return;
        }
        Vector3 v = moveToPos - base.transform.position;
        Vector3 velocity = v.normalized * this.shipMoveSpeed;
        this.rbBalloon.velocity = velocity;
        this.ArriveAtPositionBalloon();
    }

    #region HINGE JOINT DISABLE LJISTING

    /// <summary>
    /// Makes joint2d's body kinematic instead of disabling the joint itself.
    /// </summary>
    void DisableJoint()
    {
        if (joint2d == null)
        {
            return;
        }
        joint2d.GetComponent<Rigidbody2D>().isKinematic = true;
    }

    #endregion

    /// <summary>
    /// Parachute and side colliders are switched off on destruction and back on after arrival.
    /// </summary>
    void ToggleStaticJoints(bool enable)
    {
        BallonParachute.enabled = enable;
        this.ToggleColliders(enable);
    }

    /// <summary>
    /// Also resets moveToPos to the origin, so the gizmo and any later move need a fresh
    /// SetMovePosition.
    /// </summary>
    public void StopMoving()
    {
        rbBalloon.velocity = Vector2.zero;
        moveToPos = Vector2.zero;
        canBeMoved = false;
    }

    /// <summary>
    /// Acts only while sailSwap.collectedSail is set and then clears it, which lets LateUpdate's
    /// OnSailCollected run once per collection.
    /// </summary>
    void CollectSail(bool disableRopes)
    {
        if (sailSwap.collectedSail == true)
        {
            StopHovering();
            destroyedOnce = true;
            bPrevBallAsc = true;
            sailSwap.collectedSail = false;
            SoundMgr.Instance.BalloonAirOut();

            if (disableRopes)
            {
                DisableRopes();
            }
        }
    }

    /// <summary>
    /// Has no effect for Ship_1B_Flying. When both sides are gone, rb2 turns kinematic and
    /// FixedUpdateSpeeds starts lifting it on the following steps.
    /// </summary>
    public void IfAllSidesDestroyed()
    {
        if (ShipKind == ShipMain.ShipKindOf.Ship_1B_Flying)
        {
            return;
        }
        if (lSideDestr && rSideDestr)
        {
            bPrevBallAsc = true;
            bAllSidesDestroyed = true;
            StopHovering();
            StopMoving();
            rb2.bodyType = RigidbodyType2D.Kinematic;
            bIsBalooonFalling = false;
        }
    }

    public void TriggerBallonToSkyDelayed(float time)
    {
        this.RunDelayed(ForceBallonToSky, time);
    }

    /// <summary>
    /// Runs only after a sail collection with both sides still intact. After the stopSec delay it
    /// steers rb toward the balloon for the distance window, then frees rb and fails the game.
    /// </summary>
    void rotateBalloonRoll()
    {
        if (bIsBalooonFalling && bPrevBallAsc && !lSideDestr && !rSideDestr)
        {
            stopSec -= Time.fixedDeltaTime;

            if (stopSec <= 0f)
            {
                distance -= Time.fixedDeltaTime;

                if (distance > 0f)
                {
                    // Turn rate is inversely proportional to mass: mass 1 gives 650 degrees per
                    // second, and mass 2 gives 325.
                    float num2 = 1f / rb.mass * 65f;
                    rb.MoveRotation(rb.rotation - 10f * num2 * Time.fixedDeltaTime);
                    // Pulls rb toward the balloon at 60 / mass units per second.
                    Vector2 a = balloon.position - rb.transform.position;
                    float num3 = 1f / rb.mass * 60f;
                    Vector2 velocity = a.normalized * num3;
                    this.rb.velocity = velocity;
                }
                if (distance <= 0f)
                {
                    TriggerShipRigidbody();
                    // Makes the hull dynamic with an opposite torque of -350 / mass, and clears
                    // bIsBalooonFalling so this block cannot run again.
                    float num4 = 1f / rb.mass * -350f;
                    rb.AddTorque(num4);
                    CallEndGameFailMethods();
                    bIsBalooonFalling = false;
                }
            }
        }
    }

    /// <summary>
    /// True only while none of the destruction flags is set.
    /// </summary>
    bool BallonCheck()
    {
        if (destroyedOnce || lSideDestr || rSideDestr || bEndGame || bAllSidesDestroyed || bBallIsDestroyed)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs one second after RotateBalloon. It freezes rb2, drops the hinge and sets the hover flag
    /// without starting a tween.
    /// </summary>
    void LockBalloonShip()
    {
        rb2.bodyType = RigidbodyType2D.Kinematic;
        shouldMoveBallonAhead = true;
        joint.enabled = false;
    }

    /// <summary>
    /// joints2d[0] belongs to the left side and joints2d[1] to the right. Both-sides handling is
    /// left to IfAllSidesDestroyed.
    /// </summary>
    public void ShipSideDestroyed(bool isLeftSideJoint)
    {
        if (isLeftSideJoint)
        {
           this.lSideDestr = true;
           this.joints2d[0].enabled = false;
           return;
        }
        this.rSideDestr = true;
        this.joints2d[1].enabled = false;

    }

    #region ScaleFunctions

    /// <summary>
    /// Two phases of balloonFSecs (0.175 s) each: scale 0 to 1.2, then 1.2 back to 1, then the
    /// callback. Lerp clamps when iter passes 1.
    /// </summary>
    IEnumerator ScaleTransform(UnityEngine.Events.UnityAction action = null)
    {
        float iter = 0;
        float speed = 1f / balloonFSecs;
        Vector3 vetScale = Vector3.one * 0.2f;

        #region Scelne 1
        while (iter < 1)
        {
            iter += Time.deltaTime * speed;
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one + vetScale, iter);
            yield return null;
        }

        #endregion

        #region Scelne 2

        float iter2 = 0;
        float speed2 = 1f / balloonFSecs;

        while (iter2 < 1 )
        {
            iter2 = iter2 + Time.deltaTime * speed2;
            transform.localScale = Vector3.Lerp(Vector3.one + vetScale, Vector3.one, iter2);
            yield return null;
        }

        #endregion

        action?.Invoke();
    }

    #endregion

    /// <summary>
    /// Only the first call acts. It tilts the balloon, locks it one second later and forces it
    /// skyward two seconds later.
    /// </summary>
    public void RotateBalloon(bool isLeftSide)
    {
        if (ShipKind == ShipMain.ShipKindOf.Ship_1B_Flying)
        {
            return;
        }
        if (!balloonRotated)
        {
            if (bPrevBallAsc)
            {
                return;
            }
            joint.enabled = true;
            balloonRotated = true;
            StopMoving();
            StopHovering();
            DisableJoint();
            ToggleCorrectJoint(isLeftSide);

            if (isLeftSide)
            {
                // Equal min and max pin the hinge at exactly -15 degrees.
                joint2dlimit.min = -15;
                joint2dlimit.max = -15;
                joint.limits = joint2dlimit;
            }
            else
            {
                // Equal min and max pin the hinge at exactly 15 degrees.
                joint2dlimit.min = 15;
                joint2dlimit.max = 15;
                joint.limits = joint2dlimit;
            }

            this.RunDelayed(LockBalloonShip, 1f);
            TriggerBallonToSkyDelayed(2f);
        }
    }

    void ToggleColliders(bool active)
    {
        for (int i = 0; i < playerSideColliders.Length; i++)
        {
            if (playerSideColliders[i] != null)
                playerSideColliders[i].enabled = active;
        }

    }

    void DisableRopes()
    {
        for (int i = 0; i < ropes.Length; i++)
        {
            if (ropes[i] != null)
                ropes[i].SetActive(false);
        }
    }

    /// <summary>
    /// Caches each enemy's CharacterLogic so ActivateRagdolls can skip the lookup.
    /// </summary>
    void SetUpEnemies()
    {
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].enemy.GetComponent<CharacterLogic>())
            {
                enemies[i].characterLogic = enemies[i].enemy.GetComponent<CharacterLogic>();
            }
        }
    }

    /// <summary>
    /// Pops the ship in from a near-zero scale and treats the end of the animation as arrival. It
    /// does nothing while a move is in progress.
    /// </summary>
    public void ScaleToPosition()
    {
        if (canBeMoved)
            return;

        transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        StartCoroutine(ScaleTransform(OnArrivedAtPosition));
    }

    /// <summary>
    /// Enables every child cannon on the first call only.
    /// </summary>
    public void OnShipBecameVisible() {
        if (!hasBeenActivated)
        {
            foreach (CannonMain cannon in GetComponentsInChildren<CannonMain>()) cannon.canShootTheWeapon = true;
            hasBeenActivated = true;
        }
    }

    /// <summary>
    /// Marks the balloon destroyed so BallonToSkyN lifts the ship each step, then fails the game
    /// and freezes the secondary bodies.
    /// </summary>
    void TriggerWholeShipToSkyDELAYED()
    {
        bBallIsDestroyed = true;
        CallEndGameFailMethods();
        StopHovering();
        rb2.isKinematic = true;
        if (joint2d != null)
        {
            joint2d.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        DestroyShip();
    }

    /// <summary>
    /// Polled every frame, because collection is signalled through the SailSwapScr flag.
    /// </summary>
    private void LateUpdate()
    {
        if (sailSwap.collectedSail)
        {
            OnSailCollected();
        }
    }

    /// <summary>
    /// Setting both side flags guarantees that TriggerBalloonToSky passes its check.
    /// </summary>
    void ForceBallonToSky()
    {
        DisableRopes();
        lSideDestr = true;
        rSideDestr = true;
        TriggerBalloonToSky();
    }

    void StopHovering()
    {
        shouldMoveBallonAhead = false;
        DisableMovingTweens();
    }

    #region OnDrawGizmos

    private void OnDrawGizmos()
    {
        if (canBeMoved)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(base.transform.position, moveToPos);
        }
    }

    #endregion

    #region CallShipDeath

    /// <summary>
    /// deathMethodsCalled is set only when subscribers exist, so a call with none leaves the event
    /// able to fire later.
    /// </summary>
    private void CallEndGameFailMethods()
    {
        if (deathMethodsCalled)
            return;

        if (DestrShipSpawnManagerEvent != null)
        {
            DestrShipSpawnManagerEvent();
            deathMethodsCalled = true;
        }
    }

    #endregion

    /// <summary>
    /// The event is queued 1.5 s out, but TriggerBalloonToSky or rotateBalloonRoll may fire it
    /// sooner. Either way the guard keeps it to once.
    /// </summary>
    void OnSailCollected()
    {
        this.RunDelayed(CallEndGameFailMethods, 1.5f);
        CollectSail(true);
        DisableAllJoints();
        bIsBalooonFalling = true;
        DestroyShip();
        ToggleStaticJoints(false);
        DisableJoint();
    }

    #region FixedUpdate
    /// <summary>
    /// Branches are independent, so several can run in one step.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.bAllSidesDestroyed && !destroyedOnce)
        {
            this.FixedUpdateSpeeds();
        }

        if (this.bBallIsDestroyed)
        {
            this.BallonToSkyN();
        }

        if (this.bIsBalooonFalling)
        {
            this.rotateBalloonRoll();
        }

        if (!bPrevBallAsc && canBeMoved)
        {
            MoveToPosition();
        }
    }
    #endregion

    /// <summary>
    /// Movement starts on the next FixedUpdate unless bPrevBallAsc is set.
    /// </summary>
    public void SetMovePosition(Vector3 position)
    {
        canBeMoved = true;
        moveToPos = position;
    }

    /// <summary>
    /// Hides arrow objects under rb2 when the ship dies.
    /// </summary>
    public void DisableStaticArrowsFromBallon()
    {
        if (rb2 == null)
            return;

        ArrowControllerD[] kganhs = rb2.gameObject.GetComponentsInChildren<ArrowControllerD>();
      
        for (int i = 0; i < kganhs.Length; i++)
        {
            if (kganhs[i] != null)
                kganhs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// posBef must be stored before the hover starts because the tweens read it. Parenting the
    /// spawner point makes it follow the ship.
    /// </summary>
    void OnArrivedAtPosition()
    {
        posBef = transform.position;
        StopMoving();
        ShouldMoveBallonAhead();
        ToggleStaticJoints(true);

        if (spawnerPoint != null)
        {
            spawnerPoint.transform.SetParent(transform);
            spawnerPoint.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike ShipSideDestroyed, this does not set the side flags.
    /// </summary>
    void DisableAllJoints()
    {
        for (int i = 0; i < joints2d.Length; i++)
        {
            joints2d[i].enabled = false;
        }
    }

    public void DisableMovingTweens()
    {
        Go.killAllTweensWithTarget(transform);
    }

    /// <summary>
    /// Does nothing unless both sides are flagged. bAllSidesDestroyed is set only when no sail was
    /// collected, which lets FixedUpdateSpeeds keep lifting rb2.
    /// </summary>
    public void TriggerBalloonToSky()
    {
        if (lSideDestr && rSideDestr)
        {
            CallEndGameFailMethods();
            StopHovering();
            DisableRopes();
            DisableAllJoints();
            ToggleStaticJoints(false);
            bPrevBallAsc = true;
            rb2.bodyType = RigidbodyType2D.Kinematic;
            DisableJoint();
            DestroyShip();

            if (!sailSwap.collectedSail)
            {
                bAllSidesDestroyed = true;
            }
        }
    }

    #region BallonMovementStats

    /// <summary>
    /// Any speed that is not positive becomes 0, which leaves the ship stationary.
    /// </summary>
    float calcBalloonShipMoveSpeed()
    {
        float speedTest = 1f;

        speedTest = Properties.shipMoveSpeed.GetSpeed();

        if (speedTest > 0)
        {
            return speedTest;
        }

        return 0f;
    }

    #endregion

    /// <summary>
    /// The parameter shadows the joint field. True enables the left hinge and false the right one,
    /// and only for ships that float after destruction.
    /// </summary>
    public void ToggleCorrectJoint(bool joint)
    {
        if (shouldFloatAfterDestroy)
        {
            if (joint)
            {
                joints2d[0].enabled = true;
                return;
            }
            joints2d[1].enabled = true;
        }
    }

    /// <summary>
    /// 0.3 is a squared distance, so arrival happens within about 0.55 units.
    /// </summary>
    void ArriveAtPositionBalloon()
    {
        float sqrMagnitude = (moveToPos - base.transform.position).sqrMagnitude;
        if (sqrMagnitude < 0.3f)
        {
            OnArrivedAtPosition();
        }
    }

    private void OnDisable()
    {
        this.DestrShipSpawnManagerEvent -= this.ActivateRagdolls;
        this.DestrShipSpawnManagerEvent -= this.RemoveShip;
        this.DestrShipSpawnManagerEvent -= this.DeactivateFlyingSpawnerPoint;
        this.DestrShipSpawnManagerEvent -= this.DisableStaticArrowsFromBallon;
    }

    #endregion

    /// <summary>
    /// Inspector entry. characterLogic is filled in by SetUpEnemies.
    /// </summary>
    [System.Serializable]
    public class Enemies
    {
        public GameObject enemy;
        [HideInInspector]
        public CharacterLogic characterLogic;
    }
}
