/*
 * Represents one destructible piece of a boss cannon that can serve as its shooting part. Damage
 * lowers its health, and at zero it marks itself destroyed once, also destroys the parts listed in
 * unhitArr, has the base cannon choose a new shooter, then fades out and falls as a dynamic body.
 */
using UnityEngine;
using Logic;
using UnityEngine.Events;

public class BossCannonComponent : CannonMain
{
    public BossCannon baseCannon;
    public Rigidbody2D rb2d;
    public SpriteRenderer[] sprites;
    public BossCannonComponent[] unhitArr;

    public Transform muzzleTransform;
    public Transform outerTransform;
    public bool activeComponent;
    [HideInInspector]
    public Vector3 pos_1;

    void Start()
    {
        // Captured before any recoil moves the part, so RecoilIn has a rest position to return to.
        pos_1 = transform.localPosition;
        SetNormalSettings();
        Init(false);
    }

    void CheckIfShouldDestroyUnhitInnerPart()
    {
        if (unhitArr.Length == 0)
        {
            return;
        }

        foreach (BossCannonComponent cannonPart in unhitArr)
        {
            if (cannonPart != null)
            {
                cannonPart.CannonDestroyed();
            }
        }
    }
    public override void DealDamageOnCannonPart(float damage)
    {

        cannonHealth -= damage;
        // Health stays between 0 and cannonHealthRemain.
        cannonHealth = Mathf.Clamp(cannonHealth, 0, cannonHealthRemain);



        SoundMgr.Instance.CannonMetalHit();
        if (IsCannonDestroyed())
        {
            CannonDestroyed();
        }
    }

    public void DestroyPart()
    {
        Destroy(gameObject);
    }

    public override void CannonDestroyed()
    {
        // The flag makes destruction run only once, which also stops the chained calls through
        // unhitArr from repeating.
        if (!cannonPartsConstructive)
        {
            cannonPartsConstructive = true;
            if (baseCannon != null)
            {
                baseCannon.SetBaseCannonDead();
            }
            cannonHealth = 0;

            CheckIfShouldDestroyUnhitInnerPart();
            shipMain.DestroyShipIfSpecialWeaponsDead();

            int layerNumber = 16;    //16 (boss layer)     29 (vanilla layer)

            if (baseCannon.shipMain.IsWaterSorterShip)
            {
                layerNumber = 29;
            }
            baseCannon.currentCannon = null;
            // Clearing currentCannon first lets the base cannon search compArr again and skip this
            // now-destroyed part.
            baseCannon.GetCurrentShootingPart();

            baseCannon.FadeSprites(sprites, DestroyPart);
            rb2d.bodyType = RigidbodyType2D.Dynamic;
            rb2d.gravityScale = 3f;
            rb2d.gameObject.layer = layerNumber;

            // Gives the falling piece a random push: 0 to 10 horizontally and -10 to 10
            // vertically.
            rb2d.velocity = new Vector2(UnityEngine.Random.Range(0f, 10f), UnityEngine.Random.Range(-10f, 10f));
            
          
        }
    }

    private void SetNormalSettings()
    {
        float randomNumber = Random.Range(18f, 20f);
        rb2d.gravityScale = 3f;
        rb2d.mass = randomNumber;
    }

    public override void OnWaterHit()
    {
        if (hadHitOnWater)
        {
            return;
        }
        // Also stops the base cannon's tweens once this part lands in water.
        OnWaterHit(rb2d, GetComponent<Collider2D>());
        baseCannon.StopShooting();
    }
}
