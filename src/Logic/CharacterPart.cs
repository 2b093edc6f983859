using UnityEngine;

namespace Logic
{
    /// <summary>
    /// One collider of a stickman's body. Projectiles, arrows, fire and acid that hit it reach the
    /// character it belongs to through characterLogic.
    /// </summary>
    public class CharacterPart : MonoBehaviour
    {
        public CharacterLogic characterLogic;

        /// <summary>
        /// The part's second collider; an object that hits the part stops colliding with it too.
        /// </summary>
        public Collider2D other;

        /// <summary>
        /// A front part drawn over the character's weapon, hidden while the weapon is shown.
        /// </summary>
        public bool gamePlayObject;

        /// <summary>
        /// The centre of the body: stones deal triple damage here.
        /// </summary>
        public bool IsCenter;

        /// <summary>
        /// A part of the body itself, not of its gear.
        /// </summary>
        public bool ItsBodyPart;

        /// <summary>
        /// A part that marks its character as visible when it comes out past a wall.
        /// </summary>
        public bool marksCharacterVisible;

        private void Awake()
        {
            if (characterLogic == null)
                characterLogic = GetComponentInParent<CharacterLogic>();
        }

        public void HelmetHitEffect()
        {
            SoundMgr.Instance.HelmetHit();
            ParticleManager.Instance.ShowParticle(ParticleType.Metal, transform.position, Quaternion.identity);
        }
    }
}
