/*
 * Abstract base for cannons mounted on a ship. Init finds the owning ShipMain and reads its cannon
 * data for this cannonierType. From that data it sets start and repeat delays, health and the
 * collision-check flag, and it picks targets from GlobalLogic. Subclasses fill in the empty
 * virtual hooks for damage, water hits, destruction and stopping fire. Shared helpers drive the
 * shooting animator, spawn muzzle flashes, fade sprites and scatter broken parts. GetShipMain,
 * called from Init, assigns shipMain and shipState, so Init must run before CanShoot or the other
 * helpers that read them.
 */
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;

public abstract class CannonMain : MonoBehaviour
{
    public enum CollisionType
    {
        Small = 0,
        Medium = 1,
        Large = 2,
    }

    public CannonController.CannonTypes cannonierType;
    public CollisionType cannonCollisionType;
    public Transform enemyTarget;
    protected Transform catapultTarget;
    protected Transform towerTarget;
    public float minShootDelay;
    public float maxShootDelay;
    public Rigidbody2D[] cannonPartsRigidbody;
    public bool isAutoCannon;
    public float firstShootDelay;
    public bool collisionCheckNeeded;
    public bool isWithoutCannonier;
    public ShipMain shipMain;
    protected FlyingShip shipState;
    public CharacterLogic cannonierLogic;
    public Animator shootingAnimator;
    public float cannonHealth;
    public float cannonHealthRemain;
    public bool isCorpus;
    public bool cannonPartsConstructive;
    protected SortingGroup sortingGroup;
    private Coroutine launchCoroutine;
    protected bool hadHitOnWater;
    private int launchSoundAnimatorHash;
    public float DistanceToSkipDelayedInit = 3f;
    protected bool isSubmarineMove = true;
    private ShipPropertiesTemplate.CannonData currCannonData;
    // Set by the ship: a submarine or a flying ship keeps its guns quiet until it is ready.
    public bool canShootTheWeapon = true;
    // Set until the first shot, which waits firstShootDelay while the gun is on screen.
    public bool isWaitingForAwake = true;

    /// <summary>
    /// When isSkipStartDelay is true, SetCannonData and InitHealth return early, so health is left
    /// as it was. The delays below then read whatever currCannonData already holds, which means a
    /// skipping call depends on an earlier call that did not skip.
    /// </summary>
    public void Init(bool isSkipStartDelay = false)
    {
        GetShipMain();
        SetCannonData(isSkipStartDelay);
        sortingGroup = GetComponent<SortingGroup>();
        if (shipMain.ThisShipCategory != ShipMain.ShipCategory.Submarine)
        {
            firstShootDelay = currCannonData.GetRandomStartDelay();
        }
        else
        {
            // Submarines add DistanceToSkipDelayedInit seconds to the random start delay. For
            // example, a roll of 1.5 s with the default of 3 gives 4.5 s.
            firstShootDelay = currCannonData.GetRandomStartDelay() + DistanceToSkipDelayedInit;
        }
        minShootDelay = currCannonData.MinRepeatShootDelay;
        maxShootDelay = currCannonData.MaxRepeatShootDelay;
        InitHealth(isSkipStartDelay);
        HandleCollisionManually();
        catapultTarget = GlobalLogic.Instance.GetCatapultAsEnemyTarget();
        towerTarget = GlobalLogic.Instance.GetTowerAsEnemyTarget();
        launchSoundAnimatorHash = GetLaunchSoundAnimatorHash();
        enemyTarget = GlobalLogic.Instance.GetRandomEnemyTarget();
    }

    /// <summary>
    /// Refreshes only the tower and catapult targets; enemyTarget is left alone, and
    /// ResetEnemyTarget rolls it separately.
    /// </summary>
    protected void ResetEnemyTargets()
    {
        towerTarget = GlobalLogic.Instance.GetTowerAsEnemyTarget();
        catapultTarget = GlobalLogic.Instance.GetCatapultAsEnemyTarget();
    }

    protected void GetShipMain()
    {
        shipMain = gameObject.GetComponentInParent<ShipMain>();
        shipState = shipMain._flyingShip;
    }

    protected void ResetEnemyTarget()
    {
        enemyTarget = GlobalLogic.Instance.GetRandomEnemyTarget();
    }

    /// <summary>
    /// Acts only while a target is set, and the target is cleared at the end, so a second call does
    /// nothing. CancelInvoke drops every pending Invoke on this component, including the collider
    /// step that PushCannonParts schedules.
    /// </summary>
    protected void StopCannonBehaviour()
    {
        if (enemyTarget != null)
        {
            CancelInvoke();
            StopShooting();
            enemyTarget = null;
        }
    }

    private void SetCannonData(bool isSkipStartDelay = false)
    {
        if (isSkipStartDelay)
        {
            return;
        }
        currCannonData = shipMain.Properties.GetCannonData(cannonierType);
    }

    private void InitHealth(bool isSkipStartDelay = false)
    {
        if (isSkipStartDelay)
        {
            return;
        }
        cannonHealth = GetCannonHealth();
        cannonHealthRemain = cannonHealth;
    }

    private float GetCannonHealth()
    {
        return currCannonData.CannonHealth;
    }

    /// <summary>
    /// Each non-null sprite gets its own 2.5 s fade, so onFadeAction runs once per faded sprite,
    /// not once overall. Null entries are skipped and trigger no callback.
    /// </summary>
    public void FadeSprites(SpriteRenderer[] spritesToFade, UnityAction onFadeAction)
    {
        for (var i = 0; i < spritesToFade.Length; i++)
        {
            var currSprite = spritesToFade[i];
            if (currSprite != null)
            {
                GameExtensions.FadeOut(currSprite, 2.5f, () => { onFadeAction?.Invoke(); });
            }
        }
    }

    public void FadeSprite(SpriteRenderer spriteToFade, UnityAction onFadeAction)
    {
        GameExtensions.FadeOut(spriteToFade, 2.5f, () => { onFadeAction?.Invoke(); });
    }

    /// <summary>
    /// This only ever sets collisionCheckNeeded to true and never clears it. A cannon without a
    /// cannonier, or of any other type, keeps the value it already had.
    /// </summary>
    private void HandleCollisionManually()
    {
        if (isWithoutCannonier)
        {
            return;
        }

        if (cannonierType == CannonController.CannonTypes.SmallCannon || cannonierType == CannonController.CannonTypes.SingleSmallCannon)
        {
            collisionCheckNeeded = true;
        }
    }

    /// <summary>
    /// Restarts the blink state on layer 0 at half of its normalized time.
    /// </summary>
    protected void PlayBlink()
    {
        if (shootingAnimator != null)
        {
            shootingAnimator.Play(AnimationsNames.CATAPULT_DEBOW_BLINK, 0, 0.5f);
        }
    }

    /// <summary>
    /// Schedules OnFinishedBlink after 0.95 s, which returns the animator to default and replays
    /// the blink. The handle is kept so DisableBlinkFire can stop it.
    /// </summary>
    protected void PlayLaunchSound()
    {
        launchCoroutine = this.RunDelayed(OnFinishedBlink, 0.95f);
    }

    protected void TransitionToFire()
    {
        if (shootingAnimator != null)
        {
            // The halved animator speed stays in effect; nothing here restores it.
            shootingAnimator.speed = 0.5f;
            shootingAnimator.SetBool(launchSoundAnimatorHash, true);
        }
    }

    protected void TransitionToDefault()
    {
        if (shootingAnimator != null)
        {
            shootingAnimator.SetBool(launchSoundAnimatorHash, false);
        }
    }

    protected void DisableBlinkFire()
    {
        if (shootingAnimator)
        {
            if (launchCoroutine != null)
            {
                StopCoroutine(launchCoroutine);
            }

            TransitionToDefault();
        }
    }

    /// <summary>
    /// Does nothing without a cannonier. Otherwise RotateCannonier runs after a random 0.1 to 0.2
    /// s.
    /// </summary>
    public void DelayedStartSubmarinesCannon()
    {
        if (cannonierLogic == null)
        {
            return;
        }

        this.RunDelayed(RotateCannonier, Random.Range(0.1f, 0.2f));
    }

    /// <summary>
    /// Submarines use a different animator parameter. TransitionToFire and TransitionToDefault both
    /// toggle whichever one is chosen here.
    /// </summary>
    private int GetLaunchSoundAnimatorHash()
    {
        if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Submarine)
        {
            return AnimationsNames.CATAPULT_FIRE_STATE;
        }

        return AnimationsNames.CATAPULT_FIRE;
    }

    /// <summary>
    /// Only a submarine that has a FlyingShip state can return false, and only once bEndGame is
    /// set. Every other ship returns true.
    /// </summary>
    private bool HasAliveRuinedShip()
    {
        if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Submarine && shipState != null)
        {
            if (shipState.bEndGame)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        return true;
    }

    /// <summary>
    /// Each non-null part turns dynamic with mass 18 to 19, gravity 3 and a random velocity (x from
    /// -5 to 5, y from 0 to 10), and moves to layerToMove. After 0.25 s, DestroyColliderOnCannon
    /// enables each part's Collider2D. An empty array schedules nothing.
    /// </summary>
    protected void PushCannonParts(int layerToMove)
    {
        if (cannonPartsRigidbody.Length == 0)
        {
            return;
        }

        for (var i = 0; i < cannonPartsRigidbody.Length; i++)
        {
            if (cannonPartsRigidbody[i] != null)
            {
                cannonPartsRigidbody[i].bodyType = RigidbodyType2D.Dynamic;
                cannonPartsRigidbody[i].mass = Random.Range(18f, 19f);
                cannonPartsRigidbody[i].gravityScale = 3;
                cannonPartsRigidbody[i].velocity = new Vector2(Random.Range(-5f, 5f), Random.Range(0f, 10f));
                cannonPartsRigidbody[i].gameObject.layer = layerToMove;
            }
        }

        Invoke(nameof(DestroyColliderOnCannon), 0.25f);
    }

    private void DestroyColliderOnCannon()
    {
        if (cannonPartsRigidbody.Length == 0)
        {
            return;
        }

        for (var i = 0; i < cannonPartsRigidbody.Length; i++)
        {
            if (cannonPartsRigidbody[i] != null)
            {
                cannonPartsRigidbody[i].GetComponent<Collider2D>().enabled = true;
            }
        }
    }

    protected void CreateParticleEffectOnCannon(Transform parentTransform, Transform whereToPlace)
    {
        // Only the parent's z Euler angle is used; it becomes the X angle with Y fixed at -90. For
        // example, a parent at 30° z gives Euler(30, -90, 0).
        var cannonAngle = parentTransform.rotation;
        var cannonRotation = cannonAngle.eulerAngles;
        var quat = Quaternion.Euler(cannonRotation.z, -90f, 0);
        OnTransitionToLaunch(whereToPlace, quat, parentTransform);
    }

    private void OnTransitionToLaunch(Transform whereToPlace, Quaternion quat, Transform parentCannon)
    {
        // The collision size picks the flash particle, which is parented to the cannon so it
        // follows it.
        switch (cannonCollisionType)
        {
            case CollisionType.Small:
                ParticleManager.Instance.ShowParticle(ParticleType.CannonMuzzleFlashSmall, whereToPlace.position,
                    quat, parentCannon);
                break;
            case CollisionType.Medium:
                ParticleManager.Instance.ShowParticle(ParticleType.CannonMuzzleFlashMedium,
                    whereToPlace.position, quat, parentCannon);
                break;
            case CollisionType.Large:
                ParticleManager.Instance.ShowParticle(ParticleType.CannonMuzzleFlashLarge, whereToPlace.position,
                    quat, parentCannon);
                break;
        }
    }

    /// <summary>
    /// Empty hooks; each cannon subclass supplies its own behaviour.
    /// </summary>
    public virtual void DealDamage(float healthForce)
    {
    }

    public virtual void DealDamageOnCannonPart(float healthForce)
    {
    }

    public virtual void OnWaterHit()
    {
    }

    public virtual void CannonDestroyed()
    {
    }

    public virtual void StopShooting()
    {
    }

    /// <summary>
    /// Checks run in order: game running, cannon not broken apart, guns switched on, ship not in
    /// ruins, then no upgrade window, no water hit and a living submarine.
    /// </summary>
    public bool CanShoot()
    {
        if (!GlobalLogic.Instance.IsGameRunning)
        {
            return false;
        }

        if (cannonPartsConstructive)
        {
            return false;
        }

        if (!canShootTheWeapon)
        {
            return false;
        }

        if (shipMain.IsOnScrapAlready)
        {
            return false;
        }

        // Past the earlier early exits, the cannon can shoot only if the upgrades window is
        // closed, no water hit is recorded and HasAliveRuinedShip holds.
        if (!GlobalLogic.Instance.isUpgradesWindowActivated && !shipMain.IsOnScrapAlready && !HadHitWater() &&
            HasAliveRuinedShip())
        {
            return true;
        }

        return false;
    }

    public virtual void CannonierDied()
    {
    }

    protected void DestroySubmarine()
    {
        if (shipMain._drownShip != null)
        {
            shipMain._drownShip.DrownWithoutDestructSubmarine();
        }
    }

    public bool HadHitWater()
    {
        return hadHitOnWater;
    }

    /// <summary>
    /// Takes effect on the first hit only. The flag is set before the null check on rb, so even a
    /// null rb marks the cannon as hit and blocks CanShoot from then on.
    /// </summary>
    public void OnWaterHit(Rigidbody2D rb, Collider2D coll)
    {
        if (hadHitOnWater)
        {
            return;
        }
        hadHitOnWater = true;
        if (rb == null)
        {
            return;
        }
        
        // Mass is the bounds area times 5; a 2 × 1.5 bounds gives 15. Drag is random from 1 to 3.
        var area = coll.bounds.size.x * coll.bounds.size.y;
        var finalMass = area * 5;
        var finalDrag = Random.Range(1f, 3f);
        rb.mass = finalMass;
        rb.drag = finalDrag;
        rb.angularDrag = 0.5f;
    }

    /// <summary>
    /// Zero or negative counts as destroyed. This reads cannonHealth, not cannonHealthRemain.
    /// </summary>
    protected bool IsCannonDestroyed()
    {
        if (cannonHealth <= 0)
        {
            return true;
        }

        return false;
    }

    private void OnFinishedBlink()
    {
        TransitionToDefault();
        PlayBlink();
    }

    /// <summary>
    /// Everything depends on the animator: without one, neither the cannonier nor this object is
    /// activated.
    /// </summary>
    private void RotateCannonier()
    {
        if (shootingAnimator != null)
        {
            shootingAnimator.SetBool(AnimationsNames.CATAPULT_IS_INIT, true);
            cannonierLogic.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
