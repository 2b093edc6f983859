/*
 * Runs one arrow: on trigger contact it decides whether the arrow ignores the collider, sticks
 * into it and deals damage, or is handled as a reflected arrow, and it lets shields and towers
 * send the arrow back. OnTriggerEnter2D screens each hit first. It then hands tower parts to
 * TowerComponent, and freezes the arrow through SetKinematicArrow on catapults, ground and
 * character parts. SetKinematicArrow runs once per arrow, guarded by ArrowHited. It records the
 * impact speed, pins the arrow to the target and passes that speed to ArrowDamage. The reflect
 * methods rescale velocity, change arrowSide and re-layer the arrow through OnArrowReflect or
 * OnArrowShieldReflect, which set the isReflect flag that gates the enemy and scrap branches.
 */
using UnityEngine;
using Model;
using Logic;

public class ArrowLogic : MonoBehaviour
{
    /// <summary>
    /// Object that is re-layered, re-parented onto the target when the arrow sticks, and scheduled
    /// for destruction in Start; its Collider2D is toggled on and off by the reflect and trail
    /// helpers.
    /// </summary>
    public GameObject trailPart;
    /// <summary>
    /// One-shot flag: once SetKinematicArrow sets it, later triggers and stick attempts return
    /// early.
    /// </summary>
    public bool ArrowHited;
    public Side arrowSide = Side.Player1;
    /// <summary>
    /// Set by InitSkillArrow; while true, the reflect methods leave the trail collider's enabled
    /// state alone, and the visibility helpers manage it instead.
    /// </summary>
    public bool kinematic_after_skill;

    public Rigidbody2D rb2d;
    public Collider2D Collider;
    public TrailRenderer trailRenderer;

    public SpriteRenderer back_sprite;
    public SpriteRenderer front_sprite;
    public GameObject arrowStaff;
    public OnShipCollisions arrowStaffScript;
    bool isReflect;

    [Space(10)]
    private float timer = 15.0f;
    public bool played_water_hit_sound;

    /// <summary>
    /// Speed captured at the moment of sticking, before velocity is zeroed, so that ArrowDamage
    /// still has a non-zero value.
    /// </summary>
    public float tempImpact;
    public float ArrowDamageFactor;

    // The arrow's side as the catapult's side type (Neutral and Player2 count as Player1), and the
    // damage it brings.
    public Side owner_p => arrowSide == Side.AI ? Side.AI : arrowSide == Side.HitAll ? Side.HitAll : Side.Player1;
    /// <summary>
    /// Current speed times the damage factor, e.g. speed 10 and factor 0.5 give 5.
    /// </summary>
    public float fullDamage => rb2d.velocity.magnitude * ArrowDamageFactor;

    /// <summary>
    /// True only when the collider carries a CatapultComponent whose IsReflectArrows is set.
    /// </summary>
    private bool CheckReflectArrow(Collider2D col)
    {
        if (col.gameObject.GetComponent<CatapultComponent>())
        {
            if (col.gameObject.GetComponent<CatapultComponent>().IsReflectArrows)
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// The reverse for catapult components: false for a reflecting catapult, true for any other
    /// catapult, and false when there is no CatapultComponent at all.
    /// </summary>
    private bool CheckArrowReflectDistance(Collider2D col)
    {
        if (col.gameObject.GetComponent<CatapultComponent>())
        {
            if (col.gameObject.GetComponent<CatapultComponent>().IsReflectArrows)
            {
                return false;
            }
            return true;
        }
        else
        {
            return false;
        }

    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Checked before ArrowHited so that colliders Player1 arrows pass through are skipped even
        // for a fresh arrow.
        if (IgnoreArrowHit(col))
            return;
        if (ArrowHited)
            return;
        // проверка для щита
        if (col.gameObject.CompareTag("PvEShield"))
            return;



        // if the target have HP
        HelmetArrowHit(col);
        // Tower parts get the arrow through TowerComponent before any sticking; for Player1 arrows
        // this is never reached, because IgnoreArrowHit returns true for TowerPart.
        AddDamageArrows(col);

        // стрела не влетает в корабль
        if (col.gameObject.CompareTag("Catapult") || col.gameObject.CompareTag("CatapultPart") ||
            col.gameObject.CompareTag("CatapultParticle") || col.gameObject.CompareTag("Ground") && !ArrowHited)
        {
            SetKinematicArrow(col, false);
        }

        // если попал в Игрока
        if (col.gameObject.CompareTag("Player"))
        {
            CheckIfPlayerIsHelmet(col);
        }

        // Only arrows that went through OnArrowReflect (isReflect true) hit enemies, Kamikadze and
        // scrap.
        if (isReflect)
        {
            // попадание во врагов
            if (col.gameObject.CompareTag("Enemy") && arrowSide == Side.Player1)
            {
                CheckIfPlayerIsHelmet(col);
                Hide2DTrail(col);
            }

            if (col.gameObject.CompareTag("Kamikadze") || col.gameObject.CompareTag("ScrapPart") ||
                col.gameObject.CompareTag("ScrapPart_Air") && !ArrowHited)
            {
                SetKinematicArrow(col, false);
                Hide2DTrail(col);
            }
        }
    }

    /// <summary>
    /// Deals damage only once the current catapult level reaches the balance minimum, only to
    /// colliders tagged Catapult, and only when the catapult's player number differs from the
    /// arrow's side. Damage is incomingDamage times ArrowDamageFactor: an impact speed of 12 with
    /// factor 0.5 deals 6.
    /// </summary>
    public void ArrowDamage(Collider2D col, float incomingDamage)
    {
        if (!CheckDamageArrows())
            return;
        // наносим урон каталке
        if (col.gameObject.CompareTag("Catapult"))
        {
            CatapultComponent catapultComp = col.GetComponent<CatapultComponent>();
            if (catapultComp != null && catapultComp.Catapult != null)
            {
                if (catapultComp.Catapult.m_playerNumber != arrowSide)
                {
                    float dmg = incomingDamage * ArrowDamageFactor;
                    catapultComp.ComponentHit(dmg, null, (Vector3)this.rb2d.position, this.rb2d.velocity);
                }
            }
        }
    }

    /// <summary>
    /// Puts Player1 arrows on layer 24 and arrows of every other side on layer 20, refreshes the
    /// staff for the new side, sets the trail collider to arrowOn unless this is a skill arrow, and
    /// marks the arrow as reflected.
    /// </summary>
    public void OnArrowReflect(bool arrowOn = false)
    {
        // отталкивание от щита
        switch (arrowSide)
        {
            case Side.Player1:
                trailPart.layer = 24;
                this.gameObject.layer = 24;
                break;
            default:
                trailPart.layer = 20;
                this.gameObject.layer = 20;
                break;
        }
        ArrowStaffOn();
        if (!kinematic_after_skill)
        {
            trailPart.GetComponent<Collider2D>().enabled = arrowOn;
        }
        isReflect = true;
    }

    /// <summary>
    /// Loads the damage factor for the key "Arrow", schedules trailPart for destruction after timer
    /// seconds, then shows or hides the staff by side.
    /// </summary>
    void Start()
    {
        ReinitDefaultDamage();
        AutoDestroyArrows();
        ArrowStaffOn();
    }
    /// <summary>
    /// AI arrows have the staff object and its OnShipCollisions script switched off; every other
    /// side has them switched on.
    /// </summary>
    private void ArrowStaffOn()
    {
        if (arrowSide == Side.AI)
        {
            arrowStaffScript.enabled = false;
            arrowStaff.gameObject.SetActive(false);
        }
        else
        {
            arrowStaffScript.enabled = true;
            arrowStaff.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sticks the arrow into an airborne sail scrap only while that scrap has more than 1 health.
    /// </summary>
    private void HelmetArrowHit(Collider2D col)
    {
        if (col.gameObject.CompareTag("ScrapPart_Air"))
        {
            ShipScrap tmp_parus = col.gameObject.GetComponent<ShipScrap>();
            if (tmp_parus != null)
            {
                if (tmp_parus.shipPart == ShipPartType.Parus && tmp_parus.health > 1)
                {
                    SetKinematicArrow(col, false);
                }
            }
        }
    }

    public void ChangeSide(Side side)
    {
        arrowSide = side;
    }

    /// <summary>
    /// The skill flag is set before OnArrowReflect runs, so its arrowOn argument does not reach the
    /// trail collider here.
    /// </summary>
    public void InitSkillArrow()
    {
        arrowSide = Side.Player1;
        kinematic_after_skill = true;
        OnArrowReflect(true);
    }

    /// <summary>
    /// Does nothing once the arrow is stuck (kinematic). The velocity is scaled by paramReflect,
    /// then the vector to centerObject is added: velocity (10,0) with -0.5 and a centre offset of
    /// (-1,1) gives (-6,1). The arrow then becomes a reflected Player1 arrow.
    /// </summary>
    public void Reflect(Vector3 centerObject, float paramReflect = -0.5f)
    {
        if (rb2d.isKinematic)
            return;
        Vector2 dir = (Vector2)(centerObject - transform.position);
        rb2d.velocity *= paramReflect;
        rb2d.velocity += dir;
        ChangeSide(Side.Player1);
        OnArrowReflect(true);
        SoundMgr.Instance.HelmetHit();
    }

    /// <summary>
    /// Same velocity change as Reflect, but the arrow becomes HitAll, its trail collider is
    /// switched off unless it is a skill arrow, and isReflect is cleared.
    /// </summary>
    public void ReflectHitAll(Vector3 centerObject, float paramReflect = -0.5f)
    {
        if (rb2d.isKinematic)
            return;
        Vector2 dir = (Vector2)(centerObject - transform.position);
        rb2d.velocity *= paramReflect;
        rb2d.velocity += dir;
        ChangeSide(Side.HitAll);
        OnArrowShieldReflect(false);
        SoundMgr.Instance.HelmetHit();
    }

    /// <summary>
    /// Applies to skill arrows only: it switches the trail collider off and calls
    /// SetChildTrailsVisible with true.
    /// </summary>
    private void HideSkillTrail()
    {
        if (kinematic_after_skill)
        {
            if (trailPart != null)
            {
                trailPart.GetComponent<Collider2D>().enabled = false;
            }
            GameExtensions.SetChildTrailsVisible(this.gameObject, true);
        }

    }

    // stick arrow to non-player objects
    private bool CheckSetKinematic(Collider2D col)
    {
        if (arrowSide == Side.Player1)
        {
            if (col.gameObject.CompareTag("ScrapPart_Air"))
                return false;
            if (col.gameObject.CompareTag("Cannon"))
            {
                CharacterPart cPart = col.gameObject.GetComponent<CharacterPart>();
                if (cPart != null)
                {
                    if (kinematic_after_skill && cPart.characterLogic.partType == BodyPartType.Armor)
                        return false;
                }
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Each Reinit method looks up the damage data under its own key and copies
    /// ProjectileDamageFactor into ArrowDamageFactor.
    /// </summary>
    private void ReinitDamage()
    {
        string str = "Projectile";
        UpgradeShopData.OneProjectileDamageData data = InitController.InitData.GetDamageData(str);
        ArrowDamageFactor = data.ProjectileDamageFactor;
    }
    /// <summary>
    /// True when the current helmet index is -1 or 0.
    /// </summary>
    private bool CheckCoachButton()
    {
        bool result = false;

        if (NewDataController.Instance.GetCurrentHelmetIndex() == -1 || NewDataController.Instance.GetCurrentHelmetIndex() == 0)
            result = true;

        return result;
    }
    void ReinitGoldDamage()
    {
        string str = "Tap to get FREE coins!";
        UpgradeShopData.OneProjectileDamageData data = InitController.InitData.GetDamageData(str);
        ArrowDamageFactor = data.ProjectileDamageFactor;
    }

    /// <summary>
    /// Skips catapults that reflect arrows and arrows that have already stuck. Otherwise it
    /// disables both colliders, the trail and the trail controller, freezes the body, and parents
    /// trailPart to the target. The sprites are sorted just behind the target's sprite (order −2
    /// and −1); if the target has no sprite, the back sprite's visibility is set to showSecondArrow
    /// instead. It then applies damage from the saved speed.
    /// </summary>
    public void SetKinematicArrow(Collider2D col, bool showSecondArrow = true)
    {
        if (CheckReflectRay(col))
            return;
        if (ArrowHited)
            return;
        ArrowHited = true;
        Collider.isTrigger = false;
        Collider.enabled = false;
        trailRenderer.enabled = false;
        trailPart.GetComponent<Collider2D>().enabled = false;
        trailPart.GetComponent<ArrowControllerD>().enabled = false;
        // Must be read before the velocity is zeroed on the next line.
        tempImpact = rb2d.velocity.magnitude;
        rb2d.velocity = Vector2.zero;
        rb2d.constraints = RigidbodyConstraints2D.FreezeAll;
        rb2d.isKinematic = true;
        trailPart.transform.parent = col.gameObject.transform;
        SpriteRenderer targetSprite = col.gameObject.GetComponent<SpriteRenderer>();
        if (targetSprite != null)
        {
            front_sprite.sortingLayerName = targetSprite.sortingLayerName;
            front_sprite.sortingOrder = targetSprite.sortingOrder - 2;
            back_sprite.sortingLayerName = targetSprite.sortingLayerName;
            back_sprite.sortingOrder = targetSprite.sortingOrder - 1;
        }
        else
        {
            back_sprite.enabled = showSecondArrow;
        }
        ArrowDamage(col, tempImpact);
        SoundMgr.Instance.ArrowHit();
        if (arrowStaff != null)
        {
            arrowStaff.gameObject.SetActive(false);
        }
    }

    // check target to stick arrow
    private bool IgnoreArrowHit(Collider2D col)
    {
        if (arrowSide == Side.Player1)
        {
            if (col.gameObject.CompareTag("TowerPart"))
                return true;
            if (col.gameObject.CompareTag("Player"))
            {
                CharacterPart cPart = col.gameObject.GetComponent<CharacterPart>();
                if (cPart != null)
                {
                    if (kinematic_after_skill && cPart.characterLogic.partType == BodyPartType.Armor)
                        return true;
                }
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Arrow damage is enabled only when the current catapult level is at least
    /// GameBalance.data.MIN_CATAPULT_LEVEL_ARROW_DAMAGE.
    /// </summary>
    private bool CheckDamageArrows()
    {
        if (NewDataController.Instance.GetCurrentCatapultLevel() >= GameBalance.data.MIN_CATAPULT_LEVEL_ARROW_DAMAGE)
            return true;
        return false;
    }

    /// <summary>
    /// True for any collider with a CatapultComponent, whether or not it reflects; false otherwise.
    /// </summary>
    private bool CheckDamageArrows(Collider2D col)
    {
        if (col.gameObject.GetComponent<CatapultComponent>())
        {
            if (col.gameObject.GetComponent<CatapultComponent>().IsReflectArrows)
            {
                return true;
            }
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Same sail-sticking test as HelmetArrowHit, but for the CatapultParticle tag and a different
    /// health threshold.
    /// </summary>
    private void FindScrapFromAir(Collider2D col)
    {
        if (col.gameObject.CompareTag("CatapultParticle"))
        {
            ShipScrap tmp_parus = col.gameObject.GetComponent<ShipScrap>();
            if (tmp_parus != null)
            {
                if (tmp_parus.shipPart == ShipPartType.Parus && tmp_parus.health > 417)
                {
                    SetKinematicArrow(col, false);
                }
            }
        }
    }
    /// <summary>
    /// Reverses the velocity and adds the tower's velocity: (8,-2) plus (1,0) gives (-7,2). Unlike
    /// Reflect, there is no kinematic check. The arrow becomes HitAll with its trail collider on
    /// (unless it is a skill arrow), and isReflect is cleared.
    /// </summary>
    public void ReflectShield(Vector2 towerVelocity)
    {
        rb2d.velocity *= -1;
        rb2d.velocity += towerVelocity;

        ChangeSide(Side.HitAll);
        OnArrowShieldReflect(true);
    }

    /// <summary>
    /// Same velocity change, but it goes through OnArrowReflect(false), so isReflect ends up true
    /// while the side stays HitAll.
    /// </summary>
    public void ReflectShieldTower(Vector2 towerTransform)
    {
        rb2d.velocity *= -1;
        rb2d.velocity += towerTransform;

        ChangeSide(Side.HitAll);
        OnArrowReflect(false);
    } 
    private void ShowSkillTrail()
    {
        if (kinematic_after_skill)
        {
            if (trailPart != null)
            {
                trailPart.GetComponent<Collider2D>().enabled = true;
            }
            GameExtensions.SetChildTrailsVisible(this.gameObject, true);
        }

    }

    private bool CheckHelmetHit()
    {
        if (NewDataController.Instance.GetCurrentHelmetIndex() == -1 || NewDataController.Instance.GetCurrentHelmetIndex() == 0)
            return true;
        return true;
    }

    private void ReinitDefaultDamage()
    {
        string str = "Arrow";
        UpgradeShopData.OneProjectileDamageData data = InitController.InitData.GetDamageData(str);
        ArrowDamageFactor = data.ProjectileDamageFactor;
    }

    /// <summary>
    /// Plays the water-hit sound at most once per arrow.
    /// </summary>
    public void OnWaterHit()
    {
        if (played_water_hit_sound)
            return;
        SoundMgr.Instance.ArrowHitWater();
        played_water_hit_sound = true;
    }

    /// <summary>
    /// DestroyArrows, AutoDestroyArrows and DestroyArrowsTimer all schedule trailPart, not this
    /// object, for destruction after timer seconds.
    /// </summary>
    private void DestroyArrows()
    {
        Destroy(trailPart, timer);
    }
    /// <summary>
    /// Turns the trail collider on and copies the collider's sprite sorting order onto the front
    /// sprite when it has one.
    /// </summary>
    void SetUpKinematic(Collider2D col = null)
    {
        trailPart.GetComponent<Collider2D>().enabled = true;
        if (col != null && col.GetComponent<SpriteRenderer>())
        {
            front_sprite.sortingOrder = col.GetComponent<SpriteRenderer>().sortingOrder;
        }
    }
    // добавить урон от стрел торпед
    private void AddDamageArrows(Collider2D col)
    {
        if (col.gameObject.CompareTag("TowerPart") && !ArrowHited)
        {
            TowerComponent tower = col.gameObject.GetComponent<TowerComponent>();
            if (tower != null)
            {
                tower.ArrowHit(this, col);
            }
        }
    }

    /// <summary>
    /// Turns the trail collider off and moves the front sprite to the hit object's sorting order,
    /// if that object has a sprite.
    /// </summary>
    private void Hide2DTrail(Collider2D col = null)
    {
        trailPart.GetComponent<Collider2D>().enabled = false;
        if (col != null && col.GetComponent<SpriteRenderer>())
        {
            front_sprite.sortingOrder = col.GetComponent<SpriteRenderer>().sortingOrder;
        }
    }
    void CheckSetUpKinematic()
    {
        if (kinematic_after_skill)
        {
            if (trailPart != null)
            {
                trailPart.GetComponent<Collider2D>().enabled = true;
            }
            GameExtensions.SetChildTrailsVisible(this.gameObject, false);
        }
    }

    /// <summary>
    /// Same velocity change as ReflectShield, but the arrow becomes a reflected Player1 arrow with
    /// its trail collider on.
    /// </summary>
    public void OnReflectShield(Vector2 towerVelocity)
    {
        rb2d.velocity *= -1;
        rb2d.velocity += towerVelocity;

        ChangeSide(Side.Player1);
        OnArrowReflect(true);
    }
    /// <summary>
    /// Unity calls this when a renderer of the object becomes visible to a camera; for skill arrows
    /// it re-enables the trail collider and the child trails.
    /// </summary>
    private void OnBecameVisible()
    {
        if (kinematic_after_skill)
        {
            if (trailPart != null)
            {
                trailPart.GetComponent<Collider2D>().enabled = true;
            }
            GameExtensions.SetChildTrailsVisible(this.gameObject, true);
        }
    }
    /// <summary>
    /// Same layering and trail-collider handling as OnArrowReflect, except that it clears
    /// isReflect, so the enemy and scrap branches of OnTriggerEnter2D stay off.
    /// </summary>
    public void OnArrowShieldReflect(bool arrowOn = false)
    {
        // отталкивание от щита
        switch (arrowSide)
        {
            case Side.Player1:
                trailPart.layer = 24;
                this.gameObject.layer = 24;
                break;
            default:
                trailPart.layer = 20;
                this.gameObject.layer = 20;
                break;
        }
        ArrowStaffOn();
        if (!kinematic_after_skill)
        {
            trailPart.GetComponent<Collider2D>().enabled = arrowOn;
        }
        isReflect = false;
    }
    /// <summary>
    /// Damages a character part and then sticks the arrow. Body parts hit by non-AI arrows take ten
    /// times max health (100 max gives 1000). AI arrows do the same only when CheckCoachButton is
    /// true; otherwise they play the helmet effect and return without sticking, so the arrow keeps
    /// flying. Non-body parts take half max health from AI arrows (50 of 100) and ten times max
    /// health from any other side.
    /// </summary>
    void CheckIfPlayerIsHelmet(Collider2D col)
    {
        CharacterPart cPart = col.gameObject.GetComponent<CharacterPart>();
        if (cPart != null)
        {
            // урон
            float healthMax = cPart.characterLogic.GetMaxHealth();
            if (cPart.ItsBodyPart)
            {
                
                    if (arrowSide == Side.AI)
                    {
                        if(CheckCoachButton())
                        cPart.characterLogic.UnitHit(healthMax * 10);
                        
                        else
                        {
                            cPart.HelmetHitEffect();
                            return;
                        }
                    }
                    else
                    {
                        cPart.characterLogic.UnitHit(healthMax * 10);
                    }
              
            }

            else if (arrowSide == Side.AI)
            {

                cPart.characterLogic.UnitHit(healthMax/2);

            }
            else
            {

                cPart.characterLogic.UnitHit(healthMax *10);
               
            }

            SetKinematicArrow(col, false);
            Collider.enabled = false;
        }
    }
    private bool CheckReflectRay(Collider2D col)
    {
        if (col.gameObject.GetComponent<CatapultComponent>())
        {
            if (col.gameObject.GetComponent<CatapultComponent>().IsReflectArrows)
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }

    }
    private void ReinitSpecialDamage()
    {
        string str = "LEVEL ";
        UpgradeShopData.OneProjectileDamageData data = InitController.InitData.GetDamageData(str);
        ArrowDamageFactor = data.ProjectileDamageFactor;
    }

    private void AutoDestroyArrows()
    {
        Destroy(trailPart, timer);
    }
    void HideTrailCollider(Collider2D col = null)
    {
        trailPart.GetComponent<Collider2D>().enabled = false;
        if (col != null && col.GetComponent<SpriteRenderer>())
        {
            front_sprite.sortingOrder = col.GetComponent<SpriteRenderer>().sortingOrder;
        }
    }

    /// <summary>
    /// Both ifs run in order, so a Neutral arrow becomes Player1 and then Player2; a Player1 arrow
    /// also becomes Player2.
    /// </summary>
    public void SwitchSide()
    {
        if (arrowSide == Side.Neutral)
        {
            arrowSide = Side.Player1;
        }
        if (arrowSide == Side.Player1)
        {
            arrowSide = Side.Player2;
        }
    }

    /// <summary>
    /// Swaps AI and Player1; every other side is left unchanged.
    /// </summary>
    public void ChangeSide()
    {
        if (arrowSide == Side.AI)
        {
            arrowSide = Side.Player1;
        }
        else if (arrowSide == Side.Player1)
        {
            arrowSide = Side.AI;
        }
    }

    /// <summary>
    /// For a Player1 arrow every path returns true; any other side gets false.
    /// </summary>
    private bool CheckScrapParts(Collider2D col)
    {
        if (arrowSide == Side.Player1)
        {
            if (col.gameObject.CompareTag("ScrapPart"))
                return true;
            if (col.gameObject.CompareTag("WhirlpoolDestroyCollider"))
            {
                CharacterPart cPart = col.gameObject.GetComponent<CharacterPart>();
                if (cPart != null)
                {
                    if (kinematic_after_skill && cPart.characterLogic.partType == BodyPartType.Armor)
                        return true;
                }
            }
            return true;
        }
        return false;
    }

    public void ChangeSideAI(Side side)
    {
        arrowSide = side;
    }

    /// <summary>
    /// Same sail test as FindScrapFromAir, keyed on another tag and health threshold.
    /// </summary>
    private void GetScrapOther(Collider2D col)
    {
        if (col.gameObject.CompareTag("Day {0} / {1}"))
        {
            ShipScrap tmp_parus = col.gameObject.GetComponent<ShipScrap>();
            if (tmp_parus != null)
            {
                if (tmp_parus.shipPart == ShipPartType.Parus && tmp_parus.health > 349)
                {
                    SetKinematicArrow(col, false);
                }
            }
        }
    }

    private void DestroyArrowsTimer()
    {
        Destroy(trailPart, timer);
    }
}
