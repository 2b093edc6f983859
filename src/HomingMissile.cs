/*
 * Submarine-launched homing missile. InitMovePosition makes it rise a short way; on arrival
 * LaunchMissileDelayed waits a random delay, then LaunchMissile detaches and activates it.
 * FixedUpdate steers the rigidbody toward targetPos, going through the waypoints built in Awake
 * and then toward a tower or catapult, where ProjectileBomb.Explode(true) runs. Update ramps up
 * speed and counts down homingTime, after which turning jumps to maxRotationSpeed.
 * InitMovePosition must be called before the first Update, because Update reads submarinePeriscope
 * through CheckStateForInactiveMissile.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class HomingMissile : MonoBehaviour
{
    public float missileSpeed;
    public GameObject particleEffetc;

    private ParticleSystem particleEffect;

    public Transform targetPlayer;
    public Vector2 targetPos;
    public bool isDrowned;
    public bool useRandomRange;
    public int minRange;
    public int maxRange;
    public int pointsCount = 10;
    public Vector2[] positionsToTask;
    public int currTask;
    public float maxMissilesFieldSize = 20;
    public float offSetHeightMissiles = 10;

    public float maxMissileSpeed = 10f;
    public float rotationSpeed = 10f;
    public float maxRotationSpeed = 750f;

    public float launchMinDelay = 1f;
    public float launchMaxDelay = 2f;

    private bool shouldMove;

    private Vector3 posToMove;
    public float moveMissileSpeed = 2.25f;
    private float moveSpeed = 2f;

    public float homingTime = 5;
    public float accelerationSpeed;

    private bool timerActivated = true;
    private float resetTimer;
    private float resetRotationSpeed;
    private float speedLerpProgress;

    private bool missileActivated;
    private Rigidbody2D rigidbody2D;
    private ProjectileBomb deferredCannonSound;

    private PeriscopeSubmarine submarinePeriscope;
    public bool isMissileReflected;
    public bool isMissileExploded;
    public List<TowerComponent> enemyTowers = new List<TowerComponent>();

    /// <summary>
    /// Once the owning ship is scrapped, MissileExplodeOnWall runs every frame, and its flags limit
    /// it to a single effect. A reflected missile that is moving only turns to face its velocity; a
    /// stopped one falls through to the steps below.
    /// </summary>
    private void Update()
    {
        if (deferredCannonSound.isGamePaused) return;

        if (CheckStateForInactiveMissile())
        {
            MissileExplodeOnWall();
        }
        if (isMissileReflected)
        {
            if (rigidbody2D.velocity.magnitude > 0)
            {
                transform.up = rigidbody2D.velocity;
                return;
            }
        }
        MoveMissileTowardsSubmarine();

        if (missileActivated == false) return;
        MissileAttraction();
        if (timerActivated == false) return;

        // homingTime counts down per leg; MissileTaskHandling restores it at each waypoint.
        homingTime -= Time.deltaTime;
        if (homingTime <= 0)
        {
            rotationSpeed = maxRotationSpeed;
            timerActivated = false;
        }
    }

    public void DisableParticle()
    {
        particleEffect.Stop(true, ParticleSystemStopBehavior.StopEmitting);
    }

    private void ExplodeAfterOnWaterHit()
    {
        particleEffetc.transform.parent = null;
        DisableParticle();
        deferredCannonSound.Explode();
    }

    private void MissileStop()
    {
        deferredCannonSound.SetSortingLayer(5);
    }

    /// <summary>
    /// Applies only to a missile not yet launched and not yet exploded. It becomes a dynamic body,
    /// and after 0.5 s OnWaterHit gives it heavy, draggy settings.
    /// </summary>
    private void MissileExplodeOnWall()
    {
        if (isMissileExploded)
        {
            return;
        }
        if (missileActivated)
        {
            return;
        }
        isMissileExploded = true;
        DisableParticle();
        transform.parent = null;
        deferredCannonSound.UnregisterBombSound();
        missileActivated = false;
        rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        this.RunDelayed(OnWaterHit, 0.5f);
    }

    /// <summary>
    /// An empty waypoint array leaves targetPos unchanged.
    /// </summary>
    private void ResetMissileRange()
    {
        if (positionsToTask.Length == 0)
        {
            return;
        }

        currTask = 0;
        targetPos = positionsToTask[0];
    }

    private void CheckOpenHatch()
    {
        submarinePeriscope.CloseHatch();
    }

    /// <summary>
    /// Same guards as MissileExplodeOnWall, but the body turns kinematic and OnWaterHit is
    /// scheduled after 1320 s.
    /// </summary>
    private void MissileExplodeOnSubmarine()
    {
        if (isMissileExploded)
        {
            return;
        }
        if (missileActivated)
        {
            return;
        }
        isMissileExploded = false;
        DisableParticle();
        transform.parent = null;
        deferredCannonSound.UnregisterBombSound();
        missileActivated = false;
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        this.RunDelayed(OnWaterHit, 1320f);
    }

    /// <summary>
    /// Clearing missileActivated stops steering and acceleration, since FixedUpdate and Update both
    /// require it. Gravity 3.5 then pulls the missile down, and DestroyMissile will now remove it.
    /// </summary>
    public void MissileReflect()
    {
        missileActivated = false;
        isMissileReflected = true;
        rigidbody2D.mass = 10;
        rigidbody2D.drag = 0.01f;
        rigidbody2D.gravityScale = 3.5f;
        rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
    }

    private bool CheckStateForInactiveMissile()
    {
        return submarinePeriscope.shipMain.IsOnScrapAlready;
    }

    public void DestroyMissile()
    {
        if (isMissileReflected || isMissileExploded)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Point 0 sits offSetHeightMissiles above the spawn. Every other point lies within
    /// maxMissilesFieldSize of point 0, not of the previous point. With the defaults that is 10
    /// points: the first 10 units up, the other nine in a 20-unit circle around it. The + 1 makes
    /// maxRange inclusive, because the integer Random.Range excludes its upper bound.
    /// </summary>
    private void CalculateMissileRange()
    {
        if (useRandomRange)
        {
            pointsCount = Random.Range(minRange, maxRange + 1);
        }

        positionsToTask = new Vector2[pointsCount];

        for (int i = 0; i < pointsCount; i++)
        {
            if (i != 0)
            {
                Vector2 lastVec = positionsToTask[0];
                Vector2 newPoint = lastVec + Random.insideUnitCircle * maxMissilesFieldSize;
                positionsToTask[i] = newPoint;
            }
            else if (i == 0)
            {
                Vector2 initialVec = transform.position + Vector3.up * offSetHeightMissiles;
                positionsToTask[i] = initialVec;
            }
        }

        ResetMissileRange();
    }

    public void LaunchMissileDelayed()
    {
        if (CheckStateForInactiveMissile())
        {
            MissileExplodeOnSubmarine();
        }
        // The delay is random between launchMinDelay and launchMaxDelay, 1 to 2 s by default. It
        // is scheduled even when the ship is scrapped.
        float objectStartDelay = Random.Range(launchMinDelay, launchMaxDelay);
        Invoke(nameof(LaunchMissile), objectStartDelay);
        CheckOpenHatch();
    }

    public void InitMovePosition(PeriscopeSubmarine submarinePeriscope)
    {
        shouldMove = true;
        this.submarinePeriscope = submarinePeriscope;
        // The target is moveMissileSpeed units above the current position (2.25 by default). At
        // moveSpeed 2 it takes about 1.1 s to reach.
        posToMove = transform.position + Vector3.up * moveMissileSpeed;
    }

    private void ProduceEnemiesCollider()
    {
        particleEffetc.transform.parent = null;
        DisableParticle();
        deferredCannonSound.Explode(true);
    }

    public void OnWaterHit()
    {
        rigidbody2D.mass = Random.Range(85f, 92f);
        rigidbody2D.drag = Random.Range(1f, 2f);
        rigidbody2D.gravityScale = Random.Range(1f, 1.35f);
    }

    private void FixedUpdate()
    {
        if (deferredCannonSound.isGamePaused)
        {
            return;
        }
        if (missileActivated == false) return;
        Vector3 vecToTarget = (Vector3)(targetPos - rigidbody2D.position);
        vecToTarget.Normalize();

        // The z of the cross product gives the side and sine of the angle between the target
        // direction and the nose. Negating it times rotationSpeed turns the nose toward the
        // target, while velocity always follows the nose at missileSpeed.
        float rotateAmount = Vector3.Cross(vecToTarget, transform.up).z;

        rigidbody2D.angularVelocity = -rotateAmount * rotationSpeed;
        rigidbody2D.velocity = (transform.up * missileSpeed);

        float distanceToHoming = Vector3.Distance((Vector3)targetPos, transform.position);
        // Within 3 units of a waypoint the missile moves to the next leg. Once the final target is
        // set (isDrowned), it explodes within 2 units.
        if (distanceToHoming <= 3f && isDrowned == false)
        {
            MissileTaskHandling();
        }

        if (isDrowned != false && distanceToHoming <= 2f)
        {
            ProduceEnemiesCollider();
        }
    }

    private void OnDisable()
    {
        deferredCannonSound.upAnim.enabled = false;
    }

    private void MissileAttraction()
    {
        // speedLerpProgress grows by accelerationSpeed per second, and Lerp clamps at 1. For
        // example, accelerationSpeed 0.5 reaches maxMissileSpeed after 2 s.
        if (missileSpeed >= maxMissileSpeed)
        {
            return;
        }

        speedLerpProgress += accelerationSpeed * Time.deltaTime;
        missileSpeed = Mathf.Lerp(0, maxMissileSpeed, speedLerpProgress);
    }

    private Transform FindEnemyToDestroy()
    {
        TowerComponent tower;
        var towerLogic = UpgradesControl.Instance.currentTower;
        // Asks for a first-line tower 10 times and collects distinct results into enemyTowers,
        // which persists across calls. It returns the first non-null one that is not a tower
        // child, else the catapult, else null.
        for (int i = 0; i < 10; i++)
        {
            tower = towerLogic.GetFirstLineTowerTarget(gameObject);
            if (tower != null && enemyTowers.Contains(tower) == false)
            {
                enemyTowers.Add(tower);
            }
        }

        for (int i = 0; i < enemyTowers.Count; i++)
        {
            if (enemyTowers[i] != null)
            {
                if (enemyTowers[i].isTowerChild == false)
                {
                    return enemyTowers[i].transform;
                }
            }
        }

        var catapultLogic = GlobalLogic.Instance.m_catapult;
        if (catapultLogic != null)
        {
            return catapultLogic.transform;
        } 
        return null;
    }

    private void SetFinalTarget()
    {
        currTask = 0;
        targetPlayer = FindEnemyToDestroy();
        // With no target, targetPos stays at the last waypoint, but isDrowned is still set, so the
        // missile explodes there.
        if (targetPlayer != null)
        {
            targetPos = targetPlayer.position;
        }
        isDrowned = true;
    }

    private void ResetMissileParams()
    {
        homingTime = resetTimer;
        rotationSpeed = resetRotationSpeed;
        timerActivated = true;
    }

    /// <summary>
    /// Caches the components, plus the starting homingTime and rotationSpeed that
    /// ResetMissileParams restores at every waypoint.
    /// </summary>
    private void ResetDefaultInfo()
    {
        deferredCannonSound = GetComponent<ProjectileBomb>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        particleEffect = particleEffetc.GetComponent<ParticleSystem>();
        resetTimer = homingTime;
        resetRotationSpeed = rotationSpeed;
        if (!useRandomRange)
        {
            minRange = 0;
            maxRange = 0;
        }
    }

    private void Awake()
    {
        ResetDefaultInfo();
        CalculateMissileRange();
    }

    private void MissileTaskHandling()
    {
        // At the last index the missile switches to the final target; otherwise it advances one
        // waypoint. Every leg restarts the timer and turning speed.
        if (currTask == positionsToTask.Length - 1)
        {
            SetFinalTarget();
        }
        else if (currTask < positionsToTask.Length)
        {
            currTask++;
            targetPos = positionsToTask[currTask];
        }

        ResetMissileParams();
    }

    private void OnDrawGizmosSelected()
    {
        for (int i = 0; i < positionsToTask.Length; i++)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(positionsToTask[i], 0.5f);
        }
        // The line and cube to targetPlayer are drawn only once the final target is set.
        if (isDrowned != false)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, targetPlayer.position);

            Gizmos.color = Color.magenta;
            Gizmos.DrawCube(targetPlayer.position, Vector3.one * 0.7f);
        }
    }

    private void TriggerSound()
    {
        // Runs 0.5 s after launch and turns on the trail particle and bomb sound, unless the
        // missile has already exploded.
        if (isMissileExploded)
        {
            return;
        }
        particleEffetc.SetActive(true);
        deferredCannonSound.RegisterBombSound();
    }

    public void LaunchMissile()
    {
        if (isMissileExploded)
        {
            return;
        }

        // Unparenting lets the missile move in world space. The launch is counted on the periscope
        // and registered with GlobalLogic, and upAnim is disabled after 1 s.
        missileActivated = true;
        transform.parent = null;
        Invoke(nameof(TriggerSound), 0.5f);

        Invoke(nameof(OffUp), 1f);

        submarinePeriscope.finishedProjectileCount++;
        GlobalLogic.Instance.AddLaunchedMissile(gameObject);
        submarinePeriscope.MoveSubmarineToDrownPosition();
    }

    private void MoveMissileTowardsSubmarine()
    {
        if (shouldMove == false) return;
        // Moves at moveSpeed units per second. Clearing shouldMove on arrival means
        // LaunchMissileDelayed fires only once.
        transform.position = Vector3.MoveTowards(transform.position, posToMove, moveSpeed * Time.deltaTime);

        float distance = Vector3.Distance(transform.position, posToMove);
        if (distance <= 0.1f)
        {
            LaunchMissileDelayed();
            shouldMove = false;
        }
    }

    private void OffUp()
    {
        deferredCannonSound.upAnim.enabled = false;
    }
}
