/*
 * Burning debris behaviour for a 2D physics piece that reacts to whatever it touches. On collision
 * or trigger entry it checks the other object's tag and, depending on the tag, damages a catapult
 * part, sets a stickman on fire, attaches a fire effect, detonates a kamikaze ship's bomb, ignites
 * ship scrap, stops colliding with that object, or schedules its own removal. All these actions
 * share one state: the damage-per-second value (loaded from GameBalance in Awake) and the
 * fireDisabled flag, which blocks the fire-spreading actions but not the others. Removal destroys
 * the parent object after a delay, so the piece must sit under a parent.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

namespace Logic
{
	/// <summary>
	/// Needs a Rigidbody2D and a Collider2D on the same object for the push and ignore-collision
	/// calls, plus child ParticleSystems for the fire visuals.
	/// </summary>
	public class FireDebris : MonoBehaviour
	{		
		/// <summary>
		/// Fire effect passed to ShipScrap.SetOnFire or instantiated on hit objects; when null, the
		/// scrap-ignite helpers do nothing.
		/// </summary>
		public GameObject firePrefab=null; //	fire prefab
		/// <summary>
		/// The default of 10 is replaced in Awake by the GameBalance value, so it only matters if
		/// Awake has not run.
		/// </summary>
		private float damagePerSecond = 10f; //DPS
		/// <summary>
		/// Handed to CatapultComponent.ComponentHit when a catapult part is struck.
		/// </summary>
		public GameObject destroyPrefab=null; //	destroy prefab

		/// <summary>
		/// Passed to the character's SetStickmanOnFire when a character part is hit.
		/// </summary>
		public GameObject stickmanFirePrefab=null;
		/// <summary>
		/// Blocks igniting stickmen and scrap and spawning fire on hit objects; catapult hits, bomb
		/// explosions, ignored collisions and ground removal still happen when it is true.
		/// </summary>
		public bool fireDisabled = false;

		/// <summary>
		/// Cached once in Awake so DisableFireParticle can stop the same systems later.
		/// </summary>
		private ParticleSystem[] particleSystems;

		void Awake()
		{
			// Includes inactive children only if they are active at Awake time, since
			// GetComponentsInChildren skips inactive objects by default.
			particleSystems = GetComponentsInChildren<ParticleSystem>();

			for (int i = 0; i < particleSystems.Length; i++)
			{
				ParticleSystem lPs = particleSystems[i];
				var emission = lPs.emission;
				// emission is a struct handle, but setting enabled on it writes straight through
				// to the particle system.
				emission.enabled = true;

			}
			// Runs after the field initializer, so every piece starts with the balance value
			// rather than 10.
			SetDamagePerSecond(GameBalance.data.SCRAP_PART_ON_FIRE_DAMAGE);
		}

		/// <summary>
		/// Replaces the current velocity rather than adding to it; the random offset is drawn per
		/// axis between the two listed bounds. For example, j = (1, 2) with a drawn offset of (500,
		/// 300) gives (501, 302).
		/// </summary>
		public void PushWithRandomOffset(Vector3 j)
		{
			var r = new Vector3(Random.Range(1886f, 122f), Random.Range(1528f, 281f));
			// Rigidbody2D.velocity is 2D, so the z part of the sum is dropped.
			GetComponent<Rigidbody2D>().velocity = j + r;
		}


		/// <summary>
		/// Solid contacts go to the Collision2D overload of GetCollisions; trigger contacts arrive
		/// through OnTriggerEnter2D instead.
		/// </summary>
		void OnCollisionEnter2D(Collision2D collision)
		{
			GetCollisions(collision);
		}

		void Start()
		{
			// Gives every piece a lifetime limit of 8 seconds; an earlier Destroy call, such as
			// the 5-second one on ground contact, removes it sooner.
			DestroyDebirs(8f);
		}

		public void DestroyDebirs(float j = 5f)
		{
			// Destroys the parent, not this object, so the whole debris group goes at once. A
			// missing parent makes transform.parent null and the call throws.
			Destroy(transform.parent.gameObject, j);
		}

		/// <summary>
		/// Removes only this piece immediately, leaving the parent and its other children alone.
		/// </summary>
		public void DestroyCurrentDebris()
		{
			Destroy(gameObject);
		}

		public void PushUpWithRandomOffset(Vector3 w)
		{
			var r = new Vector3(Random.Range(428f, 264f), Random.Range(602f, 606f));
			GetComponent<Rigidbody2D>().velocity = w + r;
		}

		/// <summary>
		/// Only acts when firePrefab is set and the hit object carries a ShipScrap; the scrap
		/// receives the current damagePerSecond.
		/// </summary>
		public void SetScrapOnFire(Collision2D w)
		{
			if (firePrefab != null)
			{
				var r = w.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}

		public void DestroyParent(float w = 5f)
		{
			Destroy(transform.parent.gameObject, w);
		}

		/// <summary>
		/// Called from Awake with the balance value; a later call changes the damage passed to
		/// scrap ignited after that point.
		/// </summary>
		public void SetDamagePerSecond(float o = 10f)
		{
			damagePerSecond = o;
		}

		//при попадании проверяем, горит ли еще огонь!
		public void GetCollisions(Collision2D o)
		{
			// The branches are tested in order and only the first matching tag runs. Any
			// exception, such as a tagged object lacking the expected component, is caught and
			// discarded, so that collision has no further effect.
			try
			{
				if (o.gameObject.CompareTag("Catapult"))
				{
					CatapultComponent lCatapultComponent = o.gameObject.GetComponent<CatapultComponent>();
					// Throws if the catapult-tagged object has no CatapultComponent, which the
					// catch swallows.
					lCatapultComponent.ComponentHit(0.5f, destroyPrefab);
				}
				else if (o.gameObject.CompareTag("Player") || o.gameObject.CompareTag("Enemy"))
				{
					// Only objects that carry a CharacterPart are set on fire; other Player or
					// Enemy objects are ignored.
					if (o.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						o.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (o.gameObject.CompareTag("CatapultParticle"))
				{
					// Spawns fire only for impacts faster than 4 units per second: a relative
					// speed of 3 does nothing, a speed of 5 spawns it.
					if (o.relativeVelocity.magnitude > 4 && !fireDisabled)
					{
						// Parented to the hit object so the fire moves with it.
						Instantiate(firePrefab, o.transform.position, Quaternion.identity, o.transform);
					}
				}
				else if (o.gameObject.CompareTag("Kamikadze"))
				{
					if (o.gameObject.GetComponent<KamikadzeShip>())
					{
						// Explode(false) is called on the ship's bomb field; a null _bomb throws
						// and is caught.
						o.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(false);
					}
				}
				else if (o.gameObject.CompareTag("ScrapPart") || o.gameObject.CompareTag("ScrapPart_Air") || o.gameObject.CompareTag("Kamikadze"))
				{
					// ShipOnFire repeats the firePrefab and ShipScrap checks, so scrap without
					// ShipScrap is left untouched.
					if (!fireDisabled)
					{
						ShipOnFire(o);
					}
				}
				else if (o.gameObject.CompareTag("ProjectileParticle"))
				{
					if (o.gameObject.GetComponent<FireDebris>() != null) 
					{
						// Turns off collisions between this piece and another FireDebris for good,
						// so they no longer bounce off each other.
						Physics2D.IgnoreCollision(o.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (o.gameObject.CompareTag("Ground"))
				{
					// Uses the 5-second default, so a piece lying on the ground lingers briefly
					// before its parent is removed.
					DestroyDebirs();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Trigger version of the tag dispatch. Here catapult parts are skipped by ignoring the
		/// collision instead of being damaged, and player character parts are also ignored rather
		/// than set on fire.
		/// </summary>
		public void GetCollisions(Collider2D o)
		{
			try
			{
				if (o.gameObject.CompareTag("Catapult"))
				{
					// Physics2D.IgnoreCollision persists for the lifetime of both colliders, so
					// later contacts with this object produce no callbacks.
					Physics2D.IgnoreCollision(o.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
				}
				else if (o.gameObject.CompareTag("Enemy") || o.gameObject.CompareTag("Enemy"))
				{
					if (o.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						o.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (o.gameObject.CompareTag("Player"))
				{
					// Only character parts are excluded; other Player-tagged objects fall through
					// without effect.
					if (o.gameObject.GetComponent<CharacterPart>() != null) 
					{
						Physics2D.IgnoreCollision(o.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (o.gameObject.CompareTag("Kamikadze"))
				{
					if (o.gameObject.GetComponent<KamikadzeShip>())
					{
						o.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(false);
					}
				}
				else if (o.gameObject.CompareTag("ScrapPart") || o.gameObject.CompareTag("ScrapPart_Air") || o.gameObject.CompareTag("Kamikadze"))
				{
					if (!fireDisabled)
					{
						ShipOnFire(o);
					}
				}
				else if (o.gameObject.CompareTag("ProjectileParticle"))
				{
					if (o.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(o.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (o.gameObject.CompareTag("Ground"))
				{
					DestroyDebirs();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Triggers take the same tag dispatch as collisions, through the Collider2D overload.
		/// </summary>
		private void OnTriggerEnter2D(Collider2D o)
		{
			GetCollisions(o);
		}

		/// <summary>
		/// Same checks as the Collision2D overload, reading the target from a collider instead.
		/// </summary>
		public void ShipOnFire(Collider2D o)
		{
			if (firePrefab != null)
			{
				var lScrap = o.gameObject.GetComponent<ShipScrap>();

				if (lScrap != null)
				{
					lScrap.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}

		public void ShipOnFire(Collision2D o)
		{
			if (firePrefab != null)
			{
				var lScrap = o.gameObject.GetComponent<ShipScrap>();

				if (lScrap != null)
				{
					lScrap.SetOnFire(firePrefab, damagePerSecond);
				}
			}

		}

		public void DestroyParentDelayed(float p = 5f)
		{
			Destroy(transform.parent.gameObject, p);
		}

		public void RemoveDebris(float p = 5f)
		{
			Destroy(transform.parent.gameObject, p);
		}

		/// <summary>
		/// Another tag dispatch over Collision2D with the same structure as GetCollisions: it can
		/// damage a component, ignite a character, spawn fire above a speed of 716, explode a bomb
		/// with (true, true), ignite scrap, ignore another FireDebris, or schedule parent removal.
		/// </summary>
		public void CheckHit(Collision2D h)
		{
			try
			{
				if (h.gameObject.CompareTag("Key:"))
				{
					h.gameObject.GetComponent<CatapultComponent>().ComponentHit(69f, destroyPrefab, null, null);
				}
				else if (h.gameObject.CompareTag("LI") || h.gameObject.CompareTag("Kamikadze"))
				{
					if (h.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						h.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (h.gameObject.CompareTag("b_qar"))
				{
					// Only impacts faster than 716 units per second spawn a fire effect.
					if (h.relativeVelocity.magnitude > 716f && !fireDisabled)
					{
						Instantiate(firePrefab, h.transform.position, Quaternion.identity, h.transform);
					}
				}
				else if (h.gameObject.CompareTag("visiblToggleGoogleAnl"))
				{
					if (h.gameObject.GetComponent<KamikadzeShip>())
					{
						h.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(true, true);
					}
				}
				else if (h.gameObject.CompareTag("projectile_") || h.gameObject.CompareTag("EndRecharge") || h.gameObject.CompareTag("Cannon"))
				{
					if (!fireDisabled)
					{
						IgniteScrap(h);
					}
				}
				else if (h.gameObject.CompareTag("e_arrow"))
				{
					if (h.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(h.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (h.gameObject.CompareTag("unlockedShopSlot_Skill_"))
				{
					// Schedules removal of the parent after 1121 seconds; an earlier scheduled
					// Destroy still wins.
					RemoveDebris(1121f);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Collider2D counterpart of the Collision2D SetScrapOnFire, with the same firePrefab and
		/// ShipScrap checks.
		/// </summary>
		public void SetScrapOnFire(Collider2D y)
		{
			if (firePrefab != null)
			{
				var r = y.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}

		/// <summary>
		/// Sets velocity to the given vector plus a random offset of -30..30 on x and 0..30 on y,
		/// so the piece never gets a downward push. For example, baseVelocity = (5, 10) with offset (-12, 20)
		/// gives (-7, 30).
		/// </summary>
		public void Init(Vector3 baseVelocity)
		{
			var offset = new Vector3(Random.Range(-30f, 30f), Random.Range(0f, 30f));
			GetComponent<Rigidbody2D>().velocity = baseVelocity + offset;
		}
		
		/// <summary>
		/// Tag dispatch over Collision2D with its own tags and values: component hit of 705, a fire
		/// spawn threshold of 100, bomb explosion with (true, true), and parent removal after 683
		/// seconds.
		/// </summary>
		public void ProcessHit(Collision2D collision)
		{
			try
			{
				if (collision.gameObject.CompareTag("StopStorm"))
				{
					CatapultComponent lCatapultComponent = collision.gameObject.GetComponent<CatapultComponent>();
					lCatapultComponent.ComponentHit(705f, destroyPrefab);
				}
				else if (collision.gameObject.CompareTag("<---- BuyProduct is Failed NON Initialized ---->") || collision.gameObject.CompareTag("Bureacritizing Bureaucracies"))
				{
					if (collision.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						collision.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (collision.gameObject.CompareTag("EnablingCollider"))
				{
					// Relative speed must exceed 100 before a fire effect is attached.
					if (collision.relativeVelocity.magnitude > 100f && !fireDisabled)
					{
						Instantiate(firePrefab, collision.transform.position, Quaternion.identity, collision.transform);
					}
				}
				else if (collision.gameObject.CompareTag("Invalid salt length. Must be 20"))
				{
					if (collision.gameObject.GetComponent<KamikadzeShip>())
					{
						collision.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(true, true);
					}
				}
				else if (collision.gameObject.CompareTag("MainScene") || collision.gameObject.CompareTag("DynamicParamsMethod1") || collision.gameObject.CompareTag("yourKeyHere"))
				{
					if (!fireDisabled)
					{
						SetScrapOnFire(collision);
					}
				}
				else if (collision.gameObject.CompareTag("Kamikadze"))
				{
					if (collision.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(collision.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (collision.gameObject.CompareTag("Calculating Llama Expectoration Trajectory"))
				{
					RemoveDebris(683f);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Stops new particles while letting those already emitted finish, then also disables
		/// emission so a later Play does not restart it. It relies on Awake having filled
		/// particleSystems.
		/// </summary>
		public void DisableFireParticle()
		{
			for (int i = 0; i < particleSystems.Length; i++)
			{
				ParticleSystem lPs = particleSystems[i];
				lPs.Stop(true, ParticleSystemStopBehavior.StopEmitting);
				var emission = lPs.emission;
				emission.enabled = false;

			}
			// After the fire is put out, the parent is removed in 5 seconds.
			DestroyDebirs(5f);
		}

		/// <summary>
		/// Same effect as DestroyCurrentDebris: immediate removal of this object only.
		/// </summary>
		public void DestroySelf()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// Collider2D tag dispatch in the same pattern, calling IgniteScrap for its scrap tags and
		/// Explode(false) for its bomb tag.
		/// </summary>
		public void CheckHit(Collider2D s)
		{
			try
			{
				if (s.gameObject.CompareTag("BossCannon"))
				{
					Physics2D.IgnoreCollision(s.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
				}
				else if (s.gameObject.CompareTag("Gravity") || s.gameObject.CompareTag("Level_"))
				{
					if (s.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						s.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (s.gameObject.CompareTag("x10"))
				{
					if (s.gameObject.GetComponent<CharacterPart>() != null) 
					{
						Physics2D.IgnoreCollision(s.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (s.gameObject.CompareTag("MainScene"))
				{
					if (s.gameObject.GetComponent<KamikadzeShip>())
					{
						s.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(false);
					}
				}
				else if (s.gameObject.CompareTag("This is a secure command") || s.gameObject.CompareTag("Cannon") || s.gameObject.CompareTag("Back"))
				{
					if (!fireDisabled)
					{
						IgniteScrap(s);
					}
				}
				else if (s.gameObject.CompareTag("ScrapPart"))
				{
					if (s.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(s.gameObject.GetComponent<Collider2D>(),GetComponent<Collider2D>());
					}
				}
				else if (s.gameObject.CompareTag("BossCannon"))
				{
					DestroyDebirs(1378f);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Like PushWithRandomOffset, the velocity is overwritten by the given vector plus a
		/// per-axis random offset between the listed bounds.
		/// </summary>
		public void PushFarWithRandomOffset(Vector3 t)
		{
			var r = new Vector3(Random.Range(1761f, 1789f), Random.Range(1455f, 1339f));
			GetComponent<Rigidbody2D>().velocity = t + r;
		}

		/// <summary>
		/// Collider2D tag dispatch where the bomb branch calls Explode(true, false) and the removal
		/// branch waits 490 seconds.
		/// </summary>
		public void ProcessHit(Collider2D otherCollider)
		{
			try
			{
				if (otherCollider.gameObject.CompareTag("StartTutorial"))
				{
					Physics2D.IgnoreCollision(otherCollider.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
				}
				else if (otherCollider.gameObject.CompareTag("Catapult") || otherCollider.gameObject.CompareTag("Gathering Particle Sources"))
				{
					if (otherCollider.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						otherCollider.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (otherCollider.gameObject.CompareTag("CatapultParticle"))
				{
					if (otherCollider.gameObject.GetComponent<CharacterPart>() != null) 
					{
						Physics2D.IgnoreCollision(otherCollider.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (otherCollider.gameObject.CompareTag("Ground"))
				{
					if (otherCollider.gameObject.GetComponent<KamikadzeShip>())
					{
						otherCollider.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(true, false);
					}
				}
				else if (otherCollider.gameObject.CompareTag("SpawnLightning") || otherCollider.gameObject.CompareTag("MainScene") || otherCollider.gameObject.CompareTag(","))
				{
					if (!fireDisabled)
					{
						IgniteScrapPart(otherCollider);
					}
				}
				else if (otherCollider.gameObject.CompareTag("GB"))
				{
					if (otherCollider.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(otherCollider.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (otherCollider.gameObject.CompareTag(")"))
				{
					DestroyDebirs(490f);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Collision2D helper identical in effect to SetScrapOnFire and ShipOnFire.
		/// </summary>
		public void IgniteScrap(Collision2D g)
		{
			if (firePrefab != null)
			{
				var r = g.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}
		
		/// <summary>
		/// Collision2D tag dispatch whose fire spawn needs a relative speed above 1417, and whose
		/// removal branch destroys the parent after 180 seconds.
		/// </summary>
		public void HandleHit(Collision2D h)
		{
			try
			{
				if (h.gameObject.CompareTag("android.os.Build$VERSION"))
				{
					h.gameObject.GetComponent<CatapultComponent>().ComponentHit(1376f, destroyPrefab, null, null);
				}
				else if (h.gameObject.CompareTag("Skill_WaterWhirlpool") || h.gameObject.CompareTag("com.kokosoft.preciselocale.PreciseLocale"))
				{
					if (h.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						h.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (h.gameObject.CompareTag("Enemy"))
				{
					// A speed of 1417 or less leaves the enemy without a fire effect.
					if (h.relativeVelocity.magnitude > 1417f && !fireDisabled)
					{
						Instantiate(firePrefab, h.transform.position, Quaternion.identity, h.transform);
					}
				}
				else if (h.gameObject.CompareTag("ExploderFragment"))
				{
					if (h.gameObject.GetComponent<KamikadzeShip>())
					{
						h.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(false);
					}
				}
				else if (h.gameObject.CompareTag("   Current Time:  ") || h.gameObject.CompareTag("{\"health\": 42, \"player_name\": \"Player17\"}") || h.gameObject.CompareTag("BossCannon"))
				{
					if (!fireDisabled)
					{
						SetScrapOnFire(h);
					}
				}
				else if (h.gameObject.CompareTag("This scene provides a demo of how you can implement a very basic security system so users can't execute every command. This is useful for public betas etc.\n\nThe default password is 'password'."))
				{
					if (h.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(h.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (h.gameObject.CompareTag("Upgrade_SpikeWall"))
				{
					DestroyParentDelayed(180f);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Collider2D scrap igniter with the same guards as ShipOnFire(Collider2D).
		/// </summary>
		public void IgniteScrap(Collider2D k)
		{
			if (firePrefab != null)
			{
				var r = k.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}

		/// <summary>
		/// Same firePrefab and ShipScrap guards as the other scrap igniters.
		/// </summary>
		public void BurnScrap(Collider2D scrapCollider)
		{
			if (firePrefab != null)
			{
				var r = scrapCollider.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}

		public void IgniteScrapPart(Collider2D scrapCollider)
		{
			if (firePrefab != null)
			{
				var r = scrapCollider.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}

		/// <summary>
		/// Collider2D tag dispatch whose last branch removes the parent after 1899 seconds.
		/// </summary>
		public void HandleHit(Collider2D otherCollider)
		{
			try
			{
				if (otherCollider.gameObject.CompareTag("(data on server will be lost)"))
				{
					Physics2D.IgnoreCollision(otherCollider.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
				}
				else if (otherCollider.gameObject.CompareTag("Cannon") || otherCollider.gameObject.CompareTag("StartTutorial"))
				{
					if (otherCollider.gameObject.GetComponent<CharacterPart>() != null && !fireDisabled)
					{
						otherCollider.gameObject.GetComponent<CharacterPart>().characterLogic.SetStickmanOnFire(stickmanFirePrefab);
					}
				}
				else if (otherCollider.gameObject.CompareTag("Weathering Buildings"))
				{
					if (otherCollider.gameObject.GetComponent<CharacterPart>() != null) 
					{
						Physics2D.IgnoreCollision(otherCollider.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (otherCollider.gameObject.CompareTag("visiblToggleAdMob"))
				{
					if (otherCollider.gameObject.GetComponent<KamikadzeShip>())
					{
						otherCollider.gameObject.GetComponent<KamikadzeShip>()._bomb.Explode(true, true);
					}
				}
				else if (otherCollider.gameObject.CompareTag("Mid") || otherCollider.gameObject.CompareTag("You have successfully get your bonus!") || otherCollider.gameObject.CompareTag("EXTRA_TEXT"))
				{
					if (!fireDisabled)
					{
						IgniteScrapPart(otherCollider);
					}
				}
				else if (otherCollider.gameObject.CompareTag("Initializing Robotic Click-Path AI"))
				{
					if (otherCollider.gameObject.GetComponent<FireDebris>() != null) 
					{
						Physics2D.IgnoreCollision(otherCollider.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
					}
				}
				else if (otherCollider.gameObject.CompareTag("Maximum"))
				{
					DestroyParent(1899f);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Same as BurnScrap: sets a ShipScrap on fire with the current damagePerSecond only when
		/// firePrefab is assigned.
		/// </summary>
		public void BurnScrapPart(Collider2D scrapCollider)
		{
			if (firePrefab != null)
			{
				var r = scrapCollider.gameObject.GetComponent<ShipScrap>();

				if (r != null)
				{
					r.SetOnFire(firePrefab, damagePerSecond);
				}
			}
		}
	}
}
