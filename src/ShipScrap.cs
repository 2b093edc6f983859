/*
 * Models one destructible piece of a ship. Start seeds health from the owning ship's properties
 * for this part type. DealDamage then lowers health, flashes the sprite red and, once health
 * reaches zero, calls DestroyPart. DestroyPart turns the piece into a loose dynamic body, kills
 * non-player stickmen, destroys attached cannons, releases joints, spins the piece with random
 * torque and cascades into the child pieces in scrapItems. Timers started by RunDelayed later
 * switch off the splash effector and fade the sprite before freezing the body. Fire and water
 * handling share isFiring and hitWater, so water contact both puts out fire and stops the falling
 * physics values from being applied again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Logic;
using View;

public class ShipScrap : MonoBehaviour
{
    public ShipMain shipMain;
    public ShipModule module;
    public Rigidbody2D scrapBody;
    public Collider2D scrapCollider;
    public SpriteRenderer scrapSprite;
    public PointEffector2D waterSplashEffector;
    public Animator animator;
    /// <summary>
    /// Duration passed to each red pulse. TweenColor halves it once, so 1 becomes 0.5 after health
    /// drops to half.
    /// </summary>
    private float waterHitTime = 1f;
    /// <summary>
    /// Child pieces that break together with this one. FireParticleIntoDestroyedPart calls
    /// DestroyPart on each, so destruction spreads down this graph.
    /// </summary>
    public ShipScrap[] scrapItems;
    public ShipPartType shipPart;
    [HideInInspector] public int Index;
    public bool IsChainPart;
    public bool IsCritical => shipPart == ShipPartType.Critical;
    /// <summary>
    /// Only reads the died flag, which the health checks set as a side effect.
    /// </summary>
    public bool IsAttached => !died;
    public float health;
    public float maxHealth;
    public int scrapScoreReward;
    public bool isScrapped;
    public bool enableGizmos;
    [Space]
    public bool waitForDeActivateClip = false;
    public bool died = false;
    public bool isFiring;
    [Space]
    public CharacterLogic[] stickmanCharacters;
    public CannonMain[] cannonMains;
    public CannonMain[] snakePartsCannonMain;
    public SailSwapScr[] sailSwapScrs;
    public Joint2D[] joint2Ds;
    
    [Space(5)] 
    public bool bigScrap;
    public GameObject fireParticlePf;
    /// <summary>
    /// Seconds after destruction before the fade towards the water starts.
    /// </summary>
    private float waterHitDuration = 3.5f;

    [HideInInspector] public bool hitWater;
    bool scrapDied;
    bool startingScrap;
    private float smokeOnShipDuration = 3f;
    /// <summary>
    /// Seconds after destruction before the splash effector is switched off.
    /// </summary>
    private float enableScrapColliderTime = 0.5f;
    /// <summary>
    /// Length of the sprite fade started by FallingToTheWater.
    /// </summary>
    private float fadeOutDelay = 1.5f;
    [HideInInspector] public FireParticle shipOnFire;

    void OnDrawGizmos()
    {
        if (enableGizmos == false)
            return;
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 1065f);
    }
    
    private void TakeDamage(float damageAmount)
    {
        // Health is clamped to 0..maxHealth, so overkill leaves health at exactly 0 and negative
        // damage cannot raise it above the maximum. For example, health 30 and damage 50 gives 0.
        health -= damageAmount;
        health = Mathf.Clamp(health, 0, maxHealth);
    }

    void GrayParts()
    {
        // Only enemy ships move this sprite onto the Default layer, at sorting order -51.
        if (shipMain.isEnemy)
        {
            GameExtensions.SetSortingLayer(scrapSprite, GameExtensions.Layers.Default, -51);
        }
    }

    void DisableScrapCollider()
    {
        ActivateScrapCollider(false);
    }

    void DestroyStickmanCharacters()
    {
        if (stickmanCharacters.Length == 0)
        {
            return;
        }

        // Null slots are skipped, and stickmen under player control are left alive.
        for (int index = 0; index < stickmanCharacters.Length; index++)
        {
            if (stickmanCharacters[index] != null)
            {
                if (stickmanCharacters[index].characterData.isPlayerControl == false)
                {
                    stickmanCharacters[index].StickmanDeath();
                }
            }
        }
    }
    
    void DisableJointComponents() 
    {
        if (joint2Ds.Length == 0) 
        {
            return;
        }
        for (int i = 0; i < joint2Ds.Length; i++)
        {
            if (joint2Ds[i] != null)
            {
                joint2Ds[i].enabled = false;
            }
        }
    }

    void ActivateScrapCollider(bool val) 
    {
        // Only the splash PointEffector2D is toggled here, not scrapCollider.
        waterSplashEffector.enabled = val;
    }

    void TweenColor() 
    {
        // scrapDied guards the halving, so repeated hits below half health don't keep shortening
        // the pulse.
        if (!scrapDied)
        {
            StopCoroutine(SetColor());
            scrapDied = true;
            waterHitTime *= 0.5f;
            StartCoroutine(SetColor());
        }
    }

    void DeactivateScrapPart()
    {
        if (animator == null)
        {
            return;
        }
        // The piece is hidden only when an animator exists and the flag is set; otherwise nothing
        // changes.
        if (waitForDeActivateClip)
        {
            scrapCollider.enabled = false;
            scrapSprite.enabled = false;
            return;
        }
    }

    void TurnOffLooseScrapPartDelay(float destroyAfter, UnityAction callback = null)
    {
        // Inactive objects skip the fade, so the callback is never handed over. A burning part is
        // put out before its fade begins.
        if (gameObject.activeSelf)
        {
            if (isFiring)
            {
                DisableFire();
            }
            GameExtensions.FadeOut(scrapSprite, destroyAfter, callback);
        }
    }
    
    void OnBecameVisible()
    {
        // Only flying ships forward visibility to their flying-ship handler.
        if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Flying)
        {
            shipMain._flyingShip.OnShipBecameVisible();
        }
    }

    void StartFade() 
    {
        // The first hit starts a pulse. Later hits add one through TweenColor only once health is
        // at or under half. For example, with maxHealth 100 and health 40, 40 <= 50, so the pulse
        // duration drops from 1 to 0.5.
        if (startingScrap == false)
        {
            startingScrap = true;
            StartCoroutine(SetColor());
        } 
        float pHealth = maxHealth / 2;
        if (health <= pHealth)
        {
            TweenColor();
        }
    }

    public void DisableFire()
    {
        if (isFiring)
        {
            shipOnFire.DisableFire(true);
            // The fire duration is reloaded from GameBalance, so the next SetOnFire uses the
            // configured time.
            smokeOnShipDuration = GameBalance.data.SCRAP_PART_ON_FIRE_DURATION;
            isFiring = false;
        }
    }
    
    public void OnHitParticle()
    {
        if (shipPart == ShipPartType.Parus)
        {
            return;
        }
        // Range(0, 100) on ints yields 0..99, so values below 60 give a 60% chance of the wood
        // particle. Parus parts never show it.
        int chance = UnityEngine.Random.Range(0, 100);
        if (chance < 60)
        {
            OnHitParticle(ParticleType.Wood, transform.position);
        }
    }

    /// <summary>
    /// Final state of a fallen piece: frozen in place, invisible and without collisions. The
    /// GameObject itself stays.
    /// </summary>
    void SetWeightThenDestroyed()
    {
        scrapBody.bodyType = RigidbodyType2D.Static;
        scrapSprite.enabled = false;
        scrapCollider.enabled = false;
    }

    void DestroyAliveCharacters()
    {
        if (stickmanCharacters.Length == 0)
        {
            return;
        }

        for (int index = 0; index < stickmanCharacters.Length; index++)
        {
            if (stickmanCharacters[index] != null)
            {
                if (stickmanCharacters[index].characterData.isPlayerControl == false)
                {
                    stickmanCharacters[index].StickmanDeath();
                }
            }
        }
    }

    void Start()
    {
        InitializeVariables();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Water contact puts out a burning piece.
        if (collider.gameObject.CompareTag("Water") && isFiring)
        {
            DisableFire();
        }

        // On enemy ships, reaching the WaterTrigger removes the piece's collider.
        if (collider.gameObject.CompareTag("WaterTrigger") && shipMain.isEnemy)
        {
            scrapCollider.enabled = false;
        }
    }
    
    /// <summary>
    /// Entry point for damage. The first check ignores hits on a part that is already dead, so this
    /// path calls DestroyPart at most once. Health is reduced before StartFade so that its
    /// half-health test sees the new value.
    /// </summary>
    public void DealDamage(float damage)
    {
        if (CheckIfPartIsDestroyed())
        {
            return;
        }
        OnHitParticle();
        TakeDamage(damage);
        StartFade();

        if (CheckIfPartIsDestroyed())
        {
            DestroyPart();
        }
    }

    IEnumerator SetColor()
    {
        return GameExtensions.PulseColor(scrapSprite, Color.red, waterHitTime);
    }

    void InitializeVariables()
    {
        // Called from Start, so shipMain must be assigned by then. Health starts full.
        maxHealth = shipMain.Properties.GetPartHealth(shipPart);
        health = maxHealth;
    }

    void ActivateScript(bool value)
    {
        waterSplashEffector.enabled = value;
    }

    void DestroyCannons()
    {
        if (snakePartsCannonMain.Length == 0)
        {
            return;
        }
        for (int i = 0; i < snakePartsCannonMain.Length; i++)
        {
            if (snakePartsCannonMain[i] != null)
            {
                CannonMain c = snakePartsCannonMain[i];
                c.CannonDestroyed();
            }
        }
    }

    void DisableAliveCannons()
    {
        if (cannonMains.Length == 0)
        {
            return;
        }
        for (int index = 0; index < cannonMains.Length; index++)
        {
            if (cannonMains[index] != null)
            {
                cannonMains[index].CannonDestroyed();
            }
        }
    }

    IEnumerator StartTween()
    {
        return GameExtensions.PulseColor(scrapSprite, Color.red, waterHitTime);
    }
    
    public void OnWaterHit()
    {
        // hitWater is set before the null check, so SetNormalAngulard will not overwrite the water
        // physics even when there is no body.
        hitWater = true;
        DisableFire();
        if (scrapBody == null)
        {
            return;
        }
        float b;
        // Mass is the collider's bounding area times 5. Drag depends on bigScrap, and any mass
        // under 15 gets the heaviest drag. For example, bounds of 2 by 3 give area 6 and mass 30,
        // so a big piece gets drag 5..6. Bounds of 1 by 2 give mass 10 and drag 10..15.
        float area = scrapCollider.bounds.size.x * scrapCollider.bounds.size.y;
        b = area * 5f;
        float d;
        if (bigScrap)
        {
            d = UnityEngine.Random.Range(5f, 6f);
        }
        else
        {
            d = UnityEngine.Random.Range(9f, 10f);
        }
        if (b < 15)
        {
            d = UnityEngine.Random.Range(10f, 15f);
        }
        scrapBody.mass = b;
        scrapBody.drag = d;
        scrapBody.angularDrag = 0.5f;
    }

    void FadeInOnShip()
    {
        // Enemy parts go to the Background layer at sorting order 125.
        if (shipMain.isEnemy)
        {
            GameExtensions.SetSortingLayer(scrapSprite, GameExtensions.Layers.Background, 125);
        }
    }

    bool CheckIfPartIsDestroyed()
    {
        // Also marks the part dead, which makes IsAttached false, so callers use this both as a
        // query and to set that state.
        if (health <= 0)
        {
            died = true;
            return true;
        }
        return false;
    }

    void ActivatingScrapPartColl()
    {
        int chance = UnityEngine.Random.Range(0, 100);
        int scrapPartCollisionChance = GameBalance.data.SHIP_PARTS_COLLISION_CHANCE;
        // Enemy pieces always get layer 27. For other pieces, SHIP_PARTS_COLLISION_CHANCE acts as
        // a percentage. With 30, rolls of 0..29 pick layer 26 and rolls of 30..99 pick 27.
        if (shipMain.isEnemy)
        {
            gameObject.layer = 27;
            return;
        }
        if (chance < scrapPartCollisionChance)
        {
            gameObject.layer = 26;
        }
        else
        {
            gameObject.layer = 27;
        }
    }

    /// <summary>
    /// Returns the torque that UseScrapPartPhysics applies. Enemy pieces spin within ±200 when big
    /// and ±50 otherwise. Other ships pick a range by ShipAIStatus, and without a shipMain the
    /// range is -150..250.
    /// </summary>
    float GetScrapMass()
    {
        if (shipMain != null)
        {
            if (shipMain.isEnemy == true)
            {
                if (bigScrap)
                {
                    return UnityEngine.Random.Range(-200f, 200f);
                }
                return UnityEngine.Random.Range(-50f, 50f);
            }
            else
            {
                switch (shipMain.ShipAIStatus)
                {
                    case ShipMovementController.ShipInfo.Ship_5_Blocks :
                        return UnityEngine.Random.Range(-50f, 100f);
                    case ShipMovementController.ShipInfo.Ship_4_Blocks :
                        return UnityEngine.Random.Range(-50f, 100f);
                    case ShipMovementController.ShipInfo.Ship_3_Blocks :
                        return UnityEngine.Random.Range(-150f, 250f);
                    case ShipMovementController.ShipInfo.Ship_2_Blocks :
                        return UnityEngine.Random.Range(-150f, 250f);
                    case ShipMovementController.ShipInfo.Ship_1_Blocks :
                        return UnityEngine.Random.Range(-150f, 250f);
                    default:
                        return UnityEngine.Random.Range(-150f, 250f);
                }
            }
        }
        return UnityEngine.Random.Range(-150f, 250f);
    }

    public void OnHitParticle(ParticleType id, Vector3 position) {
        ParticleManager.Instance.ShowParticle(id, position, Quaternion.identity, null);
    }

    void SetNormalAngulard()
    {
        // After water contact, the water mass and drag are kept.
        if (hitWater)
        {
            return;
        }

        if (bigScrap)
        {
            scrapBody.mass = UnityEngine.Random.Range(1.25f,1.75f);
        }
        else
        {
            scrapBody.mass = UnityEngine.Random.Range(1f, 1.25f);
        }
        // Falling values are a light mass, gravity 3 and no linear drag. OnWaterHit later replaces
        // them with mass from the piece's area and higher drag.
        scrapBody.gravityScale = 3f;
        scrapBody.drag = 0f;
        scrapBody.angularDrag = 0.05f;
    }
    
    public void SetOnFire(GameObject particle, float damagePerSeconds) 
    {
        // A part that is already burning ignores further fire. The timer ends the fire after
        // smokeOnShipDuration seconds. It is not started when the object is inactive or has no
        // sprite.
        if (!isFiring)
        {
            isFiring = true;
            if (gameObject.activeSelf && scrapSprite != null)
            {
                this.RunDelayed(DisableFire, smokeOnShipDuration);
            }
            // The spawned particle is parented to this piece, so it moves with it.
            fireParticlePf = Instantiate(particle, transform.position, transform.rotation, transform);
            fireParticlePf.layer = 27;
            FireParticle shipFire = fireParticlePf.GetComponent<FireParticle>();
            shipFire.SetFireDamagePerSecond(damagePerSeconds);
            if (shipFire != null)
            {
                shipOnFire = shipFire;
                shipFire.Init(this);
            }
        }
    }

    void ActivateCollider()
    {
        // Freezes and hides the piece once health is at or below 21, marking it dead along the
        // way.
        if (ShouSetWeightThenDestroyed())
        {
            SetWeightThenDestroyed();
        }
    }
    
    void OnDrawGizmosSelected()
    {
        if (enableGizmos == false)
            return;
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.425f);
    }
    
    void DestroyAliveCannons()
    {
        if (cannonMains.Length == 0)
        {
            return;
        }
        for (int index = 0; index < cannonMains.Length; index++)
        {
            if (cannonMains[index] != null)
            {
                cannonMains[index].CannonDestroyed();
            }
        }
    }

    /// <summary>
    /// Breaks this piece free of the ship. The animator stops, the body becomes dynamic and awake,
    /// running pulses stop, crew and cannons are destroyed, sails switch to cloth and joints
    /// release so the piece can fall. Then the layer, torque and falling physics are set before the
    /// delayed effector shutdown and the water fall are scheduled. Child pieces are destroyed last.
    /// </summary>
    void DestroyPart()
    {
        if (animator != null)
        {
            animator.enabled = false;
        }
        scrapBody.bodyType = RigidbodyType2D.Dynamic;
        scrapBody.WakeUp();
        StopAllCoroutines();
        DeactivateScrapPart();
        DestroyStickmanCharacters();
        DestroyCannons();
        DestroyAliveCannons();
        DestroyClothSailsOnScrap();
        DisableJointComponents();
        ActivatingScrapPartColl();
        UseScrapPartPhysics();
        SetNormalAngulard();
        if (waterSplashEffector != null)
        {
            // The effector is switched off after 0.5 seconds.
            this.RunDelayed(DisableScrapCollider, enableScrapColliderTime);    
        }
        
        if (gameObject.activeSelf)
        {
            // After 3.5 seconds FallingToTheWater starts a 1.5 second fade with
            // SetWeightThenDestroyed as its callback. This is only scheduled while the object is
            // active.
            this.RunDelayed(FallingToTheWater, waterHitDuration);
        }
        FireParticleIntoDestroyedPart();
        if (enableGizmos)
        {
            module.SetModuleDestroyed();
        }
    }
    
    bool ShouSetWeightThenDestroyed()
    {
        if (health <= 21)
        {
            died = true;
            return true;
        }
        return false;
    }
    
    void ReInitializeVariables()
    {
        InitializeVariables();
    }
    
    /// <summary>
    /// Performs the same steps as TurnOffLooseScrapPartDelay.
    /// </summary>
    void FadeOutScrapPart(float destroyAfter, UnityAction callback = null)
    {
        if (gameObject.activeSelf)
        {
            if (isFiring)
            {
                DisableFire();
            }
            GameExtensions.FadeOut(scrapSprite, destroyAfter, callback);
        }
    }

    void CheckIfPart()
    {
        if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Flying)
        {
            shipMain._flyingShip.OnShipBecameVisible();
        }
    }
    
    public void ShowHitParticle(ParticleType id, Vector3 position) {
        ParticleManager.Instance.SpawnParticle(id, position, Quaternion.identity, null);
    }

    void DestroyClothSailsOnScrap()
    {
        if (sailSwapScrs.Length == 0)
        {
            return;
        }
        for (int i = 0; i < sailSwapScrs.Length; i++)
        {
            if (sailSwapScrs[i] != null)
            {
                // Each non-null sail switches to its cloth version when the piece breaks off.
                sailSwapScrs[i].ActivateClothSail();
            }
        }
    }

    void DestroyCannonMains()
    {
        if (snakePartsCannonMain.Length == 0)
        {
            return;
        }
        for (int i = 0; i < snakePartsCannonMain.Length; i++)
        {
            if (snakePartsCannonMain[i] != null)
            {
                CannonMain c = snakePartsCannonMain[i];
                c.CannonDestroyed();
            }
        }
    }

    bool checkIfScrapPartIsDestroyed()
    {
        // Marks the part dead when health is at or below 566.
        if (health <= 566)
        {
            died = true;
            return true;
        }
        return false;
    }
    
    void Awake()
    {
        // Loads the fire duration before any SetOnFire can use it.
        smokeOnShipDuration = GameBalance.data.SCRAP_PART_ON_FIRE_DURATION;
    }
    
    void DestroyScrapPart()
    {
        // Removes the whole GameObject, unlike SetWeightThenDestroyed, which only hides it.
        Destroy(gameObject);
    }

    void FireParticleIntoDestroyedPart()
    {
        if (scrapItems.Length == 0)
        {
            return;
        }
        for (int i = 0; i < scrapItems.Length; i++)
        {
            if (scrapItems[i] != null)
            {
                // A hidden child's sprite is turned back on before it breaks loose, so it shows
                // while falling.
                if (!scrapItems[i].scrapSprite.enabled)
                {
                    scrapItems[i].scrapSprite.enabled = true;
                }
                scrapItems[i].DestroyPart();
            }
        }
    }
    
    public void ToggleWaterHit(bool rr)
    {
        hitWater = rr;
    }

    /// <summary>
    /// Each branch draws from a fixed pair of bounds chosen by enemy status, bigScrap and
    /// ShipAIStatus. A separate pair is used when shipMain is missing.
    /// </summary>
    float GetSmokeAngular()
    {
        if (shipMain != null)
        {
            if (shipMain.isEnemy)
            {
                if (bigScrap)
                {
                    return UnityEngine.Random.Range(1950f, 1391f);
                }
                return UnityEngine.Random.Range(1857f, 933f);
            }
            else
            {
                switch (shipMain.ShipAIStatus)
                {
                    case ShipMovementController.ShipInfo.Ship_5_Blocks :
                        return UnityEngine.Random.Range(506f, 1239f);
                    case ShipMovementController.ShipInfo.Ship_4_Blocks :
                        return UnityEngine.Random.Range(1648f, 1228f);
                    case ShipMovementController.ShipInfo.Ship_3_Blocks :
                        return UnityEngine.Random.Range(1952f, 1526f);
                    case ShipMovementController.ShipInfo.Ship_2_Blocks :
                        return UnityEngine.Random.Range(1759f, 1083f);
                    case ShipMovementController.ShipInfo.Ship_1_Blocks :
                        return UnityEngine.Random.Range(1569f, 374f);
                    default:
                        return UnityEngine.Random.Range(1105f, 39f);
                }
            }
        }
        return UnityEngine.Random.Range(1560f, 1715f);
    }

    public void SetScrapPartsWeightInWhirlpool(float mass, float gravityScale, float drag)
    {
        // Enemy ships are unaffected here. For other ships, hitWater is set first, which keeps
        // SetNormalAngulard from replacing these values.
        if (shipMain.isEnemy == true)
        {
            return;
        }
        hitWater = true;
        if (scrapBody == null)
        {
            return;
        }
        scrapBody.mass = mass;
        scrapBody.gravityScale = gravityScale;
        scrapBody.drag = drag;
    }

    void UseScrapPartPhysics()
    {
        var mass = GetScrapMass();
        // The sign of the value sets the spin direction, so pieces tumble either way.
        scrapBody.AddTorque(mass);
    }
    

    void FallingToTheWater()
    {
        // SetWeightThenDestroyed is handed to the fade as its callback, with the 1.5 second fade
        // length.
        TurnOffLooseScrapPartDelay(fadeOutDelay,  SetWeightThenDestroyed);
    }
    
    void OnBecameInvisible()
    {
        // A dead piece that leaves the camera view is frozen and hidden at once.
        if (CheckIfPartIsDestroyed())
        {
            SetWeightThenDestroyed();
        }
    }
    
}
