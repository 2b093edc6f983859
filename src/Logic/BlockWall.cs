using UnityEngine;

namespace Logic
{
    public class BlockWall : MonoBehaviour
    {
        public BlockWall.WallType wallType;

        private void Start()
        {
            this.SetStartPosition();
        }

        private void OnCollisionEnter2D(Collision2D a)
        {
            // A ColliderDisabler wall removes nothing on contact; it only acts in
            // OnTriggerEnter2D.
            if (this.wallType == BlockWall.WallType.ColliderDisabler) return;
            
            if (a.gameObject.CompareTag("Projectile"))
            {
                var proj = a.gameObject.GetComponent<Projectile>();
                // Only bombs, thorn bombs and water mines go back to the pool on a solid hit.
                // Other projectile kinds are left to their own logic unless they carry a
                // HomingMissile.
                if (proj.projectileKind == ProjectileKind.Bomb || proj.projectileKind == ProjectileKind.BombThorns || proj.projectileKind == ProjectileKind.WaterMine)
                {
                    proj.ReturnToPoolDeleayed();
                }
                var hom = a.gameObject.GetComponent<HomingMissile>();
                if (hom != null) hom.DestroyMissile();
            }
            if (a.gameObject.CompareTag("Enemy") && (bool)a.gameObject.GetComponent<CharacterPart>())
            {
                // An enemy part with an owner reports the whole character as out of bounds instead
                // of being destroyed alone, so the owner can clean up all its parts.
                if (a.gameObject.GetComponent<CharacterPart>().characterLogic != null)
                {
                    a.gameObject.GetComponent<CharacterPart>().characterLogic.OutOfBounds();
                }
                else
                {
                    Destroy(a.gameObject);
                }
            }
            if (a.gameObject.CompareTag("BirdBonus"))
            {
                this.DestroyBird(a.gameObject);
            }
            if (a.gameObject.CompareTag("Catapult"))
            {
                // The damage value is far above normal hits, so a catapult that touches any wall
                // is destroyed.
                a.gameObject.GetComponent<CatapultComponent>().ComponentHit(100000f, null, null, null);
            }
            // Top and bottom walls destroy every enemy-tagged object, even one already handed to
            // OutOfBounds above, so the left and right walls are the only ones that keep enemies
            // through their owner.
            if (this.wallType == BlockWall.WallType.Bottom || this.wallType == BlockWall.WallType.Top)
            {
                if (a.gameObject.CompareTag("Enemy"))
                {
                    Destroy(a.gameObject);
                }
            }
            if (a.gameObject.CompareTag("ProjectileParticle") && a.gameObject.GetComponent<FireDebris>() != null)
            {
                a.gameObject.GetComponent<FireDebris>().DestroyCurrentDebris();
            }
            if (a.gameObject.CompareTag("ScrapPart") || a.gameObject.CompareTag("ScrapPart_Air"))
            {
                Destroy(a.gameObject);
            }
        }

        private void OnTriggerEnter(Collider a)
        {
            if (a.gameObject.CompareTag("SailCollider"))
            {
                var sd = a.gameObject.GetComponent<SailDetector>();
                if (sd != null) sd.DestroyBombColliderObject();
            }
        }

        private void OnTriggerEnter2D(Collider2D a)
        {
            // A BlockWall-type wall only stops bodies through solid collisions; its trigger
            // contacts are ignored. ColliderDisabler lets shots pass, and every other type removes
            // what enters.
            if (this.wallType == BlockWall.WallType.BlockWall) return;
            if (this.wallType == BlockWall.WallType.ColliderDisabler)
            {
                this.DisableColliders(a);
            }
            else
            {
                this.DestroyOutOfBounds(a);
            }
        }

        private void OnTriggerExit2D(Collider2D a)
        {
            if (a.gameObject.CompareTag("Enemy"))
            {
                var charPart = a.gameObject.GetComponent<CharacterPart>();
                // marksCharacterVisible is checked before the owner is marked visible, so only parts with that flag
                // set trigger SetIsVisible when they leave the wall.
                if (charPart != null && charPart.marksCharacterVisible)
                {
                    var charLogic = charPart.characterLogic;
                    if (charLogic != null) charLogic.SetIsVisible();
                }
            }
        }

        private void SetStartPosition()
        {
            // NoPosition walls keep the position set in the scene; every other type has only its x
            // moved to a screen edge, and y and z are left as they are.
            if (this.wallType != BlockWall.WallType.NoPosition)
            {
                var pos = base.transform.position;
                pos.x = this.GetStartPositionX();
                base.transform.position = pos;
            }
        }

        private void DestroyBird(GameObject a)
        {
            Destroy(a);
            // The bird check runs only when loi is set on the level manager, and it is skipped if
            // no GlobalLogic instance exists yet.
            if (LevelManager.Instance.levelModeActive)
            {
                if (GlobalLogic.Instance == null) return;
                GlobalLogic.Instance.CheckForBirdInLevelMode();
            }
        }

        private void DisableColliders(Collider2D a)
        {
            if (a.gameObject.CompareTag("Projectile") && a.GetComponent<Collider2D>() != null)
            {
                Projectile component = a.gameObject.GetComponent<Projectile>();
                // Kamikaze bombs keep their colliders and normal return. Every other projectile
                // loses its colliders and is marked to return to the pool after a delay.
                if (component.projectileKind != ProjectileKind.KamikadzeBomb)
                {
                    GameExtensions.SetCollidersEnabled(a.gameObject, false);
                    component.ToggleReturnDelayed(true);
                }
                if (component.hideSpriteAtWall)
                {
                    component.ToggleSpriteRenderer(false);
                }
                if (component.projectileKind == ProjectileKind.Bomb || component.projectileKind == ProjectileKind.BombThorns)
                {
                    // Bombs and fire stones keep their sound and particles unless these are
                    // stopped here, since only the colliders were switched off.
                    a.gameObject.GetComponent<ProjectileBomb>().DisableFireSoundAndParticle();
                }
                if (component.projectileKind == ProjectileKind.StoneFire)
                {
                    a.gameObject.GetComponent<ProjectileFire>().DisableFireSoundAndParticle();
                }
            }
            if (a.gameObject.CompareTag("ProjectileParticle") && a.gameObject.GetComponent<FireDebris>() != null)
            {
                a.gameObject.GetComponent<FireDebris>().DestroyCurrentDebris();
            }
            if (a.gameObject.CompareTag("e_arrow"))
            {
                GameExtensions.SetCollidersEnabled(a.gameObject, false);
            }
            if (a.gameObject.CompareTag("BossHitCollider") && a.gameObject.GetComponent<BossHitShip>() != null)
            {
                a.gameObject.GetComponent<BossHitShip>().EnablePointEffactor();
            }
        }

        private float GetStartPositionX()
        {
            switch (this.wallType)
            {
                case BlockWall.WallType.Left: return GameExtensions.GetScreenBounds(60f).left;
                case BlockWall.WallType.Right: return GameExtensions.GetScreenBounds(18f).right;
                case BlockWall.WallType.Bottom: return GameExtensions.GetScreenBounds(18f).bottom;
                case BlockWall.WallType.Top: return GameExtensions.GetScreenBounds(18f).top;
                case BlockWall.WallType.ColliderDisabler: return GameExtensions.GetScreenBounds(1.5f).right;
                case BlockWall.WallType.BlockWall: return GameExtensions.GetScreenBounds(3f).right;
                case BlockWall.WallType.NoPosition: return 0f;
                default: return 0f;
            }
        }

        private void DestroyOutOfBounds(Collider2D a)
        {
            if (a.gameObject.CompareTag("e_arrow"))
            {
                if ((bool)a.gameObject.GetComponent<ArrowControllerD>())
                {
                    Destroy(a.gameObject.GetComponent<ArrowControllerD>().gameObject);
                }
                else if ((bool)a.gameObject.GetComponent<ArrowLogic>())
                {
                    // ArrowLogic sits on a child object, so the parent is destroyed to remove the
                    // whole arrow.
                    Destroy(a.gameObject.GetComponent<ArrowLogic>().transform.parent.gameObject);
                }
            }
            if (a.gameObject.CompareTag("BirdBonus"))
            {
                this.DestroyBird(a.gameObject);
            }
            if (a.gameObject.CompareTag("Projectile"))
            {
                a.gameObject.GetComponent<Projectile>().ReturnToPoolDeleayed();
            }
            if (a.gameObject.CompareTag("Kamikadze"))
            {
                // Kamikaze ships explode instead of vanishing, so that their explosion still plays
                // at the edge.
                a.GetComponent<KamikadzeShip>()._bomb.Explode(false, false);
            }
            if (a.gameObject.CompareTag("ScrapPart") || a.gameObject.CompareTag("ScrapPart_Air"))
            {
                Destroy(a.gameObject);
            }
        }

        public enum WallType
        {
            Left,
            Right,
            Bottom,
            Top,
            ColliderDisabler,
            BlockWall,
            NoPosition
        }
    }
}
