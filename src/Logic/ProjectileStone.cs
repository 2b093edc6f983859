/*
 * A thrown stone projectile that, once shot, reacts to trigger contacts by tag. It damages
 * characters, catapults and towers, clashes with enemy projectiles, and breaks apart when it hits
 * hard enough. Each touched object's instance ID is recorded, so each trigger contact is handled
 * only once until Init clears the record. Every new contact also passes through ControlForce,
 * which turns the PointEffector2D on briefly; Update counts that window down and then switches the
 * effector off. DestroySprite is the shared breaking path, and it pools or destroys the object
 * depending on game mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	public class ProjectileStone : Projectile
	{
		public PointEffector2D effector;

		public Collider2D circleCollider;

		/// <summary>
		/// Seconds the effector stays on after a contact: ControlForce sets it to 0.1 and Update
		/// counts it down.
		/// </summary>
		private float intensityTimer;

		/// <summary>
		/// Number of contacts that may still switch the effector on. Shoot sets it to 5 and each
		/// ControlForce call subtracts 1. Own-catapult (Single mode), Projectile and ScrapPart
		/// contacts add 1 first, so they leave it unchanged.
		/// </summary>
		private float forceCounter;

		/// <summary>
		/// Instance IDs of game objects already handled by OnTriggerEnter2D since the last Init.
		/// </summary>
		private List<int> colliderHolder;

		/// <summary>
		/// Tag-to-case table built on first use and shared by all instances; Cannon and BossCannon
		/// map to the same case.
		/// </summary>
		private static Dictionary<string, int> tagSwitchMap;

		public override void Shoot(float force = 0f, bool flip = false)
		{
			// The base call gets zero force so the only impulse is the one computed below. The
			// circle collider is switched on half a second later.
			base.Shoot(0f, false);
			base.Invoke("EnablingCollider", 0.5f);
			this.forceCounter = 5f;
			// With zero force no impulse is applied and no shot is recorded, but isShot is still
			// set.
			if (this.body != null && force != 0f)
			{
				int i = -1;
				Vector2 v = ThrowCalculator.GetThrowForce(this.projectileSide, force, flip, i);
				this.body.AddForce(v, ForceMode2D.Impulse);
				StatisticsManager.instance.SaveProjectileFired(this.projectileRank);
			}
			this.isShot = true;
		}

		private void Hit(Collider2D other)
		{
			CharacterPart component = other.GetComponent<CharacterPart>();
			if (!(component != null))
			{
				return;
			}
			if (this.AIDataProcessing(component))
			{
				return;
			}
			if (component.characterLogic.Ownership == this.projectileSide)
			{
				return;
			}

			component.HelmetHitEffect();
			// Damage is the current speed scaled by type and hit location. For example, Steel at
			// speed 5 hitting a centre part gives 5 * 4 * 3 = 60.
			float num = this.body.velocity.magnitude;

			switch (this.projectileType)
			{
			default:
				break;
			case ProjectileType.StoneThorns:
				num *= 2f;
				break;
			case ProjectileType.Steel:
				num *= 4f;
				break;
			}
			if (component.IsCenter)
			{
				num *= 3f;
			}
			component.characterLogic.UnitHit(num);
			this.CenterHit(component.characterLogic.animationController.mCurrentAnimation);
		}

		public override void Update()
		{
			base.Update();
			// While the timer is positive the effector stays on. Once it runs out, or if the
			// effector was already off, it is disabled every frame.
			if (this.intensityTimer > 0f && this.effector.enabled)
			{
				this.intensityTimer -= Time.deltaTime;
				return;
			}
			this.effector.enabled = false;
		}

		private void CrystalHit(Collider2D other)
		{
			if (this.projectileSide == Side.AI)
			{
				return;
			}
			// Only non-AI stones react. A non-Steel stone faster than 7 breaks, and any type
			// faster than 7 then also triggers OnCannonHit.
			if (this.projectileType != ProjectileType.Steel && this.body.velocity.magnitude > 7f)
			{
				this.DestroySprite();
			}
			if (this.body.velocity.magnitude > 7f)
			{
				this.OnCannonHit(other, 0f);
			}
		}

		public void Connect()
		{
			this.circleCollider.enabled = false;
		}

		protected override void Awake()
		{
			base.Awake();
			this.intensityTimer = 0f;
			this.effector.enabled = false;
			this.colliderHolder = new List<int>();
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (NewDataController.Instance.GetGameMode() == GameMode.Tutorial)
			{
				return;
			}
			// Repeated trigger entries from the same object are ignored until Init clears the
			// list.
			if (this.colliderHolder.Contains(other.gameObject.GetInstanceID()))
			{
				return;
			}
			this.colliderHolder.Add(other.gameObject.GetInstanceID());
			string text = other.gameObject.tag;
			if (text != null)
			{
				if (ProjectileStone.tagSwitchMap == null)
				{
					Dictionary<string, int> d = new Dictionary<string, int>(7);
					d.Add("Projectile", 0);
					d.Add("Catapult", 1);
					d.Add("Player", 2);
					d.Add("Enemy", 3);
					d.Add("TowerPart", 4);
					d.Add("Cannon", 5);
					d.Add("BossCannon", 5);
					ProjectileStone.tagSwitchMap = d;
				}
				int num;
				if (ProjectileStone.tagSwitchMap.TryGetValue(text, out num))
				{
					switch (num)
					{
					case 0:
						// An invisible projectile is ignored; otherwise the circle collider is
						// re-enabled before the clash is resolved.
						if (!other.GetComponent<Projectile>().isInvisible)
						{
							this.circleCollider.enabled = true;
							this.ProjectileHit(other);
						}
						break;
					case 1:
						this.CatapultHit(other);
						break;
					case 2:
						this.Hit(other);
						break;
					case 3:
						this.Hit(other);
						break;
					case 4:
						this.TeamTowerHit(other);
						// On tower contact, a visible non-Steel stone faster than 3 breaks after
						// dealing damage.
						if (this.projectileType != ProjectileType.Steel && this.body.velocity.magnitude > 3f && !this.isInvisible)
						{
							this.DestroySprite();
						}
						break;
					case 5:
						this.CrystalHit(other);
						break;
					}
				}
			}
			// Runs for every new contact, including tags with no entry in the table.
			this.ControlForce(other);
		}

		public override void ReturnToPool(bool isOpened = false)
		{
			base.ReturnToPool(isOpened);
			this.effector.enabled = false;
		}

		public override void IsVisible()
		{
			if (this.isInvisible)
			{
				GameExtensions.SetChildSpritesVisible(base.transform, true);
			}
		}

		private void ControlForce(Collider2D other)
		{
			// Only a dynamic body with budget left can switch the effector on. For example, five
			// contacts with unlisted tags after Shoot bring the counter from 5 to 0, and each of
			// them opens a 0.1 second effector window.
			if (this.body.bodyType == RigidbodyType2D.Dynamic && this.forceCounter > 0f)
			{
				if (other.gameObject.CompareTag("Catapult") && NewDataController.Instance.GetGameMode() == GameMode.Single && other.GetComponent<CatapultComponent>().Catapult.gfx == this.projectileSide)
				{
					this.forceCounter += 1f;
				}
				if (other.gameObject.CompareTag("Projectile"))
				{
					this.forceCounter += 1f;
				}
				if (other.gameObject.CompareTag("ScrapPart"))
				{
					this.forceCounter += 1f;
				}
				this.forceCounter -= 1f;
				this.effector.enabled = true;
				this.intensityTimer = 0.1f;
			}
		}

		public override void IsInVisible()
		{
			if (this.isInvisible)
			{
				return;
			}
			this.spriteRenderer.enabled = false;
		}

		public void DisableCollider()
		{
			this.circleCollider.enabled = false;
		}

		public void DestroySprite()
		{
			// The destroyed flag stops a second break, and Steel never breaks.
			if (this.destroyed || this.projectileType == ProjectileType.Steel)
			{
				return;
			}
			this.destroyed = true;
			SoundMgr.Instance.StoneBreak();
			base.transform.parent = null;
			// In Single mode the stone returns to the pool. In other modes, non-Stone types are
			// destroyed after 4 seconds and plain Stone is left in place.
			if (NewDataController.Instance.GetGameMode() == GameMode.Single)
			{
				this.ReturnToPool(true);
			}
			else if (this.projectileType != ProjectileType.Stone)
			{
				UnityEngine.Object.Destroy(base.gameObject, 4f);
			}
			// In a Single-mode game scene, a fragment is spawned at the current position with the
			// current velocity, and this object is destroyed.
			if (NewDataController.Instance.GetGameMode() == GameMode.Single && SELNONO_ScenesLoader.instance.IsGameScene())
			{
				GameObject fragmentFromPool = IngameShop.Instance.GetFragmentFromPool(this.projectileType);
				fragmentFromPool.GetComponent<DestroyedProjectilePart>().ActivateDestroyedPart(base.transform.position, this.body.velocity);
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		private void CatapultHit(Collider2D other)
		{
			if (NewDataController.Instance.GetGameMode() == GameMode.Tutorial || NewDataController.Instance.GetGameMode() == GameMode.Single)
			{
				CatapultComponent component = other.GetComponent<CatapultComponent>();
				// Only enemy catapults take damage, and only in Tutorial or Single mode.
				if (component != null && component.Catapult != null && component.Catapult.gfx != this.projectileSide)
				{
					float num = 0f;
					num = this.GetDamageByProjectileType();
					component.ComponentHit(num, null, new Vector3?(this.body.position), new Vector2?(this.body.velocity));
				}
			}
		}

		public void EnablingCollider()
		{
			this.circleCollider.enabled = true;
		}

		public void ProjectileHit(Collider2D other)
		{
			Projectile component = other.gameObject.GetComponent<Projectile>();
			if (component.GetComponent<Rigidbody2D>() == null)
			{
				return;
			}
			// Only dynamic projectiles from the other side count. Stone breaks against Stone,
			// StoneThorns or Steel; StoneThorns breaks against StoneThorns or Steel; Steel never
			// breaks here.
			if (component.projectileSide != this.projectileSide && component.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
			{
				this.SnitchAttack(component);
				if (this.projectileType == ProjectileType.Stone)
				{
					if (component.projectileType == ProjectileType.Stone || component.projectileType == ProjectileType.StoneThorns || component.projectileType == ProjectileType.Steel)
					{
						this.DestroySprite();
						return;
					}
				}
				if (this.projectileType == ProjectileType.StoneThorns && (component.projectileType == ProjectileType.StoneThorns || component.projectileType == ProjectileType.Steel))
				{
					this.DestroySprite();
				}
			}
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			// Any exception raised while handling the collision is caught and discarded, so the
			// remaining checks for that collision are skipped.
			try
			{
				this.RestoreShield(collision);
				if (NewDataController.Instance.GetGameMode() == GameMode.Tutorial && collision.gameObject.CompareTag("Projectile"))
				{
					Physics2D.IgnoreCollision(collision.gameObject.GetComponent<Collider2D>(), base.GetComponent<Collider2D>());
				}
				if (collision.gameObject.CompareTag("Ground"))
				{
					// Ground breaks the stone only above relative speed 4 and when a contact point
					// exists.
					if (collision.relativeVelocity.magnitude > 4f)
					{
						SoundMgr.Instance.StoneSplash();
						if (collision.contacts.Length > 0)
						{
							if (ParticleManager.Instance != null)
							{
								ParticleManager.Instance.ShowParticle(ParticleType.Ground, collision.contacts[0].point, Quaternion.identity, null);
							}
							this.DestroySprite();
						}
					}
				}
				// Collisions with characters of the same side are ignored from then on.
				if (collision.gameObject.CompareTag("Player") && collision.gameObject.GetComponent<CharacterPart>().characterLogic.Ownership == this.projectileSide)
				{
					Physics2D.IgnoreCollision(collision.gameObject.GetComponent<Collider2D>(), base.GetComponent<Collider2D>());
				}
				if (collision.gameObject.CompareTag("Catapult"))
				{
					if (NewDataController.Instance.GetGameMode() == GameMode.Single || NewDataController.Instance.GetGameMode() == GameMode.Tutorial)
					{
						if (collision.gameObject.GetComponent<CatapultComponent>().Catapult.gfx == this.projectileSide)
						{
							Physics2D.IgnoreCollision(collision.gameObject.GetComponent<Collider2D>(), base.GetComponent<Collider2D>());
						}
					}
				}
				if (collision.gameObject.CompareTag("ScrapPart") || collision.gameObject.CompareTag("ScrapPart_Air"))
				{
					this.OnTrapDetected(collision, new Action(this.DestroySprite));
				}
			}
			catch (Exception)
			{
			}
		}

		public override void Init(Transform owner, CatapultLogic catapultLogic, bool invisible = false)
		{
			// Resets colliders, effector and recorded contacts so a pooled stone starts fresh
			// before the base setup runs.
			this.effector.enabled = false;
			this.circleCollider.enabled = false;
			this.colliderHolder.Clear();
			base.Init(owner, catapultLogic, invisible);
		}

		private void TeamTowerHit(Collider2D other)
		{
			if (other.gameObject.CompareTag("TowerPart"))
			{
				TowerComponent component = other.gameObject.GetComponent<TowerComponent>();
				// Player1 stones deal no tower damage. The collide flag limits damage to one hit,
				// and only above speed 3.
				if (this.projectileSide != Side.Player1)
				{
					float num = this.body.velocity.magnitude;
					if (num > 3f && !this.collide)
					{
						component.TowerHitSound();
						component.DealDamage(num, base.transform.position, true);
						this.collide = true;
					}
				}
			}
		}
	}
}
