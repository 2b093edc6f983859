using UnityEngine;

namespace Logic
{
	/// <summary>
	/// A burning stone: on impact it breaks into burning debris (FireDebris) that sets ships and
	/// stickmen alight.
	/// </summary>
	public class ProjectileFire : Projectile
	{
		public GameObject fireParticle;
		public AudioSource fireSound;

		/// <summary>
		/// A holder with a FireDebris child, as FireDebris expects.
		/// </summary>
		public GameObject fireDebrisPrefab;
		public int debrisCount = 3;

		public override void Init(Transform owner, CatapultLogic catapultLogic, bool invisible = false)
		{
			base.Init(owner, catapultLogic, invisible);
			if (fireParticle != null)
			{
				fireParticle.SetActive(true);
			}
		}

		public override void Shoot(float force = 0f, bool flip = false)
		{
			base.Shoot(force, flip);
			if (fireSound != null)
			{
				fireSound.Play();
			}
		}

		public void DisableFireSoundAndParticle()
		{
			if (fireSound != null)
			{
				fireSound.Stop();
			}
			if (fireParticle != null)
			{
				fireParticle.SetActive(false);
			}
			DisableParticles(null);
		}

		/// <summary>
		/// Scatters the burning debris with part of the stone's speed, then the stone is gone.
		/// </summary>
		public void Burn()
		{
			if (destroyed)
			{
				return;
			}
			destroyed = true;
			DisableFireSoundAndParticle();
			Vector2 velocity = body != null ? body.velocity * 0.3f : Vector2.zero;
			if (fireDebrisPrefab != null)
			{
				for (int i = 0; i < debrisCount; i++)
				{
					GameObject debris = Instantiate(fireDebrisPrefab, base.transform.position, Quaternion.identity);
					FireDebris fire = debris.GetComponentInChildren<FireDebris>();
					if (fire != null)
					{
						fire.Init(velocity);
					}
				}
			}
			ReturnToPool(true);
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			if (!isShot || destroyed)
			{
				return;
			}
			GameObject other = collision.gameObject;
			if (other.CompareTag("Projectile") || other.CompareTag("ProjectileParticle"))
			{
				return;
			}
			if (other.CompareTag("Catapult"))
			{
				CatapultComponent part = other.GetComponent<CatapultComponent>();
				if (part != null && part.Catapult != null && part.Catapult.gfx == projectileSide)
				{
					return;
				}
			}
			Burn();
		}

		public override void WaterHit()
		{
			DisableFireSoundAndParticle();
			base.WaterHit();
		}
	}
}
