using UnityEngine;

namespace Logic
{
	/// <summary>
	/// A shot that explodes: the player's bombs, the kamikaze boats' bombs, the submarines' missiles,
	/// the bosses' shells and the water mines. The blast itself is a ProjectileExplosion made from
	/// explosionPrefab.
	/// </summary>
	public class ProjectileBomb : Projectile
	{
		public GameObject explosionPrefab;
		public GameObject fireParticle;
		public AudioSource fuseSound;
		public Animator upAnim;
		public ControlSchemeProjectiles controlSchemeProjectile;

		/// <summary>
		/// A bomb that must stay silent (the water mines): no fuse sound.
		/// </summary>
		public bool fragPlanetShutUp;
		public bool isStuckInWhirlpool;
		public bool isUnderWater;

		/// <summary>
		/// The bomb's collider; a bomb whose collider was switched off (out of play) blows up
		/// harmlessly.
		/// </summary>
		internal Collider2D ign;

		/// <summary>
		/// The water mine upgrade this bomb belongs to, if any.
		/// </summary>
		internal UpgradeWaterMine waterMineUpgrade;

		protected override void Awake()
		{
			base.Awake();
			ign = GetComponent<Collider2D>();
			waterMineUpgrade = GetComponent<UpgradeWaterMine>();
		}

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
			RegisterBombSound();
		}

		public override void InitEnemyProjectile(bool launched, int cannonType)
		{
			base.InitEnemyProjectile(launched, cannonType);
			if (launched)
			{
				RegisterBombSound();
			}
		}

		public void InitWaterMine(bool isImmortal)
		{
			projectileKind = ProjectileKind.WaterMine;
			projectileSide = Side.Player1;
			// A laid mine is in play: it goes off on the first ship that touches it.
			isShot = true;
			// A mine hurts ships by its blast, not by touching them.
			is_immortal = isImmortal;
			waterMineUpgrade = GetComponent<UpgradeWaterMine>();
		}

		public void EnablingCollider()
		{
			colliderEnabled = true;
		}

		public void ToggleIsUnderWater(bool underWater)
		{
			isUnderWater = underWater;
		}

		public void ToggleCollidersForWhirlpool(bool enableColliders)
		{
			colliderEnabled = enableColliders;
		}

		/// <summary>
		/// A kamikaze boat lets its bomb go: it falls free of the boat.
		/// </summary>
		public void DropKamikadzeBomb()
		{
			base.transform.parent = null;
			isShot = true;
			flyingBody = body;
			if (body != null)
			{
				body.bodyType = RigidbodyType2D.Dynamic;
			}
			colliderEnabled = true;
		}

		public void RegisterBombSound()
		{
			if (fuseSound != null && !fragPlanetShutUp)
			{
				fuseSound.Play();
			}
		}

		public void UnregisterBombSound()
		{
			if (fuseSound != null)
			{
				fuseSound.Stop();
			}
		}

		public void DisableFireSoundAndParticle()
		{
			UnregisterBombSound();
			if (fireParticle != null)
			{
				fireParticle.SetActive(false);
			}
			DisableParticles(null);
		}

		/// <summary>
		/// Blows the bomb up once: the blast damages and pushes what is in its radius, then the bomb
		/// itself is gone. center puts the blast at the middle of the boat carrying the bomb.
		/// </summary>
		public void Explode(bool isBodyCollision = false, bool center = false)
		{
			if (isExploded)
			{
				return;
			}
			isExploded = true;
			DisableFireSoundAndParticle();
			Vector3 position = base.transform.position;
			if (center && base.transform.parent != null)
			{
				position = base.transform.parent.position;
			}
			if (explosionPrefab != null)
			{
				GameObject blast = Instantiate(explosionPrefab, position, Quaternion.identity);
				ProjectileExplosion explosion = blast.GetComponent<ProjectileExplosion>();
				if (explosion != null)
				{
					explosion.Init(this, projectileKind == ProjectileKind.KamikadzeBomb);
				}
				Destroy(blast, 2f);
			}
			ToggleSpriteRenderer(false);
			ReturnToPool(true);
		}

		/// <summary>
		/// A flying bomb goes off on the first solid thing it meets that is not of its own side; a
		/// water mine only on ships.
		/// </summary>
		private void OnCollisionEnter2D(Collision2D collision)
		{
			if (!isShot || isExploded || projectileKind == ProjectileKind.KamikadzeBomb)
			{
				return;
			}
			GameObject other = collision.gameObject;
			if (projectileKind == ProjectileKind.WaterMine)
			{
				if (other.CompareTag("ScrapPart") || other.CompareTag("ScrapPart_Air") || other.CompareTag("Kamikadze"))
				{
					Explode(false, false);
				}
				return;
			}
			if (other.CompareTag("Projectile") || other.CompareTag("ProjectileParticle") || other.CompareTag("CatapultParticle"))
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
			if (other.CompareTag("Player") && projectileSide != Side.AI)
			{
				return;
			}
			Explode(false, false);
		}

		/// <summary>
		/// A bomb that falls into the water goes out; one laid under water (a water mine) lives there.
		/// </summary>
		public override void WaterHit()
		{
			if (isUnderWater)
			{
				return;
			}
			DisableFireSoundAndParticle();
			base.WaterHit();
		}

		private void OnDisable()
		{
			UnregisterBombSound();
		}
	}
}
