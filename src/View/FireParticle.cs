/*
 * Damages the ship scrap it is attached to while lit, and handles putting the fire out. Start
 * caches the collider, child particle systems and audio source, registers the audio with SoundMgr
 * and turns the collider off. Init binds the scrap once. Each frame, Update passes damage scaled
 * by frame time to the scrap's module. DisableFire and SetEnabled flip isDisabled, which keeps
 * sound registration and unregistration paired, and OnDestroy unregisters only a fire that is
 * still lit.
 */
using View;
using UnityEngine;
using Logic;

namespace View
{
    public class FireParticle : MonoBehaviour
    {
        public float fireDamagePerSecond = 10f;

        /// <summary>
        /// True once put out; it stops DisableFire from repeating and tells OnDestroy the sound is
        /// already unregistered.
        /// </summary>
        private bool isDisabled;

        private AudioSource audioSource;

        private Collider2D fireCollider;

        private ParticleSystem[] particleSystems;

        private ShipScrap scrap;

        private void UnregisterSound()
        {
            Logic.SoundMgr.Instance.UnregisterFireDebris(audioSource);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Water"))
            {
                DisableFire(true);
            }
        }

        private void OnDestroy()
        {
            if (!isDisabled)
            {
                UnregisterSound();
            }
        }

        private void ApplyFireDamage()
        {
            if (scrap != null)
            {
                if (scrap.IsAttached)
                {
                    // At 10 per second and a 0.02 second frame, this passes 0.2; detached or
                    // unbound scrap takes no damage.
                    scrap.module.PartsDestructionOverTime(scrap, fireDamagePerSecond * Time.deltaTime);
                }
            }
        }

        private void Update()
        {
            ApplyFireDamage();
        }

        private void ScheduleDelayedSetup(bool enabled)
        {
            if (!enabled)
            {
                return;
            }

            // Runs the named method on this component after 0.05 seconds; with the ship flag off,
            // nothing is scheduled.
            Invoke("ˡ˱ˏ˭˔ˁˠ", 0.05f);
        }

        public void DisableFire(bool destroy = false)
        {
            if (isDisabled)
            {
                return;
            }

            UnregisterSound();
            GameExtensions.StopParticles(gameObject);
            if (audioSource != null)
            {
                audioSource.Stop();
                audioSource.enabled = false;
            }

            DisableCollider();
            isDisabled = true;
            // Destruction comes after isDisabled is set, so OnDestroy skips a second
            // unregistration.
            if (destroy)
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            fireCollider = GetComponent<Collider2D>();
            particleSystems = GetComponentsInChildren<ParticleSystem>();
            audioSource = gameObject.GetComponent<AudioSource>();
            Logic.SoundMgr.Instance.RegisterFireDebris(audioSource);
            // When debris sounds are not allowed, the audio stays registered but disabled.
            if (!Logic.SoundMgr.Instance.CanPlayDebrisSounds())
            {
                audioSource.enabled = false;
            }

            DisableCollider();
        }

        /// <summary>
        /// Off puts the fire out as DisableFire does; on lights a fire that was put out again.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            if (!enabled)
            {
                DisableFire();
                return;
            }

            // An already lit fire returns here, so its sound is not registered twice.
            if (!isDisabled)
            {
                return;
            }

            isDisabled = false;
            Logic.SoundMgr.Instance.RegisterFireDebris(audioSource);
            if (audioSource != null)
            {
                audioSource.enabled = Logic.SoundMgr.Instance.CanPlayDebrisSounds();
            }

            // This is still null if Start has not yet run; the collider is left off when
            // relighting.
            if (particleSystems != null)
            {
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    particleSystems[i].Play();
                }
            }
        }

        public void SetFireDamagePerSecond(float damagePerSecond)
        {
            fireDamagePerSecond = damagePerSecond;
        }

        public void DisableCollider()
        {
            if (fireCollider != null)
            {
                fireCollider.enabled = false;
            }
        }

        public void Init(ShipScrap shipScrap)
        {
            // Only the first call binds a scrap, and the passed scrap must have a module and ship
            // because their properties are read.
            if (scrap != null)
            {
                return;
            }

            scrap = shipScrap;
            ScheduleDelayedSetup(scrap.module.Ship.Properties.DelayFireEffects);
        }
    }
}
