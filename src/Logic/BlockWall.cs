/*
 * Places a wall at a screen edge chosen by its wallType when it starts, then reacts to whatever
 * touches it according to that type. Solid collisions recycle or remove projectiles, homing
 * missiles, enemies, bonus birds, debris and scrap, and hit catapult parts. A ColliderDisabler
 * wall ignores solid collisions. On trigger entry, BlockWall walls do nothing, ColliderDisabler
 * walls switch off projectile and arrow colliders, and every other type removes objects through
 * DestroyOutOfBounds. Enemy parts leaving any wall's trigger may mark their character visible.
 */
using UnityEngine;

namespace Logic
{
    public class BlockWall : MonoBehaviour
    {
        /// <summary>
        /// Read once in Start to place the wall, and again on every contact to choose which
        /// handling branch runs.
        /// </summary>
        public BlockWall.WallType wallType;

        private void Start()
        {
            this.SetStartPosition();
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // A ColliderDisabler wall does its work only in OnTriggerEnter2D.
            if (this.wallType == BlockWall.WallType.ColliderDisabler) return;
            
            if (collision.gameObject.CompareTag("Projectile"))
            {
                var proj = collision.gameObject.GetComponent<Projectile>();
                // Only these three kinds are returned to the pool here; other projectile kinds are
                // left alone apart from the homing missile check below.
                if (proj.projectileKind == ProjectileKind.Bomb || proj.projectileKind == ProjectileKind.BombThorns || proj.projectileKind == ProjectileKind.WaterMine)
                {
                    proj.ReturnToPoolDeleayed();
                }
                // This check does not depend on projectile kind, so any projectile carrying a
                // HomingMissile component is also destroyed through it.
                var hom = collision.gameObject.GetComponent<HomingMissile>();
                if (hom != null) hom.DestroyMissile();
            }
            // An enemy part hands out-of-bounds handling to its owning character when it has one;
            // a part with no owner is destroyed directly.
            if (collision.gameObject.CompareTag("Enemy") && (bool)collision.gameObject.GetComponent<CharacterPart>())
            {
                if (collision.gameObject.GetComponent<CharacterPart>().characterLogic != null)
                {
                    collision.gameObject.GetComponent<CharacterPart>().characterLogic.OutOfBounds();
                }
                else
                {
                    Destroy(collision.gameObject);
                }
            }
            if (collision.gameObject.CompareTag("BirdBonus"))
            {
                this.DestroyBird(collision.gameObject);
            }
            if (collision.gameObject.CompareTag("Catapult"))
            {
                collision.gameObject.GetComponent<CatapultComponent>().ComponentHit(100000f, null, null, null);
            }
            // This runs after the enemy branch above. For example, a part with a characterLogic
            // that hits the Bottom wall first gets OutOfBounds called on its owner, and then the
            // part itself is destroyed.
            if (this.wallType == BlockWall.WallType.Bottom || this.wallType == BlockWall.WallType.Top)
            {
                if (collision.gameObject.CompareTag("Enemy"))
                {
                    Destroy(collision.gameObject);
                }
            }
            if (collision.gameObject.CompareTag("ProjectileParticle") && collision.gameObject.GetComponent<FireDebris>() != null)
            {
                collision.gameObject.GetComponent<FireDebris>().DestroyCurrentDebris();
            }
            if (collision.gameObject.CompareTag("ScrapPart") || collision.gameObject.CompareTag("ScrapPart_Air"))
            {
                Destroy(collision.gameObject);
            }
        }

        /// <summary>
        /// This 3D trigger callback is separate from the 2D handlers and has no wallType check, so
        /// it runs for every wall type.
        /// </summary>
        private void OnTriggerEnter(Collider otherCollider)
        {
            if (otherCollider.gameObject.CompareTag("SailCollider"))
            {
                var sd = otherCollider.gameObject.GetComponent<SailDetector>();
                if (sd != null) sd.DestroyBombColliderObject();
            }
        }

        private void OnTriggerEnter2D(Collider2D otherCollider)
        {
            // Left, Right, Bottom, Top and NoPosition walls all fall through to
            // DestroyOutOfBounds.
            if (this.wallType == BlockWall.WallType.BlockWall) return;
            if (this.wallType == BlockWall.WallType.ColliderDisabler)
            {
                this.DisableColliders(otherCollider);
            }
            else
            {
                this.DestroyOutOfBounds(otherCollider);
            }
        }

        private void OnTriggerExit2D(Collider2D otherCollider)
        {
            // There is no wallType check here, so this also runs for ColliderDisabler and
            // BlockWall walls.
            if (otherCollider.gameObject.CompareTag("Enemy"))
            {
                var charPart = otherCollider.gameObject.GetComponent<CharacterPart>();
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
            // A NoPosition wall keeps its scene position. Every other type has only its X
            // replaced, and Y and Z stay as placed.
            if (this.wallType != BlockWall.WallType.NoPosition)
            {
                var pos = base.transform.position;
                pos.x = this.GetStartPositionX();
                base.transform.position = pos;
            }
        }

        private void DestroyBird(GameObject birdObject)
        {
            // Unity's Destroy takes effect at the end of the frame, so the bird may still exist
            // while the level-mode check below runs.
            Destroy(birdObject);
            if (LevelManager.Instance.levelModeActive)
            {
                // Without a GlobalLogic instance the bird is still removed, but no level-mode
                // check happens.
                if (GlobalLogic.Instance == null) return;
                GlobalLogic.Instance.CheckForBirdInLevelMode();
            }
        }

        private void DisableColliders(Collider2D otherCollider)
        {
            if (otherCollider.gameObject.CompareTag("Projectile") && otherCollider.GetComponent<Collider2D>() != null)
            {
                Projectile component = otherCollider.gameObject.GetComponent<Projectile>();
                // Kamikaze bombs keep their colliders and get no delayed return, but the sprite
                // hiding below still applies to them.
                if (component.projectileKind != ProjectileKind.KamikadzeBomb)
                {
                    GameExtensions.SetCollidersEnabled(otherCollider.gameObject, false);
                    component.ToggleReturnDelayed(true);
                }
                if (component.hideSpriteAtWall)
                {
                    component.ToggleSpriteRenderer(false);
                }
                // Bombs are already set for delayed return above; here they also stop their fire
                // sound and particles. StoneFire does the same through ProjectileFire.
                if (component.projectileKind == ProjectileKind.Bomb || component.projectileKind == ProjectileKind.BombThorns)
                {
                    otherCollider.gameObject.GetComponent<ProjectileBomb>().DisableFireSoundAndParticle();
                }
                if (component.projectileKind == ProjectileKind.StoneFire)
                {
                    otherCollider.gameObject.GetComponent<ProjectileFire>().DisableFireSoundAndParticle();
                }
            }
            if (otherCollider.gameObject.CompareTag("ProjectileParticle") && otherCollider.gameObject.GetComponent<FireDebris>() != null)
            {
                otherCollider.gameObject.GetComponent<FireDebris>().DestroyCurrentDebris();
            }
            // Unlike in DestroyOutOfBounds, enemy arrows are not destroyed here; they only lose
            // their colliders.
            if (otherCollider.gameObject.CompareTag("e_arrow"))
            {
                GameExtensions.SetCollidersEnabled(otherCollider.gameObject, false);
            }
            if (otherCollider.gameObject.CompareTag("BossHitCollider") && otherCollider.gameObject.GetComponent<BossHitShip>() != null)
            {
                otherCollider.gameObject.GetComponent<BossHitShip>().EnablePointEffactor();
            }
        }

        /// <summary>
        /// Each positioned type reads one edge of the bounds returned for its own argument. For
        /// example, Left takes the left edge of GetScreenBounds(60f), while ColliderDisabler takes
        /// the right edge of GetScreenBounds(1.5f). NoPosition and unlisted values give 0.
        /// </summary>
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

        private void DestroyOutOfBounds(Collider2D otherCollider)
        {
            if (otherCollider.gameObject.CompareTag("e_arrow"))
            {
                // An arrow with ArrowControllerD is destroyed on its own object. One with
                // ArrowLogic is destroyed through its parent, which removes the whole hierarchy.
                // An arrow with neither component is left in place.
                if ((bool)otherCollider.gameObject.GetComponent<ArrowControllerD>())
                {
                    Destroy(otherCollider.gameObject.GetComponent<ArrowControllerD>().gameObject);
                }
                else if ((bool)otherCollider.gameObject.GetComponent<ArrowLogic>())
                {
                    Destroy(otherCollider.gameObject.GetComponent<ArrowLogic>().transform.parent.gameObject);
                }
            }
            if (otherCollider.gameObject.CompareTag("BirdBonus"))
            {
                this.DestroyBird(otherCollider.gameObject);
            }
            if (otherCollider.gameObject.CompareTag("Projectile"))
            {
                // Every projectile kind is returned here, unlike the solid-collision path, which
                // returns only bomb kinds.
                otherCollider.gameObject.GetComponent<Projectile>().ReturnToPoolDeleayed();
            }
            if (otherCollider.gameObject.CompareTag("Kamikadze"))
            {
                // A kamikaze ship is not destroyed directly; its bomb is exploded with both flags
                // false.
                otherCollider.GetComponent<KamikadzeShip>()._bomb.Explode(false, false);
            }
            if (otherCollider.gameObject.CompareTag("ScrapPart") || otherCollider.gameObject.CompareTag("ScrapPart_Air"))
            {
                Destroy(otherCollider.gameObject);
            }
        }

        /// <summary>
        /// Left, Right, Bottom and Top remove objects on trigger entry. ColliderDisabler and
        /// BlockWall sit at right-edge positions and follow their own trigger rules.
        /// </summary>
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
