/*
 * Applies hits from a projectile or an arrow to ship parts. A trigger entry finds the ShipMain
 * behind the collider and passes the impact damage to the hit ShipScrap's module, while a
 * collision entry asks that recorded ship to add force. Ship is state shared between these paths,
 * so force reaches a ship only after a trigger has stored one. AI-side projectiles and water mines
 * skip the projectile paths. Awake caches components, and GetComponents can be called again to
 * swap in a custom rigidbody.
 */
using Logic;
using UnityEngine;

public class OnShipCollisions : MonoBehaviour
{
    public bool is_arrow;
    public bool CollidersDisabled;
    [HideInInspector] public bool DataSentWasRocket;
    private Projectile projectile;
    private ArrowLogic arrow;
    private Rigidbody2D rb;
    private float Strength;
    private int currentProjectilId;
    private ShipMain Ship;

    void Awake()
    {
        // OneTimeBlock only clears enabled, so GetComponents still runs and caches components
        // outside game scenes.
        OneTimeBlock();
        GetComponents();
    }

    void OnEnable()
    {
        // Each enable clears the flag again, so a reused object can push ships once more.
        CollidersDisabled = false;
    }

    /// <summary>
    /// Arrows cache only ArrowLogic. Projectiles either hand a supplied rigidbody to Projectile and
    /// read rb back from it, or take Projectile's own Rigidbody2D.
    /// </summary>
    public void GetComponents(Rigidbody2D customRigidbody = null)
    {
        if (is_arrow)
        {
            arrow = gameObject.GetComponent<ArrowLogic>();
        }
        else
        {
            projectile = GetComponent<Projectile>();
            if (customRigidbody == null)
            {
                rb = projectile.GetComponent<Rigidbody2D>();
            }
            else
            {
                projectile.SetCustomRigidbody(customRigidbody);
                rb = projectile.GetRigidbody();
            }
        }
    }

    void OneTimeBlock()
    {
        if (!SELNONO_ScenesLoader.instance.IsGameScene())
        {
            enabled = false;
        }
    }

    private float GetImpactDamage()
    {
        // Arrows use their fixed fullDamage, and projectiles derive damage from their projectile
        // type.
        if (is_arrow) return arrow.fullDamage;
        else
        {
            return projectile.GetDamageByProjectileType();
        }
    }

    public void OnShipHit(Collider2D col, float getImpactDamage)
    {
        // Immortal water mines never damage ship parts.
        if (!is_arrow && projectile.is_immortal && projectile.projectileType == ProjectileType.WaterMine)
        {
            return;
        }

        // Both ground and air scrap tags count here, though only "ScrapPart" updates Ship in
        // GetShipMainComponent.
        if (col.CompareTag("ScrapPart") || col.CompareTag("ScrapPart_Air"))
        {
            ShipScrap keithC = col.gameObject.GetComponent<ShipScrap>();
            if (keithC != null)
            {
                if (!is_arrow)
                {
                    // Projectiles pass 10f as the last argument, and the arrow branch below passes
                    // 1f.
                    keithC.module.PartsDestruction(keithC, getImpactDamage, projectile, 10f);
                    projectile.HitShipPart_Statistics();
                    
                    PartHit(keithC);
                }
                else if (keithC.shipPart == ShipPartType.Parus)
                {
                    keithC.module.PartsDestruction(keithC, getImpactDamage, projectile, 1f);
                }
            }
        }
    }

    public void ApplyDownForceToShip()
    {
        // Arrows never push ships.
        if (is_arrow) return;
        if (Ship != null && !CollidersDisabled)
        {
            Ship.AddForceToShip(projectile, this);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (!is_arrow)
        {
            // Without a rigidbody there is no velocity or force to apply, so the hit is ignored.
            if (projectile.GetRigidbody() == null) return;
            if (projectile.projectileSide == Side.AI) return;
            ApplayDownForceToShip(other);
        }
    }

    void GetShipMainComponent(Collider2D other)
    {
        if (other.gameObject.CompareTag("ScrapPart"))
        {
            ShipScrap _tmpChider = other.gameObject.GetComponent<ShipScrap>();
            if (_tmpChider != null)
            {
                Ship = _tmpChider.shipMain;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (is_arrow)
        {
            OnShipHit(other, GetImpactDamage());
            return;
        }

        if (projectile.GetRigidbody() == null) return;
        if (projectile.projectileSide == Side.AI) return;
        if(projectile.projectileType == ProjectileType.WaterMine) return;

        // If neither tag matches, Ship keeps the value from an earlier trigger.
        if (other.gameObject.CompareTag("ActiveColliders"))
        {
            Ship = other.GetComponentInParent<ShipMain>();
        }
        
        GetShipMainComponent(other);
        OnShipHit(other, GetImpactDamage());
    }

    public void ApplayDownForceToShip(Collision2D other)
    {
        if (Ship != null && !CollidersDisabled)
        {
            Ship.AddForceToShip(other, projectile, this);
        }
    }

    void PartHit(ShipScrap part)
    {
        if (projectile.is_immortal) return;
        // Sound plays only above 12.5 units per second. A Parus hit plays the balloon sound and
        // any other part plays the wood sound.
        if (projectile.GetRigidbody().velocity.magnitude > 12.5f)
        {
            if (part.shipPart != ShipPartType.Parus)
            {
                SoundMgr.Instance.ShipWoodHit();
            }
            else
            {
                SoundMgr.Instance.ShipHitAirBalloon();
            }
        }
    }
}
