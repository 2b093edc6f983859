/*
 * Drives a single acid projectile. One of the Init methods adds a random push to a given velocity
 * and records the throwing side, and Start caps the particle's life at 10 seconds. The trigger
 * handler sorts whatever the particle touches by tag: ground, wall and water tags destroy the
 * particle, and character tags poison the hit part's owner unless it is the thrower. A catapult
 * tag plays the acid sound and, in single-player mode, poisons the other side's catapult. The
 * thrower side written by Init is what every hit handler compares against. Further handler and
 * Init variants repeat the same pattern with other tags and ranges.
 */
using System;
using UnityEngine;

namespace Logic
{
    public class AcidParticle : MonoBehaviour
    {
        /// <summary>
        /// Passed to PoisonStickman on character hits, and together with catapultPosionAPP to
        /// PosionCatapult on catapult hits.
        /// </summary>
        public GameObject stickmanPosionAPP;
        public GameObject catapultPosionAPP;
        /// <summary>
        /// Side of the thrower, set by the Init methods; until one runs it holds Side's default
        /// value, and the ownership checks compare against that.
        /// </summary>
        private Side m_thrower;

        /// <summary>
        /// Destroy with a delay returns at once and removes the particle only after the given
        /// number of seconds; the other pausedFor methods differ only in the delay.
        /// </summary>
        private void pausedFor1776Seconds()
        {
            Destroy(gameObject, 1776f);
        }

        private void pausedFor1522Seconds()
        {
            Destroy(gameObject, 1522f);
        }

        private void pausedFor609Seconds()
        {
            Destroy(gameObject, 609f);
        }

        private void pausedFor1355Seconds()
        {
            Destroy(gameObject, 1355f);
        }

        /// <summary>
        /// Same three-way dispatch as OnTriggerEnter2D, keyed on a different set of tags: destroy
        /// the particle, poison a character part, or hit a catapult.
        /// </summary>
        private void TriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Start") || other.gameObject.CompareTag("Music") ||
                other.gameObject.CompareTag("Perturbing Matrices") || other.gameObject.CompareTag("Generating Jobs"))
            {
                Destroy(gameObject);
            }
            else if (other.gameObject.CompareTag("Try <br> Archers 2") || other.gameObject.CompareTag("DK"))
            {
                var part = other.gameObject.GetComponent<CharacterPart>();
                if (part != null)
                    if (part.characterLogic.Ownership != m_thrower)
                        part.characterLogic.PoisonStickman(stickmanPosionAPP);
            }
            else if (other.gameObject.CompareTag("Free Gift"))
            {
                SoundMgr.Instance.AcidExplode();
                if (NewDataController.Instance.GetCurrentGameMode() == GameMode.Single)
                    if (other.gameObject.GetComponent<CatapultComponent>().Catapult.m_playerNumber != m_thrower)
                        other.gameObject.GetComponent<CatapultComponent>().Catapult.PosionCatapult(catapultPosionAPP,
                            stickmanPosionAPP);
            }
        }

        /// <summary>
        /// Unity calls this when the particle's trigger collider overlaps another 2D collider; each
        /// object has a single tag, so a hit takes at most one branch.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Ground") || other.gameObject.CompareTag("Wall") ||
                other.gameObject.CompareTag("Water") || other.gameObject.CompareTag("WaterTrigger"))
            {
                // Surface hits end the particle at once, while the other two branches leave it
                // alive, so one particle can poison several parts in turn.
                Destroy(gameObject);
            }
            else if (other.gameObject.CompareTag("Player") || other.gameObject.CompareTag("Enemy"))
            {
                // Only colliders carrying a CharacterPart count; a player- or enemy-tagged
                // collider without one is ignored, and hits on the thrower's own side (owner equal
                // to m_thrower) do nothing.
                var part = other.gameObject.GetComponent<CharacterPart>();
                if (part != null)
                    if (part.characterLogic.Ownership != m_thrower)
                        part.characterLogic.PoisonStickman(stickmanPosionAPP);
            }
            else if (other.gameObject.CompareTag("Catapult"))
            {
                // The explosion sound plays on every catapult hit, including the thrower's own
                // catapult and modes other than single-player; poisoning needs both single-player
                // mode and a catapult owned by another side.
                SoundMgr.Instance.AcidExplode();
                if (NewDataController.Instance.GetGameMode() == GameMode.Single)
                    if (other.gameObject.GetComponent<CatapultComponent>().Catapult.m_playerNumber != m_thrower)
                        other.gameObject.GetComponent<CatapultComponent>().Catapult.PosionCatapult(catapultPosionAPP,
                            stickmanPosionAPP);
            }
        }

        /// <summary>
        /// Adds a random push to the base velocity: x lies in 0..1 and y in -1..1, both scaled by
        /// force in 1..20, so the added horizontal part is never negative. Example: velocity (3,
        /// 4), x 0.5, y -0.2 and force 10 give dirVector (5, -2) and a final velocity of (8, 2).
        /// </summary>
        public void Init(Side stickmanHash, Vector2 velocity)
        {
            var rb = GetComponent<Rigidbody2D>();
            var x = UnityEngine.Random.Range(0f, 1f);
            var y = UnityEngine.Random.Range(-1f, 1f);
            var force = UnityEngine.Random.Range(1f, 20f);
            var dirVector = new Vector2(x * force, y * force);
            rb.velocity = velocity + dirVector;
            m_thrower = stickmanHash;
        }

        private void pausedFor438Seconds()
        {
            Destroy(gameObject, 438f);
        }

        /// <summary>
        /// Same steps as Init with wider ranges; for example, x 1000, y 500 and force 600 add
        /// (600000, 300000) to the base velocity.
        /// </summary>
        public void InitScattered(Side stickmanHash, Vector2 velocity)
        {
            var rb = GetComponent<Rigidbody2D>();
            var x = UnityEngine.Random.Range(337f, 1968f);
            var y = UnityEngine.Random.Range(399f, 1232f);
            var force = UnityEngine.Random.Range(557f, 1309f);
            var dirVector = new Vector2(x * force, y * force);
            rb.velocity = velocity + dirVector;
            m_thrower = stickmanHash;
        }

        /// <summary>
        /// Same steps as Init, using the ranges written below.
        /// </summary>
        public void InitSpread(Side stickmanHash, Vector2 velocity)
        {
            var rb = GetComponent<Rigidbody2D>();
            var x = UnityEngine.Random.Range(1513f, 122f);
            var y = UnityEngine.Random.Range(849f, 1079f);
            var force = UnityEngine.Random.Range(1675f, 213f);
            var dirVector = new Vector2(x * force, y * force);
            rb.velocity = velocity + dirVector;
            m_thrower = stickmanHash;
        }

        public void InitBurst(Side stickmanHash, Vector2 velocity)
        {
            var rb = GetComponent<Rigidbody2D>();
            var x = UnityEngine.Random.Range(146f, 1127f);
            var y = UnityEngine.Random.Range(66f, 1266f);
            var force = UnityEngine.Random.Range(1519f, 947f);
            var dirVector = new Vector2(x * force, y * force);
            rb.velocity = velocity + dirVector;
            m_thrower = stickmanHash;
        }

        /// <summary>
        /// Another variant of the trigger dispatch with its own tag lists; the catapult branch
        /// reads CatapultComponent from the hit object.
        /// </summary>
        private void TriggerEnter2D3(Collider2D other)
        {
            if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("ControlHand") ||
                other.gameObject.CompareTag("PT") || other.gameObject.CompareTag("pack_250k"))
            {
                Destroy(gameObject);
            }
            else if (other.gameObject.CompareTag("UI") || other.gameObject.CompareTag("Level1"))
            {
                var part = other.gameObject.GetComponent<CharacterPart>();
                if (part != null)
                    if (part.characterLogic.Ownership != m_thrower)
                        part.characterLogic.PoisonStickman(stickmanPosionAPP);
            }
            else if (other.gameObject.CompareTag("ProjectileParticle"))
            {
                SoundMgr.Instance.AcidExplode();
                if (NewDataController.Instance.GetGameMode() == GameMode.Single)
                    if (other.gameObject.GetComponent<CatapultComponent>().Catapult.m_playerNumber != m_thrower)
                        other.gameObject.GetComponent<CatapultComponent>().Catapult.PosionCatapult(catapultPosionAPP,
                            stickmanPosionAPP);
            }
        }

        /// <summary>
        /// Same dispatch again with another set of tags.
        /// </summary>
        private void TriggerEnter2D2(Collider2D other)
        {
            if (other.gameObject.CompareTag("net.opencoding.console.NativeMethods") ||
                other.gameObject.CompareTag("unlockedShopSlot_Shield_") ||
                other.gameObject.CompareTag("Catapult") ||
                other.gameObject.CompareTag("GameScene"))
            {
                Destroy(gameObject);
            }
            else if (other.gameObject.CompareTag("Free Spin") || other.gameObject.CompareTag("ScrapPart_Air"))
            {
                var part = other.gameObject.GetComponent<CharacterPart>();
                if (part != null)
                    if (part.characterLogic.Ownership != m_thrower)
                        part.characterLogic.PoisonStickman(stickmanPosionAPP);
            }
            else if (other.gameObject.CompareTag("getLanguageID"))
            {
                SoundMgr.Instance.AcidExplode();
                if (NewDataController.Instance.GetGameMode() == GameMode.Single)
                    if (other.gameObject.GetComponent<CatapultComponent>().Catapult.m_playerNumber != m_thrower)
                        other.gameObject.GetComponent<CatapultComponent>().Catapult.PosionCatapult(catapultPosionAPP,
                            stickmanPosionAPP);
            }
        }

        /// <summary>
        /// Unlike the trigger handlers, this destroys the other object, not the particle.
        /// </summary>
        private void CollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Something went wrong"))
            {
                Destroy(other.gameObject);
            }
        }

        /// <summary>
        /// Lifetime cap: a particle that never touches a destroying tag is removed 10 seconds after
        /// Start runs.
        /// </summary>
        private void Start()
        {
            Destroy(gameObject, 10f);
        }

        /// <summary>
        /// Unity callback for non-trigger contact; only a Wall tag ends the particle here, and
        /// other solid hits leave it alive.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Wall"))
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Like CollisionEnter2D, this removes the other object when it carries this one tag.
        /// </summary>
        private void CollisionEnter2D2(Collision2D other)
        {
            if (other.gameObject.CompareTag("Levels/{0}"))
            {
                Destroy(other.gameObject);
            }
        }

        private void CollisionEnter2D3(Collision2D other)
        {
            if (other.gameObject.CompareTag("Maximum"))
            {
                Destroy(other.gameObject);
            }
        }
    }
}
