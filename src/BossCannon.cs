/*
 * Drives a multi-part boss cannon that swings its rotation parent toward the enemy target and
 * fires a ballistic projectile from the currently selected component at the end of each swing.
 * StartShooting gates the first swing, and each rotation tween's completion calls RotateCannon
 * again, so firing continues as a self-renewing tween chain until StopShooting kills it.
 * Components report their destruction back here, and a new shooting part is then chosen from
 * compArr. Recoil tweens move the active component out and back after every shot.
 */
using UnityEngine;
using Logic;
using DG.Tweening;

public class BossCannon : CannonMain
{
    public float minRange = 800f;
    public float maxRange = 900f;
    public float arcAngle = 45f;
    /// <summary>
    /// Candidate shooting parts; a part qualifies when it is active and not yet flagged destroyed.
    /// </summary>
    public BossCannonComponent[] compArr;
    public BossCannonComponent currentCannon;
    public Transform rotationParent;
    public float rotationDuration = 1f;
    public float shootAngleMin =-35f;
    public float shootAngleMax= -60f;
    public GameObject projectilePrefab;
    public SpriteRenderer mainSprite;
    public float RecoilDuration = 0.15f;
    public float RecoilReturnDuration = 0.25f;

    private SpriteRenderer[] sprites;
    private Rigidbody2D rb2d;
    private Ease rotationEase = Ease.OutSine;
    private Tweener rotationTween;
    private Tweener recoilTween;

    private void OnDisable()
    {

        // Unsubscribing mirrors OnEnable so a disabled cannon receives no events and re-enabling
        // does not register duplicate handlers.
        Logic.GlobalLogic.Instance.m_playerRessurected -= AfterCheckpointLoad;
        EventManager.CatapultDied -= StopCannonBehaviour;
        EventManager.TowerDestroyed -= StopCannonBehaviour;
    }

    public void SetCurrentCannonToDie()
    {
        if (!cannonPartsConstructive)
        {
            StopShooting();
            cannonPartsConstructive = false;
        }
    }

    public void SetBaseCannonDead()
    {
        if (!cannonPartsConstructive)
        {
            StopShooting();
            cannonPartsConstructive = true;
        }
    }

    /// <summary>
    /// Returns the elevation in degrees of the vector from target to cannon; e.g. cannon at (0,0)
    /// and target at (-10,-10) give offset (10,10), normalized to (0.707,0.707), and an asin of 45.
    /// With no target the zero offset stays zero after Normalize, so the angle is 0.
    /// </summary>
    float GetAngle()
    {
        float x1 = 0;
        float y1 = 0;
        float x2 = 0;
        float y2 = 0;

        if (enemyTarget)
        {
            x1 = enemyTarget.position.x;
            y1 = enemyTarget.position.y;
            x2 = transform.position.x;
            y2 = transform.position.y;
        }
        Vector2 offset = new Vector2(x2 - x1, y2 - y1);

        offset.Normalize();

        float angle = Mathf.Asin(offset.y) * Mathf.Rad2Deg;

        return angle;
    }

    private void OnEnable()
    {

        Logic.GlobalLogic.Instance.m_playerRessurected += AfterCheckpointLoad;
        EventManager.CatapultDied += StopCannonBehaviour;
        EventManager.TowerDestroyed += StopCannonBehaviour;
    }

    public override void StopShooting()
    {
        if (recoilTween != null)
        {
            recoilTween.Kill();
        }
        if (rotationTween != null)
        {
            rotationTween.Kill();
        }
    }

    void SetStrongCannonsToHappen()
    {
        minRange = 200f;
        maxRange = 1200f;
    }

    void SetNormalCannonsToHappen()
    {
        minRange = 218f;
        maxRange = 35f;
    }

    private void AfterCheckpointLoad()
    {
        // WaitForShip is handed over as the callback for resuming after resurrection.
        Logic.GlobalLogic.Instance.AwakeEnemiesAfterRessurection(WaitForShip);
    }

    /// <summary>
    /// The loop does not break, so when several parts qualify the last one in compArr is selected.
    /// </summary>
    public void GetCurrentShootingPart()
    {
        if (currentCannon == null)
        {
            for (int i =0; i < compArr.Length; i ++)
            {
                BossCannonComponent compo = compArr[i];
                if (compo != null)
                {
                    if (!compo.cannonPartsConstructive && compo.activeComponent)
                    {
                        currentCannon = compo;
                        SetStrongCannonsToHappen();
                    }
                }
            }
        }
    }

    private float GetRandomShootAngle()
    {
       
        float randomAngle = Random.Range(shootAngleMin, shootAngleMax);
        return randomAngle;
    }

    public void ResetCannon()
    {
        if (currentCannon == null)
        {
            // Starts at index 1, so the first entry is never chosen here.
            for (int i = 1; i < compArr.Length; i++)
            {
                BossCannonComponent compo = compArr[i];
                if (compo != null)
                {
                    if (!compo.cannonPartsConstructive && compo.activeComponent)
                    {
                        currentCannon = compo;
                        SetNormalCannonsToHappen();
                    }
                }
            }
        }
    }

    private void Start()
    {
        Init(true);
    }

    void WaitForShip()
    {
        // RotateCannon returns while isWaitingForAwake is set, so this StartShooting call only
        // begins rotating if the flag was already cleared.
        ResetEnemyTargets();
        StartShooting();
        isWaitingForAwake = false;
    }

    public void StartShooting()
    {
        if (enemyTarget == null)
        {
            return;
        }

        if (cannonPartsConstructive)
        {
            return;
        }

        if (!mainSprite.isVisible)
        {
            return;
        }
        if (HadHitWater())
        {
            return;
        }
       
        RotateCannon();
    }

    /// <summary>
    /// Only the first shot is timed here: firstShootDelay counts down while the game runs unpaused
    /// and the sprite is visible, then the tween chain takes over.
    /// </summary>
    private void Update()
    {
        if (!Logic.GlobalLogic.Instance.IsGameRunning)
        {
            return;
        }
        if (Logic.GlobalLogic.Instance.isGamePaused)
        {
            return;
        }
        if (isWaitingForAwake && mainSprite.isVisible)
        {
            firstShootDelay -= Time.deltaTime;
            if (firstShootDelay <= 0f)
            {
                isWaitingForAwake = false;
                StartShooting();
            }
        }
    }

    public void RotateCannon()
    {
        if (enemyTarget == null)
        {
            return;
        }

        if (cannonPartsConstructive)
        {
            return;
        }


        if (!mainSprite.isVisible)
        {
            return;
        }

       
        if (isWaitingForAwake)
        {

            return;
        }

        // The swing target is the target elevation plus a random offset between shootAngleMin and
        // shootAngleMax; this value is also kept for the shot's launch angle.
        arcAngle = GetAngle() + GetRandomShootAngle();

        Quaternion toRotationValue = Quaternion.Euler(0, 0, arcAngle);

        // OnStepComplete fires the shot when the swing ends, and OnComplete starts the next swing.
        // The start delay is drawn from the current part's shoot delay range.
        this.rotationTween = this.rotationParent.DORotateQuaternion(toRotationValue, this.rotationDuration).SetEase(this.rotationEase).OnStepComplete(ShootFromCurrentCannon).SetDelay(GetRandomRecoilOutDuration()).OnComplete(RotateCannon);
    }

    /// <summary>
    /// Keeps the horizontal distance, rebuilds y as distance times the tangent of the angle, and
    /// corrects the distance for the height difference. E.g. direction (10,0) at 45 degrees: height
    /// 0, direction becomes (10,10), and speed is sqrt(10·g/sin 90) = sqrt(10g) along 45 degrees.
    /// </summary>
    protected Vector3 CalculateBallisticVelocity(Vector3 direction, float angle)
    {
        float height = direction.y;
        direction.y = 0f;
        float distance = direction.magnitude;
        float radians = angle * Mathf.Deg2Rad;
        direction.y = distance * Mathf.Tan(radians);
        distance += height / Mathf.Tan(radians);
        float velocity = Mathf.Sqrt(distance * Physics2D.gravity.magnitude / Mathf.Sin(2f * radians));
        return velocity * direction.normalized;
    }

    private GameObject CreateProjectile()
    {
        GameObject projectile = Instantiate(projectilePrefab, currentCannon.muzzleTransform.position, transform.rotation);
        if (shipMain.ShipKind == ShipMain.ShipKindOf.Ship_4B_Water_Boss2)
        {
            projectile.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        projectile.transform.parent = null;
        projectile.GetComponent<Projectile>().InitEnemyProjectile(true, 5);
        return projectile;
    }

    private void Shoot()
    {
        if (currentCannon == null)
        {
            return;
        }
        Vector2 direction = enemyTarget.position - rotationParent.position;
        GameObject projectile = CreateProjectile();
        Rigidbody2D projectileBody = projectile.GetComponent<Rigidbody2D>();
        // The absolute value turns the signed swing angle into a positive launch elevation.
        float angle = Mathf.Abs(arcAngle);
        Vector3 velocity = CalculateBallisticVelocity(direction, angle);
        float force = GetRandomShootForce();
        // The ballistic velocity is scaled by a random factor between minRange and maxRange and
        // applied as a continuous force, not an impulse.
        projectileBody.AddForce(velocity * force, ForceMode2D.Force);
        SoundMgr.Instance.CannonShoot();
        GameExtensions.ShakeTransform(rotationParent, currentCannon.muzzleTransform);
    }

    void ShootFromCurrentCannon()
    {
        GetCurrentShootingPart();
        Shoot();
        Recoil();
    }

    public void Recoil()
    {
        if (currentCannon == null)
        {
            return;
        }
        if (currentCannon.cannonPartsConstructive)
        {
            return;
        }
        // Both recoil phases share recoilTween, so StopShooting can kill whichever phase is
        // running.
        this.recoilTween = currentCannon.transform.DOMove(currentCannon.outerTransform.position, RecoilDuration, false).SetEase(Ease.OutCirc).OnComplete(RecoilIn);
    }

    private float GetRandomShootForce()
    {
        float randomForce = Random.Range(minRange, maxRange);
        return randomForce;
    }

    void RecoilIn()
    {
        if (currentCannon == null)
        {
            return;
        }
        if (currentCannon.cannonPartsConstructive)
        {
            return;
        }
        // Returns to the local rest position the component recorded in its Start.
        this.recoilTween = currentCannon.transform.DOLocalMove(currentCannon.pos_1, RecoilReturnDuration, false).SetEase(Ease.InSine);
    }

    private float GetRandomRecoilOutDuration()
    {
        float randomDuration = Random.Range(currentCannon.minShootDelay, currentCannon.maxShootDelay);
        return randomDuration;
    }

    public override void CannonDestroyed()
    {
        // Destruction is delegated to the last component in compArr.
        compArr[compArr.Length - 1].CannonDestroyed();
    }
}
