/*
 * Resolves the blast of a bomb-type projectile as soon as Init is called. It plays a sound chosen
 * by projectile kind and spawns short-lived sail detectors. It then scans every 2D collider inside
 * the explosion circle and sends each one, by tag, to a damage, destruction or scrap handler, with
 * damage falling off linearly from the centre. Tower hits set containTower, which DestroyTower
 * reads after the scan. Finally the point effector is switched on briefly to push nearby bodies
 * away.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class ProjectileExplosion : MonoBehaviour
{
    /// <summary>
    /// Kamikadze blasts keep the effector on for this 0.145 second wait; ordinary blasts keep it on
    /// for a single fixed update.
    /// </summary>
    private readonly WaitForSeconds waitForEffector = new WaitForSeconds(0.145f);
    private readonly WaitForFixedUpdate waitForFixedUpdate = new WaitForFixedUpdate();
    public CircleCollider2D explosionCollider;

    public PointEffector2D pointEffector;
    public AudioSource audioSource;
    public GameObject sailDetectorsPrefab;
    /// <summary>
    /// Cleared and refilled on each SpawnSailDetectors call with the capsule colliders of the newly
    /// spawned detectors.
    /// </summary>
    private List<CapsuleCollider> sailColliders = new List<CapsuleCollider>();
    public float forceMagnitude;
    public float forceVariation;
    public float damage;
    private ProjectileBomb projectile;
    /// <summary>
    /// Set by HitTower during a scan and read by DestroyTower afterwards; nothing in this class
    /// sets it back to false.
    /// </summary>
    private bool containTower;
    private bool isKamikadze;
    /// <summary>
    /// Read from the parent KamikadzeShip only when Init is told the blast is kamikadze, otherwise
    /// it stays 0.
    /// </summary>
    private float kamikadzePower;
    private SailDetector sailDetector;

    /// <summary>
    /// Explode runs at the end of this call, so the projectile must already carry its kind, side
    /// and ign state. For kamikadze blasts a KamikadzeShip must exist among the projectile's
    /// parents, or reading blastPower fails.
    /// </summary>
    public void Init(ProjectileBomb projectileStone, bool _isKamikadze)
    {
        projectile = projectileStone;
        sailDetector = projectile.GetComponentInChildren<SailDetector>();
        isKamikadze = _isKamikadze;
        if (_isKamikadze)
        {
            kamikadzePower = projectile.GetComponentInParent<KamikadzeShip>().blastPower;
        }

        Explode();
    }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // The inspector force values are copied once here, so later changes to forceMagnitude or
        // forceVariation do not reach the effector.
        SetupEffector();
    }

    private void SetupEffector()
    {
        pointEffector.forceMagnitude = forceMagnitude;
        pointEffector.forceVariation = forceVariation;
    }

    private void ClearCloths()
    {
        if ((bool)sailDetector)
        {
            sailDetector.ClearClothsList();
        }
    }

    /// <summary>
    /// Runs as a coroutine so that the effector stays enabled across physics steps before being
    /// switched off again.
    /// </summary>
    private IEnumerator EnableEffector()
    {
        pointEffector.enabled = true;
        if (!isKamikadze)
        {
            yield return waitForFixedUpdate;
        }
        else
        {
            yield return waitForEffector;
        }

        pointEffector.enabled = false;
    }

    private void Explode()
    {
        // The blast only happens for kamikadze bombs, or for other kinds whose ign component is
        // enabled. In every other case the method does nothing, not even the effector push.
        if (projectile.projectileKind == ProjectileKind.KamikadzeBomb || projectile.ign.enabled)
        {
            if (projectile.projectileKind == ProjectileKind.WaterMine)
            {
                projectile.waterMineUpgrade.OnExlpode();
            }

            if (projectile.projectileKind == ProjectileKind.Bomb || projectile.projectileKind == ProjectileKind.KamikadzeBomb)
            {
                SoundMgr.Instance.BombExplosion();
            }
            else if (projectile.projectileKind == ProjectileKind.BombThorns)
            {
                SoundMgr.Instance.BigBombExplosion();
            }
            else if (projectile.projectileKind == ProjectileKind.BossProjectile)
            {
                SoundMgr.Instance.BossExplosion();
            }

            // Sail cloths are cleared before the new detectors are spawned, so the detectors start
            // from an empty list.
            ClearCloths();
            SpawnSailDetectors(projectile.projectileKind);
            if ((bool)projectile.waterMineUpgrade)
            {
                UpgradesControl.Instance.RemoveMineToList(projectile.waterMineUpgrade);
            }

            // The query radius is the explosion collider's radius, the same value CalculateDamage
            // uses for its falloff.
            Collider2D[] array = Physics2D.OverlapCircleAll(base.transform.position, explosionCollider.radius);
            float num = 0f;
            Collider2D[] array2 = array;
            foreach (Collider2D collider2D in array2)
            {
                // Skips null entries, environment and trigger tags, enemy bodies, other water
                // mines and three excluded layers, so none of them is damaged or counted.
                if (collider2D == null || collider2D.gameObject.CompareTag("WaterTrigger") ||
                    collider2D.gameObject.CompareTag("StickmanScareTrigger") ||
                    collider2D.gameObject.CompareTag("ParticleDisabler") || collider2D.gameObject.CompareTag("Water") ||
                    collider2D.gameObject.CompareTag("Ground") || collider2D.gameObject.CompareTag("ShipEnd") ||
                    collider2D.gameObject.CompareTag("EnemyBody") || collider2D.gameObject.CompareTag("WaterMine") ||
                    collider2D.gameObject.layer == 4 || collider2D.gameObject.layer == 13 ||
                    collider2D.gameObject.layer == 18)
                {
                    continue;
                }

                // Distance is measured between transform positions rather than contact points. A
                // large collider can overlap the circle while its centre lies outside the radius,
                // and then CalculateDamage returns 0.
                num = GameExtensions.Distance2D(base.transform.position, collider2D.transform.position);
                switch (collider2D.gameObject.tag)
                {
                    case "ScrapPart":
                    case "ScrapPart_Air":
                    {
                        float eLoss = CalculateDamage(num);
                        DestroyScrap(collider2D, eLoss);
                        SinkScrapShip(collider2D);
                        break;
                    }
                    case "Player":
                    {
                        HitCharacter(collider2D, num);
                        break;
                    }
                    case "Enemy":
                    {
                        HitCharacter(collider2D, num);
                        break;
                    }
                    case "Catapult":
                    {
                        // A catapult belonging to the same side as the projectile (matching projectileSide)
                        // takes no damage.
                        if (collider2D.GetComponent<CatapultComponent>().Catapult.gfx == projectile.projectileSide)
                        {
                            break;
                        }

                        float tHealthLoss = CalculateDamage(num);
                        // Only the damage amount is passed; the other three arguments are null.
                        collider2D.GetComponent<CatapultComponent>().ComponentHit(tHealthLoss, null, null, null);
                        break;
                    }
                    case "Projectile":
                    {
                        Projectile component2 = collider2D.GetComponent<Projectile>();
                        // Only stone projectiles react to the blast; any other kind is left
                        // untouched.
                        if (component2.projectileKind != ProjectileKind.Stone)
                        {
                            break;
                        }

                        // In single mode a stone of the same side is spared unless its isReflected flag is
                        // set; any other stone in range is destroyed.
                        if (NewDataController.Instance.GetGameMode() == GameMode.Single && !component2.isReflected &&
                            component2.projectileSide == projectile.projectileSide)
                        {
                            break;
                        }

                        (component2 as ProjectileStone).DestroySprite();
                        break;
                    }
                    case "BirdBonus":
                    {
                        // The bird bonus is credited to the side of the exploding projectile.
                        collider2D.GetComponent<BirdBonusLogic>().KilledByPlayer(projectile.projectileSide, false);
                        break;
                    }
                    case "TowerPart":
                    {
                        float num2 = CalculateDamage(num);
                        HitTower(collider2D, num2);
                        break;
                    }
                    case "Upgrade_SpikeWall":
                    {
                        HitSpikeWall(collider2D);
                        break;
                    }
                    case "BossCannon":
                    case "Cannon":
                    {
                        float num3 = CalculateDamage(num);
                        projectile.OnCannonHit(collider2D, num3);
                        break;
                    }
                }
            }

            // Runs after the loop so that containTower reflects every tower part hit in this scan.
            DestroyTower(isKamikadze);
            StartCoroutine(EnableEffector());
        }
    }

    /// <summary>
    /// Only AI-side projectiles affect the spike wall. They remove a flat 10000 health whatever the
    /// distance, so falloff does not apply here.
    /// </summary>
    private void HitSpikeWall(Collider2D collider2d)
    {
        if (collider2d.gameObject.CompareTag("Upgrade_SpikeWall"))
        {
            if (projectile.projectileSide != Side.AI)
            {
                return;
            }

            UpgradeSpikeWall componentInParent = collider2d.gameObject.GetComponentInParent<UpgradeSpikeWall>();
            if ((bool)componentInParent)
            {
                componentInParent.ReduceHealth(10000f);
            }
        }
    }

    private void HitCharacter(Collider2D collider2d, float _distance)
    {
        CharacterPart component = collider2d.GetComponent<CharacterPart>();
        if ((bool)component)
        {
            float num = CalculateDamage(_distance);
            component.characterLogic.UnitHit(num);
        }
    }

    /// <summary>
    /// Only AI-side projectiles damage towers. Boss projectiles deal damage but skip
    /// HitByExplosion, and any hit that passes the checks marks containTower.
    /// </summary>
    private void HitTower(Collider2D collider2d, float _damage)
    {
        if (collider2d.gameObject.CompareTag("TowerPart"))
        {
            TowerComponent component = collider2d.gameObject.GetComponent<TowerComponent>();
            if ((bool)component && projectile.projectileSide == Side.AI)
            {
                DamageTower(component, _damage);
                if (projectile.projectileKind != ProjectileKind.BossProjectile)
                {
                    component.HitByExplosion();
                }

                containTower = true;
            }
        }
    }

    /// <summary>
    /// Scales tower damage by blast type. For example, with _dmg 70 an ordinary blast deals 10. A
    /// kamikadze blast deals the full 70 when kamikadzePower is at least the tower's
    /// kamikadzeForceHold, and 14 when it is below.
    /// </summary>
    private void DamageTower(TowerComponent tower, float _dmg)
    {
        if (!isKamikadze)
        {
            tower.DealDamage(_dmg / 7f, base.transform.position, false);
        }
        else if (kamikadzePower >= tower.towerLogic.kamikadzeForceHold)
        {
            tower.DealDamage(_dmg, base.transform.position, false);
        }
        else
        {
            tower.DealDamage(_dmg / 5f, base.transform.position, false);
        }
    }

    private void DestroyScrap(Collider2D collider2d, float _distance)
    {
        ShipScrap component = collider2d.gameObject.GetComponent<ShipScrap>();
        if ((bool)component)
        {
            // Forwards the falloff value computed by the caller, together with the projectile and
            // a fixed 10.
            component.module.PartsDestruction(component, _distance, projectile, 10f);
        }
    }

    /// <summary>
    /// Only kamikadze bombs sink the scrap ship; other kinds only break scrap parts through
    /// DestroyScrap.
    /// </summary>
    private void SinkScrapShip(Collider2D collider2d)
    {
        if (projectile.projectileKind != ProjectileKind.KamikadzeBomb)
        {
            return;
        }

        ShipScrap component = collider2d.gameObject.GetComponent<ShipScrap>();
        if ((bool)component)
        {
            component.shipMain.MakeShipOnScrap(0.1f);
        }
    }

    /// <summary>
    /// The tower destroyed is UpgradesControl's current tower, not the hit component's own tower.
    /// It only happens when a kamikadze blast hit at least one tower part.
    /// </summary>
    private void DestroyTower(bool _isKamikadze)
    {
        if (containTower && _isKamikadze)
        {
            TowerLogic towerLogic = UpgradesControl.Instance.currentTower;
            if ((bool)towerLogic)
            {
                towerLogic.DestroyTowerByExplosion(kamikadzePower);
            }
        }
    }

    /// <summary>
    /// Gives linear falloff from full damage at the centre to zero at the rim. For example, with
    /// radius 2 and damage 100, a distance of 0.5 gives 75 and a distance of 2 gives 0. Distances
    /// beyond the radius return 0 instead of a negative value.
    /// </summary>
    private float CalculateDamage(float _d)
    {
        float value = (1f - _d / explosionCollider.radius) * damage;
        if (_d > explosionCollider.radius)
        {
            return 0f;
        }

        return value;
    }

    private void SpawnSailDetectors(ProjectileKind bombType)
    {
        // The z coordinate is set to 0 so the detectors sit in the same depth plane whatever the
        // bomb's z is.
        Vector3 position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
        GameObject obj = Instantiate(sailDetectorsPrefab, position, Quaternion.identity);
        sailColliders.Clear();
        foreach (Transform item in obj.transform)
        {
            // Every child of the prefab must carry a SailDetector and a CapsuleCollider, or these
            // calls fail.
            item.GetComponent<SailDetector>().InitBombDetector(bombType);
            sailColliders.Add(item.GetComponent<CapsuleCollider>());
        }

        // The detector group is destroyed after half a second, so the sail detection window lasts
        // only that long.
        Destroy(obj, 0.5f);
    }
}
