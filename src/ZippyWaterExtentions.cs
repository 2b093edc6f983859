/*
 * Passes whatever enters, stays in or leaves a 2D water trigger to that object's own water
 * reaction, chosen by the collider's tag, and keeps a list of active ships whose child objects can
 * be shown or hidden together. It works beside a ZippyWater2D on the same GameObject, fetched in
 * Start, which it uses for splashes and whose colliders it makes physics ignore for some ships. On
 * entry a fixed chain of handlers runs, each acting only on its own tags, so one collider can get
 * several reactions; on stay and exit only the scrap and fire handlers run. Outside callers fill
 * and empty the ship list.
 */
using System;
using System.Collections.Generic;
using Logic;
using View;
using UnityEngine;
using Random = UnityEngine.Random;

public class ZippyWaterExtentions : MonoBehaviour
{
    /// <summary>
    /// Holds each ship at most once, since AddShipInWater skips duplicates. The toggle methods walk
    /// it in order, and index 0 is the ship ToggleEnemiesFromSecond leaves out.
    /// </summary>
    public List<ShipMain> ActiveShips = new List<ShipMain>();
    private ZippyWater2D _water;

    /// <summary>
    /// Assigns _water the same way Start does.
    /// </summary>
    private void InitWater()
    {
        _water = GetComponent<ZippyWater2D>();
    }

    /// <summary>
    /// Removes the ship if it is listed; an unlisted ship is ignored.
    /// </summary>
    public void RemoveShipFromWater(ShipMain ship)
    {
        if (ActiveShips.Count > 0 && ActiveShips.Contains(ship))
        {
            ActiveShips.Remove(ship);
        }
    }

    /// <summary>
    /// Only scrap tagged ScrapPart is affected: its water flag is set to isWater, and on entry it
    /// also gets OnWaterHit. Exit passes false, so the flag clears when the scrap leaves.
    /// </summary>
    private void ToggleWaterCollider(Collider2D col, bool isWater)
    {
        //Scrap
        if (col.gameObject.CompareTag("ScrapPart"))
        {
            var scrap = col.gameObject.GetComponent<ShipScrap>();
            if (scrap != null)
            {
                scrap.ToggleWaterHit(isWater);
                if (isWater)
                {
                    scrap.OnWaterHit();
                }
            }
        }
    }

    /// <summary>
    /// Unlike entry there is no enabled check here, and Unity sends trigger messages to disabled
    /// behaviours, so scrap is still cleared and its fire put out while this component is off.
    /// </summary>
    private void OnTriggerExit2D(Collider2D col)
    {
        ToggleWaterCollider(col, false);
        OnWaterDisableFire(col);
    }

    /// <summary>
    /// Enemies are hit only when they are swordsmen or chieftains, while anything tagged Player is
    /// always hit. GetComponentInParent checks the collider's own object first and then its
    /// ancestors, so hits on child colliders reach the character.
    /// </summary>
    private void WaterDamage(Collider2D col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                //only kill swordsman
                if (character.characterData.IsSwordsman || character.IsChieftain)
                {
                    character.OnWaterHit();
                }
            }
        }
        else if (col.gameObject.CompareTag("Player"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                character.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Leaves the list unchanged when it holds one ship or none, so the last ship is never removed
    /// this way.
    /// </summary>
    public void RemoveShipInWater(ShipMain ship)
    {
        if (ActiveShips.Count > 1 && ActiveShips.Contains(ship))
        {
            ActiveShips.Remove(ship);
        }
    }

    /// <summary>
    /// Ships flagged DestroyForEditor are never listed, and a ship already present is not added
    /// twice.
    /// </summary>
    public void AddShipInWater(ShipMain ship)
    {
        if (ship.DestroyForEditor)
        {
            return;
        }
        if (!ActiveShips.Contains(ship))
        {
            ActiveShips.Add(ship);
        }
    }

    /// <summary>
    /// A CannonMain on the collider's own object wins; otherwise the nearest one up the hierarchy
    /// is used. The other cannon handlers choose the same way.
    /// </summary>
    private void WaterHitCannon(Collider2D col)
    {

        if (col.gameObject.CompareTag("pack_100k") || col.gameObject.CompareTag("CatapultParticle"))
        {
            var bullet = col.gameObject.GetComponent<CannonMain>();
            var bullet2 = col.gameObject.GetComponentInParent<CannonMain>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
            else if (bullet2 != null)
            {
                bullet2.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Sets the second child of each ship's first child active or inactive. Every listed ship must
    /// have that hierarchy, since Transform.GetChild throws on a missing index and stops the loop
    /// partway.
    /// </summary>
    public void ToggleHPCanvas(bool val)
    {
        for (var index = 0; index < ActiveShips.Count; index++)
        {
            ShipMain ship = ActiveShips[index];
            var t = ship.transform.GetChild(0);
            var canvas = t.GetChild(1).gameObject;
            canvas.SetActive(val);
        }
    }

    /// <summary>
    /// Same walk, toggling the second child of each ship's second child.
    /// </summary>
    public void ToggleEnemies(bool res)
    {
        for (int i = 0; i < ActiveShips.Count; i++)
        {
            var ship = ActiveShips[i];
            var enemies = ship.transform.GetChild(1);
            var enemyHolder = enemies.GetChild(1).gameObject;
            enemyHolder.SetActive(res);
        }
    }

    /// <summary>
    /// Tower parts without a TowerComponent are skipped.
    /// </summary>
    private void OnWaterHitPart(Collider2D col)
    {
        if (col.gameObject.CompareTag("TowerPart"))
        {
            var part = col.gameObject.GetComponent<TowerComponent>();
            if (part != null)
            {
                part.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Returns a ship only for colliders tagged TowerPart, and null for any other tag or when no
    /// ShipMain is present.
    /// </summary>
    private ShipMain IsWaterShip(Collider2D col)
    {
        if (col.gameObject.CompareTag("TowerPart"))
        {
            var ship = col.gameObject.GetComponent<ShipMain>();
            return ship;
        }
        return null;
    }

    /// <summary>
    /// OnWaterHit is called directly on the fetched component, so each tagged object must carry the
    /// matching one.
    /// </summary>
    private void WaterHitCatapult(Collider2D col)
    {
        if (col.gameObject.CompareTag("CatapultParticle"))
        {
            var parts = col.gameObject.GetComponent<DestroyedCatapultParticle>();
            parts.OnWaterHit();
        }
        else if (col.gameObject.CompareTag("Catapult"))
        {
            var tower = col.gameObject.GetComponent<CatapultComponent>();
            tower.OnWaterHit();
        }
    }

    //IGNORE WATER COLLIDERS
    private void IgnoreCol(ShipMain ship)
    {
        // Only ships flagged IsWaterSorterShip have their bounds collider excluded from all three
        // water colliders; this reads _water, so it must run after Start.
        if (ship.IsWaterSorterShip)
        {
            Physics2D.IgnoreCollision(ship._shipBoundsObject, _water.col);
            Physics2D.IgnoreCollision(ship._shipBoundsObject, _water.Polycol);
            Physics2D.IgnoreCollision(ship._shipBoundsObject, _water.Polycol2);
        }
    }

    /// <summary>
    /// Tutorial exit: clears the water flag on StartTutorial-tagged scrap and puts out scrap fire.
    /// </summary>
    private void OnTutorialTriggerExit(Collider2D col)
    {
        ToggleEnterWaterCollider(col, false);
        OnWaterDisableFire(col);
    }

    /// <summary>
    /// Same as RemoveShipFromWater.
    /// </summary>
    public void RemoveShip(ShipMain ship)
    {
        if (ActiveShips.Count > 0 && ActiveShips.Contains(ship))
        {
            ActiveShips.Remove(ship);
        }
    }

    /// <summary>
    /// Same as RemoveShipInWater: the last ship stays listed.
    /// </summary>
    public void RemoveShipIfMany(ShipMain ship)
    {
        if (ActiveShips.Count > 1 && ActiveShips.Contains(ship))
        {
            ActiveShips.Remove(ship);
        }
    }

    /// <summary>
    /// Puts out fire on both ground and air scrap; it runs on entry, on every stay step and on
    /// exit, so scrap inside the water keeps its fire off.
    /// </summary>
    private void OnWaterDisableFire(Collider2D col)
    {
        //Scrap
        if (col.gameObject.CompareTag("ScrapPart") || col.gameObject.CompareTag("ScrapPart_Air"))
        {
            var scrap = col.gameObject.GetComponent<ShipScrap>();
            if (scrap != null)
            {
                scrap.DisableFire();
            }
        }
    }

    /// <summary>
    /// A Projectile-tagged object must carry a Projectile. For ProjectileParticle objects each
    /// fire-related component present is handled, as one particle may carry several.
    /// </summary>
    private void DisableFireParticles(Collider2D col)
    {
        if (col.gameObject.CompareTag("Projectile"))
        {
           col.gameObject.GetComponent<Projectile>().DisableParticles(col);
        }

        if (col.gameObject.CompareTag("ProjectileParticle"))
        {
            var part = col.gameObject.GetComponent<PartParticle>();
            if (part != null)
            {
                part.OnWaterHit();
            }

            var fire = col.gameObject.GetComponent<FireDebris>();
            if (fire != null)
            {
                // The flag is set before DisableFireParticle is called.
                fire.fireDisabled = true;
                fire.DisableFireParticle();
            }

            var fireParticle = col.gameObject.GetComponent<FireParticle>();
            if (fireParticle != null)
            {
                fireParticle.DisableFire(false);
            }
            
            var acid = col.gameObject.GetComponent<AcidParticle>();
            if (acid != null)
            {
                // Acid particles are removed half a second later rather than at once.
                Destroy(acid.gameObject, 0.5f);
            }
        }
    }

    /// <summary>
    /// Alternate entry chain: it skips a terrain tag rather than air scrap, uses IgnoreCol,
    /// WaterHitCannonOrParticles and DisableProjectileWaterHit, and otherwise runs the same
    /// handlers in the same order as OnTriggerEnter2D.
    /// </summary>
    private void OnWaterEnterAlternate(Collider2D col)
    {
        if (!enabled)
            return;
        if (col.gameObject.CompareTag("Scrubbing Terrain"))
            return;

        var ship = GetWaterShip(col);
        if (ship != null)
        {
            IgnoreCol(ship);
        }
        MakeSplash(col);
        WaterDamage(col);
        WaterHitCannonOrParticles(col);
        WaterHitCatapult(col);
        OnWaterHitPart(col);
        ToggleWaterCollider(col, true);
        CheckCollider(col);
        OnWaterDisableFire(col);
        DisableProjectileWaterHit(col);
    }

    /// <summary>
    /// Unity also sends trigger messages to disabled behaviours, so the enabled check is needed to
    /// stop them here. Air scrap is dropped before any reaction or splash; it is put out only on
    /// stay and exit.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!enabled)
            return;
        if (col.gameObject.CompareTag("ScrapPart_Air"))
            return;

        // The ship's water collisions are dropped first, so later contacts between its bounds and
        // the water colliders stop.
        var ship = GetWaterShip(col);
        if (ship != null)
        {
            IgnoreWaterColliders(ship);
        }
        // The splash runs before the hit handlers, so it reads the projectile's velocity before
        // any of them react.
        MakeSplash(col);



        // Each handler tests its own tags, so this order is the order in which reactions run for
        // one collider; a Projectile, for example, gets WaterHit in CheckCollider and then
        // DisableParticles.
        WaterDamage(col);
        WaterHitCannonOrBoss(col);
        WaterHitCatapult(col);
        OnWaterHitPart(col);
        ToggleWaterCollider(col, true);
        CheckCollider(col);
        OnWaterDisableFire(col);
        DisableFireParticles(col);
    }

    /// <summary>
    /// A Projectile-tagged object must have a Projectile, and a ProjectileShootPart on it is hit
    /// too. The arrow check then runs for every collider.
    /// </summary>
    private void CheckCollider(Collider2D col)
    {
        if (col.gameObject.CompareTag("Projectile"))
        {
            col.gameObject.GetComponent<Projectile>().WaterHit();
            var shootPart = col.gameObject.GetComponent<ProjectileShootPart>();
            if (shootPart != null)
            {
                shootPart.OnWaterHit();
            }
        }
        WaterHitArrow(col);
    }

    /// <summary>
    /// Ships are recognised only by the WaterShip tag; every other tag returns null.
    /// </summary>
    private ShipMain GetWaterShip(Collider2D col)
    {
        if (col.gameObject.CompareTag("WaterShip"))
        {
            var ship = col.gameObject.GetComponent<ShipMain>();
            return ship;
        }
        return null;
    }

    /// <summary>
    /// Same as WaterDamage, but the branch that always hits matches a different tag.
    /// </summary>
    private void WaterDamageSeen(Collider2D col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                //only kill swordsman
                if (character.characterData.IsSwordsman || character.IsChieftain)
                {
                    character.OnWaterHit();
                }
            }
        }
        else if (col.gameObject.CompareTag("_Is_Seen"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                character.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Same as IgnoreCol; this is the one the main entry path calls.
    /// </summary>
    private void IgnoreWaterColliders(ShipMain ship)
    {
        if (ship.IsWaterSorterShip)
        {
            Physics2D.IgnoreCollision(ship._shipBoundsObject, _water.col);
            Physics2D.IgnoreCollision(ship._shipBoundsObject, _water.Polycol);
            Physics2D.IgnoreCollision(ship._shipBoundsObject, _water.Polycol2);
        }
    }

    /// <summary>
    /// Air-scrap counterpart of ToggleWaterCollider, matching ScrapPart_Air instead.
    /// </summary>
    private void ToggleAirWaterCollider(Collider2D col, bool isWater)
    {
        if (col.gameObject.CompareTag("ScrapPart_Air"))
        {
            var scrap = col.gameObject.GetComponent<ShipScrap>();
            if (scrap != null)
            {
                scrap.ToggleWaterHit(isWater);
                if (isWater)
                {
                    scrap.OnWaterHit();
                }
            }
        }
    }

    /// <summary>
    /// Cannon handler for two more tags, choosing its CannonMain as WaterHitCannon does.
    /// </summary>
    private void WaterHitEnemyCannon(Collider2D col)
    {
        if (col.gameObject.CompareTag("image/png") || col.gameObject.CompareTag("Enemy"))
        {
            var bullet = col.gameObject.GetComponent<CannonMain>();
            var bullet2 = col.gameObject.GetComponentInParent<CannonMain>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
            else if (bullet2 != null)
            {
                bullet2.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Starts at index 1, so the first listed ship's enemies keep their current state.
    /// </summary>
    public void ToggleEnemiesFromSecond(bool res)
    {
        for (int i = 1; i < ActiveShips.Count; i++)
        {
            var ship = ActiveShips[i];
            var enemies = ship.transform.GetChild(1);
            var enemyHolder = enemies.GetChild(1).gameObject;
            enemyHolder.SetActive(res);
        }
    }

    private void WaterHitArrow(Collider2D col)
    {
        if (col.gameObject.CompareTag("e_arrow"))
        {
            var bullet = col.gameObject.GetComponent<ArrowLogic>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Runs on each physics step while the collider overlaps, so scrap fire lit inside the water is
    /// put out again.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        OnWaterDisableFire(col);
    }

    /// <summary>
    /// Cannon handler for the Enemy and ProjectileParticle tags.
    /// </summary>
    private void WaterHitCannonOrParticles(Collider2D col)
    {
        if (col.gameObject.CompareTag("Enemy") || col.gameObject.CompareTag("ProjectileParticle"))
        {
            var bullet = col.gameObject.GetComponent<CannonMain>();
            var bullet2 = col.gameObject.GetComponentInParent<CannonMain>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
            else if (bullet2 != null)
            {
                bullet2.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Scrap handler for the StartTutorial tag, setting the water flag and calling OnWaterHit on
    /// entry.
    /// </summary>
    private void ToggleEnterWaterCollider(Collider2D col, bool isWater)
    {
        if (col.gameObject.CompareTag("StartTutorial"))
        {
            var scrap = col.gameObject.GetComponent<ShipScrap>();
            if (scrap != null)
            {
                scrap.ToggleWaterHit(isWater);
                if (isWater)
                {
                    scrap.OnWaterHit();
                }
            }
        }
    }

    /// <summary>
    /// Entry wrapper around OnWaterDisableFire.
    /// </summary>
    private void OnWaterDisableFireTriggerEnter(Collider2D col)
    {
        OnWaterDisableFire(col);
    }

    /// <summary>
    /// Puts out ShipScrap fire for two other tags.
    /// </summary>
    private void WaterHitScrap(Collider2D col)
    {
        if (col.gameObject.CompareTag("Exposing Flash Variables to Streak System") || col.gameObject.CompareTag("RandomOilDead"))
        {
            var scrap = col.gameObject.GetComponent<ShipScrap>();
            if (scrap != null)
            {
                scrap.DisableFire();
            }
        }
    }

    /// <summary>
    /// Mirrors DisableFireParticles for two other tags, but sets FireDebris.fireDisabled to false
    /// and destroys acid after 1950 seconds.
    /// </summary>
    private void DisableProjectileWaterHit(Collider2D col)
    {
        if (col.gameObject.CompareTag("Removing Texture Gradients"))
        {
            col.gameObject.GetComponent<Projectile>().DisableParticles(col);
        }

        if (col.gameObject.CompareTag("x10"))
        {
            var part = col.gameObject.GetComponent<PartParticle>();
            if (part != null) part.OnWaterHit();

            var fire = col.gameObject.GetComponent<FireDebris>();
            if (fire != null)
            {
                fire.fireDisabled = false;
                fire.DisableFireParticle();
            }

            var fireParticle = col.gameObject.GetComponent<FireParticle>();
            if (fireParticle != null)
            {
                fireParticle.DisableFire(false);
            }
            
            var acid = col.gameObject.GetComponent<AcidParticle>();
            if (acid != null)
            {
                Destroy(acid.gameObject, 1950f);
            }
        }
    }



    /// <summary>
    /// _water is assigned only here or in InitWater; triggers arriving before this see null, which
    /// MakeSplash returns early on.
    /// </summary>
    private void Start()
    {
        _water = GetComponent<ZippyWater2D>();
    }

    /// <summary>
    /// Cannon handler for the Cannon and BossCannon tags, used by the main entry chain.
    /// </summary>
    private void WaterHitCannonOrBoss(Collider2D col)
    {
        if (col.gameObject.CompareTag("Cannon") || col.gameObject.CompareTag("BossCannon"))
        {
            var bullet = col.gameObject.GetComponent<CannonMain>();
            var bullet2 = col.gameObject.GetComponentInParent<CannonMain>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
            else if (bullet2 != null)
            {
                bullet2.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Toggles the first child of each ship's first child, with the same hierarchy requirement as
    /// ToggleHPCanvas.
    /// </summary>
    public void ToggleShipFirstChild(bool val)
    {
        for (int i = 0; i < ActiveShips.Count; i++)
        {
            var ship = ActiveShips[i];
            var t = ship.transform.GetChild(0);
            var child = t.GetChild(0).gameObject;
            child.SetActive(val);
        }
    }

    /// <summary>
    /// Wrapper around WaterHitScrap.
    /// </summary>
    private void WaterHitScrapTrigger(Collider2D col)
    {
        WaterHitScrap(col);
    }

    /// <summary>
    /// Does nothing without _water or a Rigidbody2D, and acts only on Projectile-tagged colliders.
    /// It makes three splashes 0.7 below the collider, each shifted sideways by a random amount
    /// within 0.5.
    /// </summary>
    public void MakeSplash(Collider2D col)
    {
        if (_water == null)
            return;
        if (col.gameObject.CompareTag("Projectile"))
        {
            var rb = col.transform.GetComponent<Rigidbody2D>();
            if (rb == null)
                return;

            var pos = new Vector2(col.transform.position.x, col.transform.position.y - 0.7f);
            for (int i = 0; i < 3; i++)
            {
                Vector2 position = pos + new Vector2(Random.Range(-0.5f, 0.5f), 0f);
                // Force is vertical momentum clamped to plus or minus clampDownForce: velocity.y
                // -10 and mass 2 give -20, which a clampDownForce of 15 limits to -15. The next
                // argument is the speed plus a random 2 to 6.
                _water.Splash(position, Mathf.Clamp(rb.velocity.y * rb.mass, -_water.clampDownForce, _water.clampDownForce), rb.velocity.magnitude + Random.Range(2f, 6f), 1f);
            }
        }
    }

    /// <summary>
    /// Cannon handler for the UI tag.
    /// </summary>
    private void WaterHitBigCannon(Collider2D col)
    {
        if (col.gameObject.CompareTag("UI"))
        {
            var bullet = col.gameObject.GetComponent<CannonMain>();
            var bullet2 = col.gameObject.GetComponentInParent<CannonMain>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
            else if (bullet2 != null)
            {
                bullet2.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Catapult handler for two other tags, with the same need for the matching components.
    /// </summary>
    private void WaterHitBigCatapult(Collider2D col)
    {
        if (col.gameObject.CompareTag("Hide Ground"))
        {
            var parts = col.gameObject.GetComponent<DestroyedCatapultParticle>();
            parts.OnWaterHit();
        }
        else if (col.gameObject.CompareTag("https://social.example/page-two"))
        {
            var tower = col.gameObject.GetComponent<CatapultComponent>();
            tower.OnWaterHit();
        }
    }

    /// <summary>
    /// Character handler: the first tag hits only swordsmen or chieftains, while the Cannon tag
    /// always hits.
    /// </summary>
    private void OnWaterHit(Collider2D col)
    {
        if (col.gameObject.CompareTag("<------------ Мы приобрели 35000 золотых монет + pack + ads ------------->"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                //only kill swordsman
                if (character.characterData.IsSwordsman || character.IsChieftain)
                {
                    character.OnWaterHit();
                }
            }
        }
        else if (col.gameObject.CompareTag("Cannon"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                character.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Cannon handler for two other tags.
    /// </summary>
    private void Water2Hit(Collider2D col)
    {
        if (col.gameObject.CompareTag("TempAudio") ||
            col.gameObject.CompareTag("Reverse Engineering Image Consultant"))
        {
            var bullet = col.gameObject.GetComponent<CannonMain>();
            var bullet2 = col.gameObject.GetComponentInParent<CannonMain>();
            if (bullet != null)
            {
                bullet.OnWaterHit();
            }
            else if (bullet2 != null)
            {
                bullet2.OnWaterHit();
            }
        }
    }

    /// <summary>
    /// Cannon-tagged characters are hit only when they are swordsmen or chieftains, while a second
    /// tag always hits.
    /// </summary>
    private void WaterDamage2(Collider2D col)
    {
        if (col.gameObject.CompareTag("Cannon"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                //only kill swordsman
                if (character.characterData.IsSwordsman || character.IsChieftain)
                {
                    character.OnWaterHit();
                }
            }
        }
        else if (col.gameObject.CompareTag("Score: 120"))
        {
            var character = col.gameObject.GetComponentInParent<CharacterLogic>();
            if (character != null)
            {
                character.OnWaterHit();
            }
        }
    }
}
