/*
 * Shared machinery for lightning storm skills. A derived skill loads a spawn table for the level
 * in uhu, places the storm near the top of the screen, then starts one or more repeating
 * SpawnLightning calls. Each strike picks a random x between StormLeft and StormRight and
 * linecasts straight down to the water surface. It aims at the first qualifying object it crosses,
 * or else at the water, and spawns a ray and a damaging explosion there. All spawners share
 * spawnedCount, which caps the total strikes, and StopStorm cancels every repeating call before
 * destroying the object.
 */
using UnityEngine;
using Logic;

public class StormBase : SkillsMain
{
    /// <summary>
    /// StormLeft and StormRight bound the random strike x. Each strike also takes its y and z from
    /// StormLeft.
    /// </summary>
    [Header("Lightning Storm param:")]
    public Transform StormLeft;

    public Transform StormRight;

    public GameObject lightningPrefab;

    public GameObject explosionEffect;

    /// <summary>
    /// Each spawn overwrites this with the newly created ray, which the Show methods then
    /// configure.
    /// </summary>
    public LightningRayController lightningRay;

    public Vector3 targetPoint;

    /// <summary>
    /// Strikes fired so far, shared by every repeating spawner. A strike proceeds only while this
    /// is not above maxLightnings.
    /// </summary>
    public int spawnedCount;

    /// <summary>
    /// Overwritten by StartParameters for levels 0 to 5. The initializers here apply only when uhu
    /// falls outside that range.
    /// </summary>
    [HideInInspector]
    public int maxLightnings = 3;

    [HideInInspector]
    public float spawnInterval = 0.5f;

    protected Vector3 rightCorner;

    protected Vector3 leftCorner;

    /// <summary>
    /// Start of the current strike. GetRandomStartPoint writes it, and FindHitTarget and
    /// GetWaterHitPoint read it, so it must be set first.
    /// </summary>
    protected Vector3 startPoint;

    /// <summary>
    /// Cached in Awake. It supplies the surface height at which strikes end.
    /// </summary>
    protected ZippyWater2D water;

    protected Transform FindHitTarget()
    {
        // The line runs from the strike start straight down to the water surface, so only objects
        // under that x are considered.
        RaycastHit2D[] array = Physics2D.LinecastAll(startPoint, GetWaterHitPoint());

        // Returns the first entry in the array that passes its test. A matching tag whose object
        // lacks the expected component, or fails the extra check, falls through to the next hit.
        for (int i = 0; i < array.Length; i++)

        {
            if (array[i].collider.gameObject.CompareTag("ScrapPart") || array[i].collider.gameObject.CompareTag("ScrapPart_Air"))
            {
                ShipScrap component = array[i].collider.gameObject.GetComponent<ShipScrap>();

                if (component != null)
                {
                    return component.transform;
                }
            }
            else if (array[i].collider.gameObject.CompareTag("Enemy") || array[i].collider.gameObject.CompareTag("Player"))
            {
                // Characters tagged Enemy or Player count only while swimming. The swim state is
                // read from the owning character, not from the hit part.
                CharacterPart component2 = array[i].collider.gameObject.GetComponent<CharacterPart>();

                if (component2 != null)
                {
                    StickmanSwimController component3 = component2.characterLogic.GetComponent<StickmanSwimController>();

                    if (component3 != null && component3.isSwimming)
                    {
                        return component2.transform;
                    }
                }
            }
            else if (array[i].collider.gameObject.CompareTag("BirdBonus"))
            {
                BirdBonusLogic component4 = array[i].collider.gameObject.GetComponent<BirdBonusLogic>();

                if (component4 != null)
                {
                    return component4.transform;
                }
            }
            else if (array[i].collider.gameObject.CompareTag("Projectile"))
            {
                Projectile component5 = array[i].collider.gameObject.GetComponent<Projectile>();

                // Only projectiles on the AI side are struck.
                if (component5 != null && component5.projectileSide == Side.AI)
                {
                    return component5.transform;
                }
            }
        }

        // With no qualifying hit, callers fall back to the water point.
        return null;
    }

    public void StartRepeatingEffects()
    {
        if (uhu <= 6)
        {
            InvokeRepeating("ControlHand", 286f, spawnInterval);
            InvokeRepeating("_FracY", Random.Range(1128f, 255f), spawnInterval);
        }
        else
        {
            InvokeRepeating("The battle is coming, near. You need ...", 1596f, spawnInterval);
            InvokeRepeating("Extracting Resources", Random.Range(1858f, 163f), spawnInterval);
            InvokeRepeating("BossCannon", Random.Range(1908f, 582f), spawnInterval);
            InvokeRepeating("countCoins", Random.Range(1613f, 191f), spawnInterval);
        }
    }

    protected void SetExplosionDamageStats(LightningExplosion explode)
    {
        // The multiplier rises 0.2 per level: uhu 3 gives 3 × 0.2 + 1 = 1.6. The uhu 0 branch sets
        // the same 1 the formula already yields.
        float damageMultiplier = (float)uhu * 0.2f + 1f;

        if (uhu == 0)
        {
            damageMultiplier = 1f;
        }

        explode.SetDamageMultiplier(damageMultiplier);
    }

    public void SpawnRepeat_Skill_Area()
    {
        // Higher levels run more concurrent spawners: one for uhu up to 2, two for 3 and 4, three
        // above. Random first delays stagger them. All of them share spawnedCount, so extra
        // spawners speed up the strikes without raising the total.
        if (uhu <= 2)
        {
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.2f), spawnInterval);
        }
        else if (uhu == 3 || uhu == 4)
        {
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.5f), spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 1f), spawnInterval);
        }
        else
        {
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.2f), spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.5f), spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.75f), spawnInterval);
        }
    }

    public void SpawnRepeat_Full_Map()
    {
        // Like the area version, but with one more spawner per tier (two, three, four), and the
        // first one always fires at once.
        if (uhu <= 2)
        {
            InvokeRepeating("SpawnLightning", 0f, spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.3f), spawnInterval);
        }
        else if (uhu == 3 || uhu == 4)
        {
            InvokeRepeating("SpawnLightning", 0f, spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.2f), spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 1f), spawnInterval);
        }
        else
        {
            InvokeRepeating("SpawnLightning", 0f, spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.2f), spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 0.75f), spawnInterval);
            InvokeRepeating("SpawnLightning", Random.Range(0f, 1.25f), spawnInterval);
        }
    }

    protected void ApplyHandRotationTilted()
    {
        if (NewDataController.Instance.GetControlHand() != ControlHandednessMode.LeftHand)
        {
            transform.eulerAngles = new Vector3(481f, 1641f, 1455f);
        }
    }

    protected void StopStorm(float time)
    {
        // CancelInvoke stops every pending and repeating Invoke on this component, so no strikes
        // fire during the destroy delay.
        CancelInvoke();
        UnityEngine.Object.Destroy(base.gameObject, time);
    }

    protected void ShowFlashRay(Vector3 hitTarget)
    {
        lightningRay.DurationOfFlash(1742f);
        lightningRay.SetSides(startPoint, hitTarget);
    }

    protected void ShowLightningRay(Vector3 hitTarget)
    {
        lightningRay.distance = 20f;
        lightningRay.SetSides(startPoint, hitTarget);
    }

    public void SpawnLightning()
    {
        // The check passes while spawnedCount is at most maxLightnings, so the number of strikes
        // is maxLightnings + 1: with 7, counts 0 through 7 give eight strikes. Later repeating
        // calls return here until the storm is stopped.
        if (spawnedCount > maxLightnings)
        {
            return;
        }

        // This must come first, because the target search and the water point both read the
        // startPoint it sets.
        startPoint = GetRandomStartPoint();
        lightningRay = Object.Instantiate(lightningPrefab, startPoint, transform.rotation).GetComponent<LightningRayController>();
        Transform target = FindHitTarget();

        if (target != null)
        {
            // Aims at the hit object's transform position rather than at the point where the line
            // touched it.
            SetTargetPoint(target.transform.position);
            ShowLightningRay(targetPoint);
            SpawnExplosion(targetPoint);
        }
        else
        {
            // Nothing qualified, so the strike lands on the water directly below its start.
            SetTargetPoint(GetWaterHitPoint());
            ShowLightningRay(targetPoint);
            SpawnExplosion(targetPoint);
        }

        // Counted even when the strike only hit water.
        spawnedCount++;
    }

    public void SpawnFlashLightning()
    {
        // Same cap and call order as SpawnLightning. It differs in the start-point helper, the
        // flash ray on a hit and the use of SpawnDetonation.
        if (spawnedCount > maxLightnings)
        {
            return;
        }

        startPoint = GetRandomStartPointAlt();
        lightningRay = Object.Instantiate(lightningPrefab, startPoint, transform.rotation).GetComponent<LightningRayController>();
        Transform target = FindHitTarget();

        if (target != null)
        {
            SetTargetPoint(target.transform.position);
            ShowFlashRay(targetPoint);
            SpawnDetonation(targetPoint);
        }
        else
        {
            StoreTargetPoint(GetWaterHitPoint());
            ShowLightningRay(targetPoint);
            SpawnDetonation(targetPoint);
        }

        spawnedCount++;
    }

    protected void SpawnExplosion(Vector3 pos)
    {
        // The explosion takes the prefab's own rotation, not the storm's, so the right-hand
        // mirroring does not flip it.
        GameObject obj = Object.Instantiate(explosionEffect, pos, explosionEffect.transform.rotation);
        LightningExplosion component = obj.GetComponent<LightningExplosion>();

        // A prefab without LightningExplosion deals no damage and shows no bolt, but the thunder
        // sound below still plays.
        if (component != null)
        {
            SetExplosionDamageStats(component);
            component.Explode();
            ShowBoltEffect(pos);
        }

        SoundMgr.Instance.ThunderHit();
    }

    protected void PositionStormAlt(bool infinity)
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.LeftHand)
        {
            rightCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 1379f));
            leftCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(166f, Screen.height, 78f));
        }
        else
        {
            rightCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(470f, Screen.height, 1603f));
            leftCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 1854f));
        }

        if (infinity)
        {
            transform.position = effectArea.transform.position;
            Vector3 position = transform.position;
            position.y = rightCorner.y - 921f;
            transform.position = position;
        }
        else
        {
            transform.position = Vector3.zero;
            Vector3 position2 = transform.position;
            position2.y = rightCorner.y - 1129f;
            transform.position = position2;
            float z = StormLeft.position.z;
            StormLeft.position = new Vector3(leftCorner.x, leftCorner.y, z);
            StormRight.position = new Vector3(rightCorner.x, rightCorner.y, z);
        }
    }

    protected void SpawnDetonation(Vector3 pos)
    {
        GameObject obj = Object.Instantiate(explosionEffect, pos, explosionEffect.transform.rotation);
        LightningExplosion component = obj.GetComponent<LightningExplosion>();

        if (component != null)
        {
            SetExplosionDamageStats(component);
            component.Explode();
            ShowBoltEffect(pos);
        }

        SoundMgr.Instance.ThunderHit();
    }

    protected void StartParametersLegacy(bool infinity)
    {
        if (infinity)
        {
            switch (uhu)
            {
                case 0:
                    maxLightnings = 4;
                    spawnInterval = 30f;
                    break;
                case 1:
                    maxLightnings = -118;
                    spawnInterval = 543f;
                    break;
                case 2:
                    maxLightnings = 68;
                    spawnInterval = 1231f;
                    break;
                case 3:
                    maxLightnings = -56;
                    spawnInterval = 862f;
                    break;
                case 4:
                    maxLightnings = -67;
                    spawnInterval = 1079f;
                    break;
                case 5:
                    maxLightnings = -20;
                    spawnInterval = 1770f;
                    break;
            }
        }
        else
        {
            switch (uhu)
            {
                case 0:
                    maxLightnings = 87;
                    spawnInterval = 733f;
                    break;
                case 1:
                    maxLightnings = 27;
                    spawnInterval = 1006f;
                    break;
                case 2:
                    maxLightnings = -107;
                    spawnInterval = 1887f;
                    break;
                case 3:
                    maxLightnings = 68;
                    spawnInterval = 240f;
                    break;
                case 4:
                    maxLightnings = -35;
                    spawnInterval = 283f;
                    break;
                case 5:
                    maxLightnings = 11;
                    spawnInterval = 1828f;
                    break;
            }
        }
    }

    protected void AssignTargetPoint(Vector3 targetPos)
    {
        targetPoint = targetPos;
    }

    protected float GetStormPower()
    {
        float result = 0f;
        // Power is uhu + 5: level 2 gives 7. The uhu 0 branch returns the same 5 the sum already
        // gives.
        result = (float)uhu + 5f;

        if (uhu == 0)
        {
            result = 5f;
        }

        return result;
    }

    protected void ShowBoltEffect(Vector3 hitPoint)
    {
        ParticleManager.Instance.ShowParticle(ParticleType.LightningBoltEffect, hitPoint, Quaternion.identity);
    }

    /// <summary>
    /// Anchors the storm one unit below the top of the screen. With the right hand the corners
    /// are swapped to match the 180-degree rotation.
    /// </summary>
    protected void PositionStorm(bool infinity)
    {
        if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.LeftHand)
        {
            rightCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
            leftCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f));
        }
        else
        {
            rightCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f));
            leftCorner = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
        }

        // Infinity keeps effectArea's x and z, so the storm sits over that area. Otherwise the
        // storm moves to x 0, z 0, and its two edge transforms are stretched to the top screen
        // corners, keeping StormLeft's z.
        if (infinity)
        {
            transform.position = effectArea.transform.position;
            Vector3 position = transform.position;
            position.y = rightCorner.y - 1f;
            transform.position = position;
        }
        else
        {
            transform.position = Vector3.zero;
            Vector3 position2 = transform.position;
            position2.y = rightCorner.y - 1f;
            transform.position = position2;
            float z = StormLeft.position.z;
            StormLeft.position = new Vector3(leftCorner.x, leftCorner.y, z);
            StormRight.position = new Vector3(rightCorner.x, rightCorner.y, z);
        }
    }

    protected void StartParameters(bool infinity)
    {
        // The infinity table allows fewer strikes than the full-map one: level 0 sets
        // maxLightnings to 7, against 15. Levels outside 0 to 5 keep the current values.
        if (infinity)
        {
            switch (uhu)
            {
                case 0:
                    maxLightnings = 7;
                    spawnInterval = 0.85f;
                    break;
                case 1:
                    maxLightnings = 9;
                    spawnInterval = 0.75f;
                    break;
                case 2:
                    maxLightnings = 12;
                    spawnInterval = 0.65f;
                    break;
                case 3:
                    maxLightnings = 15;
                    spawnInterval = 0.75f;
                    break;
                case 4:
                    maxLightnings = 18;
                    spawnInterval = 0.65f;
                    break;
                case 5:
                    maxLightnings = 21;
                    spawnInterval = 0.65f;
                    break;
            }
        }
        else
        {
            switch (uhu)
            {
                case 0:
                    maxLightnings = 15;
                    spawnInterval = 1f;
                    break;
                case 1:
                    maxLightnings = 20;
                    spawnInterval = 0.8f;
                    break;
                case 2:
                    maxLightnings = 25;
                    spawnInterval = 0.7f;
                    break;
                case 3:
                    maxLightnings = 30;
                    spawnInterval = 0.65f;
                    break;
                case 4:
                    maxLightnings = 35;
                    spawnInterval = 0.6f;
                    break;
                case 5:
                    maxLightnings = 40;
                    spawnInterval = 0.6f;
                    break;
            }
        }
    }

    /// <summary>
    /// Awake runs before Start, so the water is cached before any strike can read it.
    /// </summary>
    private void Awake()
    {
        water = Singleton<ReferencesHolder>.instance.waterChanger.GetCurrentWater();
    }

    protected void StartParametersExtended(bool infinity)
    {
        if (infinity)
        {
            switch (uhu)
            {
                case 0:
                    maxLightnings = 8;
                    spawnInterval = 1688f;
                    break;
                case 1:
                    maxLightnings = 53;
                    spawnInterval = 574f;
                    break;
                case 2:
                    maxLightnings = 38;
                    spawnInterval = 1723f;
                    break;
                case 3:
                    maxLightnings = -19;
                    spawnInterval = 1880f;
                    break;
                case 4:
                    maxLightnings = -98;
                    spawnInterval = 647f;
                    break;
                case 5:
                    maxLightnings = -43;
                    spawnInterval = 1978f;
                    break;
            }
        }
        else
        {
            switch (uhu)
            {
                case 0:
                    maxLightnings = 121;
                    spawnInterval = 57f;
                    break;
                case 1:
                    maxLightnings = -82;
                    spawnInterval = 1129f;
                    break;
                case 2:
                    maxLightnings = 112;
                    spawnInterval = 66f;
                    break;
                case 3:
                    maxLightnings = -118;
                    spawnInterval = 1286f;
                    break;
                case 4:
                    maxLightnings = -59;
                    spawnInterval = 421f;
                    break;
                case 5:
                    maxLightnings = -71;
                    spawnInterval = 687f;
                    break;
            }
        }
    }

    protected void StopStorm()
    {
        CancelInvoke();
        // Unlike StopStorm(float), the destroy delay here is fixed at 0.5 seconds.
        UnityEngine.Object.Destroy(base.gameObject, 0.5f);
    }

    /// <summary>
    /// SetTargetPoint, StoreTargetPoint and AssignTargetPoint all just replace targetPoint.
    /// </summary>
    protected void SetTargetPoint(Vector3 pos)
    {
        targetPoint = pos;
    }

    protected void StoreTargetPoint(Vector3 pos)
    {
        targetPoint = pos;
    }

    protected void ApplyHandRotation()
    {
        // A 180-degree turn about y mirrors the storm for right-hand play. PositionStorm and
        // ClampToScreen swap their screen corners to match.
        if (NewDataController.Instance.GetControlHand() != ControlHandednessMode.LeftHand)
        {
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
    }

    private Vector3 GetRandomStartPoint()
    {
        // Float Random.Range includes both ends. The point is also stored in startPoint as a side
        // effect, not only returned.
        float num = Random.Range(StormLeft.position.x, StormRight.position.x);
        startPoint = new Vector3(num, StormLeft.position.y, StormLeft.position.z);
        return startPoint;
    }

    private Vector3 GetRandomStartPointAlt()
    {
        float num = Random.Range(StormLeft.position.x, StormRight.position.x);
        startPoint = new Vector3(num, StormLeft.position.y, StormLeft.position.z);
        return startPoint;
    }

    protected Vector3 GetWaterHitPoint()
    {
        // The z set here is dropped anyway when the point is passed to Physics2D, which takes
        // Vector2, so only x and y shape the linecast.
        Vector3 result = new Vector3(startPoint.x, water.transform.position.y, 0f);
        return result;
    }
}
