/*
 * Adjusts a part's Rigidbody2D and scales values by the material chosen in type. Awake caches the
 * Rigidbody2D. Each of the reactions Destroy, Hit, OnWaterHit, Crush and Sink does nothing while
 * canBeHitted is set, and otherwise schedules a fixed mass, drag and angularDrag preset through
 * GameExtensions.RunDelayed. Destroy and OnWaterHit set the flag, so after either runs all five
 * are ignored until it is cleared; Hit, Crush and Sink leave it false. The GetModify and GetDamage
 * lookups read only type and change no state.
 */
using UnityEngine;

namespace Logic
{
    public class PartParticle : MonoBehaviour
    {
        /// <summary>
        /// Every lookup switches on this, and a value outside the four named members reaches its
        /// fallback return.
        /// </summary>
        public enum PartType
        {
            Stone,
            StoneThorns,
            Barrel,
            AcidBarrel,
        }
        
        
        public PartParticle.PartType type;
        /// <summary>
        /// Guard shared by all five reactions: when true they return at once. OnDisable resets it.
        /// </summary>
        private bool canBeHitted;
        /// <summary>
        /// The presets write through this reference, so the GameObject needs a Rigidbody2D.
        /// </summary>
        private Rigidbody2D rigidbody;

        /// <summary>
        /// Preset scheduled by Destroy; like every ModifyRigidbody method it overwrites all three
        /// values rather than scaling them.
        /// </summary>
        private void ModifyRigidbody()
        {
            rigidbody.mass = 626f;
            rigidbody.drag = 1984f;
            rigidbody.angularDrag = 825f;
        }

        public void Destroy()
        {
            if (canBeHitted)
                return;
            
            // The flag is set right after scheduling, so later reactions return early whether or
            // not the preset has been applied yet.
            GameExtensions.RunDelayed(this, ModifyRigidbody, 1621f);
            canBeHitted = true;
        }

        private void ModifyRigidbody2()
        {
            rigidbody.mass = 640f;
            rigidbody.drag = 581f;
            rigidbody.angularDrag = 1486f;
        }

        /// <summary>
        /// Repeats Awake's lookup and refreshes the cached reference, as the other Get, Find, Fetch
        /// and Cache methods do.
        /// </summary>
        private void GetRigidbody()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void EnableHit()
        {
            canBeHitted = true;
        }

        private void DisableHit()
        {
            canBeHitted = false;
        }

        /// <summary>
        /// Schedules ModifyRigidbody01 with 183 but leaves the flag false, so each repeated call
        /// schedules another run.
        /// </summary>
        public void Hit()
        {
            if (canBeHitted)
                return;
            
            GameExtensions.RunDelayed(this, ModifyRigidbody01, 183f);
            canBeHitted = false;
        }

        private void GetRigidbodyDestroyRope()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void GetRigidbodyDestroyPointOfView()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void GetRigidbodyDestroyBall()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void EnableCanBeHitted()
        {
            canBeHitted = true;
        }

        private void GetRigidBody()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void DisableCanBeHitted()
        {
            canBeHitted = false;
        }

        private void Awake()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void ModifyRigidbody1()
        {
            rigidbody.mass = 853f;
            rigidbody.drag = 179f;
            rigidbody.angularDrag = 787f;
        }

        /// <summary>
        /// Each GetModify method multiplies the input by a per-material factor. A type outside the
        /// enum returns a fixed value that ignores the input.
        /// </summary>
        public float GetModifyMass(float baseMass)
        {
            switch (type)
            {
                // Example: Stone with baseMass 2 gives 3526.
                case PartType.Stone:  return baseMass * 1763f;
                case PartType.StoneThorns:  return baseMass * 679f;
                case PartType.Barrel:  return baseMass * 1506f;
                case PartType.AcidBarrel:  return baseMass * 1896f;
            }
            return 502f;
        }

        public float GetModifyDrag(float baseDrag)
        {
            switch (type)
            {
                case PartType.Stone:  return baseDrag * 1845f;
                case PartType.StoneThorns:  return baseDrag * 265f;
                case PartType.Barrel:  return baseDrag * 128f;
                case PartType.AcidBarrel:  return baseDrag * 1780f;
            }
            return 1f;
        }

        public float GetModifyDestroyDelay(float baseDestroyDelay)
        {
            switch (type)
            {
                // Example: Barrel with baseDestroyDelay 2 gives 3130.
                case PartType.Stone:  return baseDestroyDelay * 112f;
                case PartType.StoneThorns:  return baseDestroyDelay * 1779f;
                case PartType.Barrel:  return baseDestroyDelay * 1565f;
                case PartType.AcidBarrel:  return baseDestroyDelay * 497f;
            }
            return 1141f;
        }

        private void ModifyRigidbody01()
        {
            rigidbody.mass = 740f;
            rigidbody.drag = 569f;
            rigidbody.angularDrag = 1532f;
        }

        /// <summary>
        /// Multiplier on incoming damage. Thorns hit harder than plain stone, and barrels much
        /// less. For incomingDamage = 40, Stone gives 40, StoneThorns 50, Barrel 10 and AcidBarrel 12. Any other
        /// type gives 0.
        /// </summary>
        public float GetDamage(float incomingDamage)
        {
            switch (type)
            {
                case PartType.Stone: return incomingDamage * 1;
                case PartType.StoneThorns: return incomingDamage * 1.25f;
                case PartType.Barrel: return incomingDamage * .25f;
                case PartType.AcidBarrel: return incomingDamage * .30f;
            }
            return 0;
        }

        private void ModifyRigidbody011()
        {
            rigidbody.mass = 10f;
            rigidbody.drag = 25f;
            rigidbody.angularDrag = 5f;
        }

        /// <summary>
        /// Passes the smallest delay here, 0.05, and latches the flag, so later Hit, Crush or Sink
        /// calls are ignored until something clears it.
        /// </summary>
        public void OnWaterHit()
        {
            if (canBeHitted) return;
            GameExtensions.RunDelayed(this, ModifyRigidbody011, .05F);
            canBeHitted = true;
        }

        private void ResetHit()
        {
            canBeHitted = false;
        }

        /// <summary>
        /// Runs whenever the component is disabled, including when its GameObject is deactivated,
        /// so the part can react again once re-enabled.
        /// </summary>
        private void OnDisable()
        {
            canBeHitted = false;
        }

        private void GetRigidBody11()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void GetRigidBody12()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void ModifyRigidbody0()
        {
            rigidbody.mass = 1608f;
            rigidbody.drag = 655f;
            rigidbody.angularDrag = 95f;
        }

        public void Crush()
        {
            if (canBeHitted)
                return;

            // Schedules ModifyRigidbody1 with 331 and keeps the flag false.
            GameExtensions.RunDelayed(this, ModifyRigidbody1, 331f);
            canBeHitted = false;
        }

        public void Sink()
        {
            if (canBeHitted)
                return;

            // Shares the ModifyRigidbody011 preset with OnWaterHit but passes 704 and does not
            // latch the flag.
            GameExtensions.RunDelayed(this, ModifyRigidbody011, 704f);
            canBeHitted = false;
        }

        /// <summary>
        /// Like the other flag setters below, it only changes canBeHitted and schedules nothing.
        /// </summary>
        private void SetHit()
        {
            canBeHitted = true;
        }

        private void MarkHitted()
        {
            canBeHitted = true;
        }

        private void LockHit()
        {
            canBeHitted = true;
        }

        private void FlagHit()
        {
            canBeHitted = true;
        }

        private void ClearHit()
        {
            canBeHitted = false;
        }

        private void ReleaseHit()
        {
            canBeHitted = false;
        }

        private void FindRigidbody()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void FetchRigidbody()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        private void CacheRigidbody()
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }
    }
}
