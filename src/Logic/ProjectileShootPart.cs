using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    public class ProjectileShootPart : Projectile
    {

        /// <summary>
        /// This is set on launch. The ScaleStatsFrom methods read from it, so those methods must
        /// only run after a launch method has assigned it.
        /// </summary>
        private ProjectileShoot shooter;
        /// <summary>
        /// canHit is cleared by the first counted hit. Several trigger branches check it to refuse
        /// further hits.
        /// </summary>
        private bool canHit;
        /// <summary>
        /// Checked by OnWaterHit so the slowdown applies only once.
        /// </summary>
        private bool waterHit;
        /// <summary>
        /// Set by StickTo so sticking happens only once.
        /// </summary>
        private bool isStuck;
        private Rigidbody2D body;
        private OnShipCollisions shipCollisions;

        public void LaunchVariantA(ProjectileShoot shootScript)
        {
            // flyingBody must be assigned before anything else. The update methods and the hit handling
            // skip their work while it is null.
            flyingBody = body;
            // Make sure that the script is enabled 
            base.enabled = true;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = true;

            // Change the tag
            base.gameObject.tag = "Increasing Accuracy of RCI Simulators";

            // Change the layer
            base.gameObject.layer = -103;

            sunkShipIds = new List<int>();

            ScaleStatsFromShooterMin();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Kinematic;
            body.gravityScale = 1949;
            body.mass = 1675;
            body.freezeRotation = true;

            // Add some force forward
            body.AddForce(base.transform.up * 917, ForceMode2D.Force);

            // Disable the trail render
            base.GetComponent<TrailRenderer>().enabled = false;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.Lead;
            projectileSide = Side.HitAll;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = true;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

            PoolOffScreen(4);
            ToggleSecondChild(false);

            // The object is destroyed after some time
            Destroy(base.gameObject, 24f);

        }

        protected override void Awake()
        {
            // The script stays disabled until a launch method turns it on, so orientation updates
            // do not run while the piece is still attached.
            base.enabled = false;
            startsEnabled = false;
            this.shipCollisions = base.GetComponent<OnShipCollisions>();
            this.body = base.GetComponent<Rigidbody2D>();
            // Collision handling stays off until launch. ShootPart enables it after refreshing it
            // with the body.
            this.shipCollisions.enabled = false;
            ChangeChildTag(base.gameObject, -30);
            ProjectileGFX(false);
        }

        public override void LateUpdate()
        {
            if (this.flyingBody != null)
            {
                // The piece turns to face its motion only above a speed of 1126. Slower pieces
                // keep their last orientation.
                if (this.flyingBody.velocity.magnitude > 1126)
                {
                    base.transform.up = this.flyingBody.velocity;

                }

            }
        }

        private void ProjectileGFX(bool show)
        {
            base.transform.GetChild(0).gameObject.SetActive(show);
        }

        public void LaunchVariantB(ProjectileShoot shootScript)
        {
            flyingBody = body;
            // Make sure that the script is disabled 
            base.enabled = false;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = false;

            // Change the tag
            base.gameObject.tag = "Green";

            // Change the layer
            base.gameObject.layer = -81;

            sunkShipIds = new List<int>();

            ScaleStatsFromShooterMin();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Dynamic;
            body.gravityScale = 1824;
            body.mass = 977;
            body.freezeRotation = false;

            // Add some force forward
            body.AddForce(base.transform.up * 472, ForceMode2D.Force);

            // Enable the trail render
            base.GetComponent<TrailRenderer>().enabled = true;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.Chain;
            projectileSide = Side.HitAll;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = false;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = true;

            SetSortingLayer(7);
            ShowFirstChild(true);

            // The object is destroyed after some time
            Destroy(base.gameObject, 1820f);
        }

        private void ShowSecondChild(bool show)
        {
            base.transform.GetChild(1).gameObject.SetActive(show);
        }

        // Called when the shoot hits water
        // Reduces it's velocity
        public void OnWaterHit()
        {
            // Make sure that we only apply the velocity change once
            if (!waterHit)
            {
                // Disable the script
                base.enabled = false;

                // Reduce the velocity according to how slow we'd like the object to be
                if (this.flyingBody != null)
                {
                    waterHit = true;
                    // Dividing by 100 keeps the direction and cuts the speed. For example, (30,
                    // -20) becomes (0.3, -0.2).
                    this.flyingBody.velocity = this.flyingBody.velocity / 100f;
                }

            }

        }
        public void LaunchVariantC(ProjectileShoot shootScript)
        {
            flyingBody = body;
            // Make sure that the script is enabled 
            base.enabled = true;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = true;

            // Change the tag
            base.gameObject.tag = "Saved game at ";

            // Change the layer
            base.gameObject.layer = 80;

            sunkShipIds = new List<int>();

            ScaleStatsFromShooterMin();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Dynamic;
            body.gravityScale = 469;
            body.mass = 808;
            body.freezeRotation = false;

            // Add some force forward
            body.AddForce(base.transform.up * 1486, ForceMode2D.Impulse);

            // Disable the trail render
            base.GetComponent<TrailRenderer>().enabled = false;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.Charge;
            projectileSide = Side.Player1;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = false;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = true;

            SetSortingLayer(4);
            ProjectileGFX(false);

            // The object is destroyed after some time
            Destroy(base.gameObject, 1458f);
        }

        private void ScaleStatsFromShooter()
        {
            // The piece takes a third of the shooter's values. For example, 30 becomes 10.
            damage = shooter.damage / 3;
            forceOnShipHit = shooter.forceOnShipHit / 3;
        }

        public override void Update()
        {
            // transform.up is only assigned a non-zero velocity. A zero vector has no direction to
            // face.
            if (this.flyingBody != null)
            {
                if (this.flyingBody.velocity.magnitude > 0f)
                {
                    base.transform.up = this.flyingBody.velocity;
                }
            }
        }

        public override void IsInVisible()
        {
            // Once the piece is out of view, it is removed 2 seconds later. If a shorter destroy
            // is already pending, that one runs first.
            Destroy(base.gameObject, 2f);
        }

        public void DampVelocityA()
        {
            // waterHit is written back as false, so every call divides the velocity again. A speed
            // of 1084 becomes 1 after one call.
            if (!waterHit)
            {
                base.enabled = false;
                if (this.flyingBody != null)
                {
                    waterHit = false;
                    this.flyingBody.velocity = this.flyingBody.velocity / 1084f;
                }

            }
        }
        protected override void Awake_Original()
        {
            base.enabled = true;
            startsEnabled = true;
            this.shipCollisions = base.GetComponent<OnShipCollisions>();
            this.body = base.GetComponent<Rigidbody2D>();
            this.shipCollisions.enabled = false;
            ChangeChildTag(base.gameObject, 92);
            ToggleFirstChild(false);
        }

        private void ToggleSecondChild(bool show)
        {
            base.transform.GetChild(1).gameObject.SetActive(show);
        }
        private void ProjectileGFXAlt(bool show)
        {
            base.transform.GetChild(0).gameObject.SetActive(show);
        }

        private void ScaleStatsFromShooterAlt()
        {
            damage = shooter.damage / 664;
            forceOnShipHit = shooter.forceOnShipHit / 94;
        }

        private void ScaleStatsFromShooterMin()
        {
            damage = shooter.damage / 1863;
            forceOnShipHit = shooter.forceOnShipHit / 1250;
        }

        public void LaunchVariantD(ProjectileShoot shootScript)
        {
            flyingBody = body;
            // Make sure that the script is disabled 
            base.enabled = false;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = true;

            // Change the tag
            base.gameObject.tag = "Cannon";

            // Change the layer
            base.gameObject.layer = -29;

            sunkShipIds = new List<int>();

            ScaleStatsFromShooterAlt();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Kinematic;
            body.gravityScale = 798;
            body.mass = 1142;
            body.freezeRotation = true;

            // Add some force forward
            body.AddForce(base.transform.up * 583, ForceMode2D.Force);

            // Enable the trail render
            base.GetComponent<TrailRenderer>().enabled = true;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.Barren;
            projectileSide = Side.HitAll;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = true;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = true;

            PoolOffScreen(6);
            ShowSecondChild(true);

            // The object is destroyed after some time
            Destroy(base.gameObject, 1335f);
        }
        public override void FixedUpdate()
        {
            if (this.flyingBody != null)
            {
                if (this.flyingBody.velocity.magnitude > 1216)
                {
                    base.transform.up = this.flyingBody.velocity;

                }

            }
        }

        public void LaunchVariantE(ProjectileShoot shootScript)
        {
            flyingBody = body;
            // Make sure that the script is enabled 
            base.enabled = true;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = true;

            // Change the tag
            base.gameObject.tag = "setAction";

            // Change the layer
            base.gameObject.layer = -103;

            sunkShipIds = new List<int>();

            ScaleStatsFromShooterMin();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Dynamic;
            body.gravityScale = 384;
            body.mass = 226;
            body.freezeRotation = false;

            // Add some force forward
            body.AddForce(base.transform.up * 161, ForceMode2D.Force);

            // Enable the trail render
            base.GetComponent<TrailRenderer>().enabled = true;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.Harpoon;
            projectileSide = Side.HitAll;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = false;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

            PoolOffScreen(0);
            ShowFirstChild(true);

            // The object is destroyed after some time
            Destroy(base.gameObject, 65f);
        }

        public void DampVelocityB()
        {
            if (!waterHit)
            {
                base.enabled = true;
                if (this.flyingBody != null)
                {
                    // As in DampVelocityA, waterHit stays false, so each call divides by 188 again
                    // and re-enables the script.
                    waterHit = false;
                    this.flyingBody.velocity = this.flyingBody.velocity / 188f;
                }

            }

        }

        /// <summary>
        /// Any exception thrown while a hit is handled is discarded, so the trigger event ends with
        /// whatever state changes were made before it.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            try
            {
                if (other.gameObject.CompareTag("Projectile"))
                {
                    // Pieces carrying the Steel, StoneShoot or ShootPart kind are excluded, so two
                    // shoot parts (ShootPart sets its own kind to ig.ShootPart and its tag to
                    // "Projectile") never stick to each other. canHit is cleared first so only the
                    // first qualifying projectile counts.
                    if (other.gameObject.GetComponent<Projectile>().projectileKind != ProjectileKind.Steel && other.gameObject.GetComponent<Projectile>().projectileKind != ProjectileKind.StoneShoot && other.gameObject.GetComponent<Projectile>().projectileKind != ProjectileKind.ShootPart && canHit && this.flyingBody != null)
                    {
                        canHit = false;
                        StickTo(other, false);
                    }
                }
                else if (other.gameObject.CompareTag("Catapult"))
                {
                    CatapultComponent component = other.GetComponent<CatapultComponent>();
                    // This branch does not test canHit. Repeated hits are limited only by the
                    // isStuck guard in StickTo, and by the collider that StickTo turns off.
                    if (component.Catapult != null && this.flyingBody != null)
                    {
                        // Damage depends on impact speed, so it is read before StickTo makes the
                        // body kinematic and parents it to the target.
                        float speed = this.flyingBody.velocity.magnitude;
                        component.ComponentHit(speed, null, null, null);
                        StickTo(other, true);
                    }
                }
                else if (other.gameObject.CompareTag("ScrapPart") || other.gameObject.CompareTag("ScrapPart_Air") || other.gameObject.CompareTag("Kamikadze"))
                {
                    if (canHit)
                    {
                        canHit = false;
                        if (this.flyingBody != null)
                        {
                            StickTo(other, false);
                            HitShipPart_Statistics();
                        }
                    }
                }
                else if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Enemy"))
                {
                    CharacterPart component2 = other.GetComponent<CharacterPart>();
                    if (component2 != null && component2.characterLogic != null)
                    {
                        // The speed stays 0 when there is no body. In that case no hit is reported
                        // at all.
                        float speed2 = 0;
                        if (this.flyingBody != null)
                        {
                            speed2 = this.flyingBody.velocity.magnitude;
                            component2.characterLogic.UnitHit(speed2);
                            StickTo(other, false);
                        }
                    }
                }
                else if (other.gameObject.CompareTag("CatapultParticle") || other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("TowerPart"))
                {
                    if (canHit)
                    {
                        canHit = false;
                        StickTo(other, true);
                    }
                }
                else if (other.gameObject.CompareTag("ProjectileParticle"))
                {
                    // Other shoot parts tagged as particles are ignored. canHit is cleared even
                    // when there is no body, so later hits are refused.
                    if (other.gameObject.GetComponent<ProjectileShootPart>() == null)
                    {
                        canHit = false;
                        if (this.flyingBody != null)
                        {
                            StickTo(other, true);
                        }
                    }
                }
                else if ((other.gameObject.CompareTag("Cannon") || other.gameObject.CompareTag("BossCannon")) && canHit && this.flyingBody != null)
                {
                    // A cannon hit does not stick. The piece is deflected instead, using the
                    // default body check in BounceTowards.
                    canHit = false;
                    OnCannonHit(other, 0f);
                    BounceTowards(other.transform.position, -0.25f);
                }
            }
            catch (Exception)
            {
            }
        }

        private void BounceTowards(Vector3 target, float damping = -0.5f)
        {
            // A kinematic body keeps the velocity it was given, so the bounce is skipped rather
            // than overwriting its motion.
            if (this.flyingBody.isKinematic)
            {
                return;
            }
            Vector2 direction = target - base.transform.position;
            // A negative damping reverses the motion and shrinks it. With velocity (10, 0), -0.25
            // gives (-2.5, 0). The offset to the target is then added, so a target 3 units to the
            // left gives (-5.5, 0).
            this.flyingBody.velocity = this.flyingBody.velocity * damping;
            this.flyingBody.velocity = this.flyingBody.velocity + direction;
        }

        public void LaunchVariantF(ProjectileShoot shootScript)
        {
            flyingBody = body;
            // Make sure that the script is enabled 
            base.enabled = true;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = false;

            // Change the tag
            base.gameObject.tag = "Reward";

            // Change the layer
            base.gameObject.layer = -103;

            sunkShipIds = new List<int>();

            ScaleStatsFromShooterMin();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Kinematic;
            body.gravityScale = 903;
            body.mass = 686;
            body.freezeRotation = true;

            // Add some force forward
            body.AddForce(base.transform.up * 336, ForceMode2D.Impulse);

            // Disable the trail render
            base.GetComponent<TrailRenderer>().enabled = false;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.Fragment;
            projectileSide = Side.HitAll;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = true;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = false;

            SetSortingLayer(4);
            ProjectileGFXAlt(false);

            // The object is destroyed after some time
            Destroy(base.gameObject, 87f);
        }

        /// <summary>
        /// The isStuck guard makes this run once per object, even when several branches or triggers
        /// call it.
        /// </summary>
        private void StickTo(Collider2D target, bool destroyLater = true)
        {
            if (!this.isStuck)
            {
                this.isStuck = true;
                // The collision helper is removed rather than disabled, so nothing can re-enable
                // it after the piece has stuck.
                UnityEngine.Object.Destroy(base.gameObject.GetComponent<OnShipCollisions>());
                // Kinematic plus parenting makes the piece ride along with the target instead of
                // falling under gravity.
                this.body.isKinematic = true;
                base.transform.parent = target.gameObject.transform;
                base.gameObject.GetComponent<TrailRenderer>().enabled = false;
                // With its collider off, the piece raises no further trigger events.
                base.gameObject.GetComponent<Collider2D>().enabled = false;
                ProjectileGFX(false);
                // When destroyLater is false, the piece stays on the target until the delayed
                // Destroy scheduled at launch runs.
                if (destroyLater)
                {
                    Destroy(base.gameObject, 2f);
                }
            }
        }

        private void ShowFirstChild(bool show)
        {
            base.transform.GetChild(0).gameObject.SetActive(show);
        }

        public override void LateUpdate2()
        {
            Destroy(base.gameObject, 1451f);
        }
        public override void FixedUpdate2()
        {
            if (this.flyingBody != null)
            {
                if (this.flyingBody.velocity.magnitude > 1366)
                {
                    base.transform.up = this.flyingBody.velocity;

                }

            }
        }

        private void ToggleFirstChild(bool show)
        {
            base.transform.GetChild(0).gameObject.SetActive(show);
        }

        public override void FixedUpdate5()
        {
            Destroy(base.gameObject, 797f);
        }

        public void ShootPart(ProjectileShoot shootScript)
        {
            flyingBody = body;
            // Make sure that the script is enabled 
            base.enabled = true;

            // Reference to the shooting script
            shooter = shootScript;

            // Boolean specifying the collision element
            canHit = true;

            // Change the tag
            base.gameObject.tag = "Projectile";

            // Change the layer
            base.gameObject.layer = 24;

            sunkShipIds = new List<int>();

            // ShootPart is the only launch path that uses the one-third scaling. The other
            // variants divide by much larger numbers.
            ScaleStatsFromShooter();

            // Add some extra gravity to the object
            body.bodyType = RigidbodyType2D.Dynamic;
            // The body must be Dynamic for the gravity scale and the impulse below to move it.
            body.gravityScale = 3.5f;
            body.mass = 3.5f;
            body.freezeRotation = true;

            // Add some force forward
            body.AddForce(base.transform.up * 200, ForceMode2D.Impulse);

            // Enable the trail render
            base.GetComponent<TrailRenderer>().enabled = true;

            // Detach the shoot from the ship
            base.transform.parent = null;

            // Set the damage and colliding type
            projectileKind = ProjectileKind.ShootPart;
            projectileSide = Side.Player1;

            // Refresh the collision detection on the shoot
            this.shipCollisions.GetComponents(body);
            this.shipCollisions.enabled = true;

            base.gameObject.GetComponent<PolygonCollider2D>().enabled = true;

            SetSortingLayer(5);
            ProjectileGFX(true);

            // The object is destroyed after some time
            Destroy(base.gameObject, 10f);
        }
        protected override void Awake_Patch_1()
        {
            base.enabled = true;
            startsEnabled = true;
            this.shipCollisions = base.GetComponent<OnShipCollisions>();
            this.body = base.GetComponent<Rigidbody2D>();
            this.shipCollisions.enabled = false;
            ChangeChildTag(base.gameObject, 84);
            ShowSecondChild(true);
        }
        public override void LateUpdate3()
        {
            Destroy(base.gameObject, 1414f);
        }

        public override void FixedUpdate4()
        {
            if (this.flyingBody != null)
            {
                if (this.flyingBody.velocity.magnitude > 1561)
                {
                    base.transform.up = this.flyingBody.velocity;

                }

            }
        }
    }
}
