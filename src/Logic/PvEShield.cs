/*
 * Gives a catapult a shield that grows, shrinks, spins and pulses in FixedUpdate, driven by
 * boolean flags, and that destroys or reflects enemy projectiles, arrows and particles on trigger
 * contact, depending on shieldType. Init must run first to set the owner catapultLogic and the
 * parent. Activate then sets the target scale or speeds up the spin, and Deactivate shrinks
 * non-spin shields. Each hit that goes through DestroyObject starts a short pulse: the scale grows
 * past maxScale and then settles back to it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Logic
{
	public class PvEShield : MonoBehaviour
	{
		public GameObject projectileParticleSys;
		public GameObject projectileParticleSysReflect;

		public GameObject reflectParticleSys;
		public ShieldType shieldType;
		private CatapultLogic catapultLogic;
		private bool isActive;
		private float rotationSpeed;
		private int rotationDirection;

		/// <summary>
		/// maxScale is the scale-up target and the resting size after a pulse, while minScale holds
		/// the pulse peak.
		/// </summary>
		private Vector3 maxScale;
		private Vector3 minScale;
		private bool isRotating;
		private bool isScalingUp;
		private bool isScalingDown;
		private bool isDoublingSidesUp;
		private bool isDoublingSidesDown;

		private void FixedUpdate()
		{
			// Rotation stops when timeScale is 0.
			if (Time.timeScale != 0f && isRotating)
			{
				base.transform.Rotate((float)rotationDirection * Vector3.forward * rotationSpeed * Time.fixedDeltaTime);
			}
			if (isScalingUp)
			{
				if (base.transform.localScale.x < maxScale.x)
				{
					// Grows 35 units per second on each axis, which is 0.7 per step at a
					// fixedDeltaTime of 0.02. A Full shield passes 5 on its eighth step, and the
					// next step clamps the overshoot to maxScale.
					base.transform.localScale += new Vector3(35f, 35f, 35f) * Time.fixedDeltaTime;
				}
				else
				{
					isScalingUp = false;
					base.transform.localScale = maxScale;
				}
			}
			// Spin shields never shrink here, and Deactivate never sets isScalingDown for them.
			if (isScalingDown && shieldType != ShieldType.SpinDestroy && shieldType != ShieldType.SpinReflect)
			{
				if (base.transform.localScale.x > 0f)
				{
					// The scale can drop below zero for one step before the else branch clamps it
					// to zero.
					base.transform.localScale -= new Vector3(35f, 35f, 35f) * Time.fixedDeltaTime;
				}
				else
				{
					isScalingDown = false;
					base.transform.localScale = Vector3.zero;
				}
			}
			// A pulse grows at 20 per second until x reaches minScale, then hands over to the
			// shrinking phase. Only x is compared, and the z offset of the pulse peak is 0.
			if (isDoublingSidesUp)
			{
				if (base.transform.localScale.x < minScale.x)
				{
					base.transform.localScale += new Vector3(20f, 20f, 20f) * Time.fixedDeltaTime;
				}
				else
				{
					isDoublingSidesUp = false;
					isDoublingSidesDown = true;
				}
			}
			else if (isDoublingSidesDown)
			{
				if (base.transform.localScale.x > maxScale.x)
				{
					base.transform.localScale -= new Vector3(20f, 20f, 20f) * Time.fixedDeltaTime;
				}
				else
				{
					isDoublingSidesDown = false;
					base.transform.localScale = maxScale;
				}
			}
		}

		/// <summary>
		/// Full shields target scale 5 and Spoon shields 1.25. Spin shields instead reverse
		/// direction and jump to speed 500.
		/// </summary>
		public void Activate()
		{
			switch (shieldType)
			{
				case ShieldType.FullDestroy:
					maxScale = new Vector3(5f, 5f, 5f);
					isScalingUp = true;
					break;
				case ShieldType.FullReflect:
					maxScale = new Vector3(5f, 5f, 5f);
					isScalingUp = true;
					break;
				case ShieldType.SpoonDestroy:
					maxScale = new Vector3(1.25f, 1.25f, 1.25f);
					isScalingUp = true;
					break;
				case ShieldType.SpoonReflect:
					maxScale = new Vector3(1.25f, 1.25f, 1.25f);
					isScalingUp = true;
					break;
				case ShieldType.SpinReflect:
					ReverseRotationDirection();
					break;
				case ShieldType.SpinDestroy:
					ReverseRotationDirection();
					break;
			}
			// Clearing this lets a shield that is partway through shrinking grow again.
			isScalingDown = false;
			isActive = true;
		}

		private void PlayHitSound()
		{
			// Destroy-type shields play one hit sound, and reflect-type shields play the other.
			if (shieldType == ShieldType.FullDestroy || shieldType == ShieldType.SpinDestroy || shieldType == ShieldType.SpoonDestroy)
			{
				SoundMgr.Instance.ShieldHit();
			}
			else
			{
				SoundMgr.Instance.ShieldHitReflect();
			}
		}

		private void OnTriggerEnter2D(Collider2D theInfo)
		{
			// Contacts are ignored until Activate runs, except for spin shields, which Init makes
			// active.
			if (!isActive)
			{
				return;
			}
			// Only projectiles whose side differs from the owner's gfx are handled.
			if (theInfo.gameObject.CompareTag("Projectile") && theInfo.gameObject.GetComponent<Projectile>().projectileSide != catapultLogic.gfx)
			{
				DestroyObject(theInfo.gameObject);
				PlayHitSound();
			}
			if (theInfo.gameObject.CompareTag("e_arrow") && theInfo.gameObject.GetComponentInChildren<ArrowLogic>() != null)
			{
				ArrowLogic arrowLogic = theInfo.gameObject.GetComponentInChildren<ArrowLogic>();
				// Arrows already marked as hit are ignored.
				if (arrowLogic.owner_p != catapultLogic.gfx && !arrowLogic.ArrowHited)
				{
					DestroyObject(theInfo.gameObject);
					PlayHitSound();
				}
			}
			// Particles are handled whatever their side, and they don't start a pulse because they
			// bypass DestroyObject.
			if (theInfo.gameObject.CompareTag("CatapultParticle") || theInfo.gameObject.CompareTag("ProjectileParticle"))
			{
				if (shieldType == ShieldType.FullDestroy || shieldType == ShieldType.SpinDestroy || shieldType == ShieldType.SpoonDestroy)
				{
					DestroyTriangleObjectGameObject(theInfo.gameObject);
					PlayHitSound();
				}
				else
				{
					ReflectRectangleObject(theInfo.gameObject);
					PlayHitSound();
				}
			}
		}

		private void CreateReflectImpact(GameObject projectile)
		{
			if (reflectParticleSys != null)
			{
				Instantiate(reflectParticleSys, projectile.transform.position, Quaternion.identity, projectile.transform);
			}
			// The offset from the shield centre to the projectile is passed on as the reflection
			// vector.
			Vector2 vector = projectile.transform.position - base.transform.position;
			if (projectile.CompareTag("e_arrow"))
			{
				if (projectile.GetComponent<Rigidbody2D>() != null)
				{
					ArrowLogic arrowLogic = projectile.GetComponentInChildren<ArrowLogic>();
					if (arrowLogic != null)
					{
						arrowLogic.OnReflectShield(vector);
					}
				}
				// Arrows return here after notifying ArrowLogic, so the Projectile path is never
				// reached for them.
				return;
			}
			Projectile projectileComponent = projectile.GetComponent<Projectile>();
			if (projectileComponent != null)
			{
				projectileComponent.OnReflectProjectile(catapultLogic.gfx, vector);
			}
		}

		private void DestroyTriangleObjectGameObject(GameObject projectileObject)
		{
			Destroy(projectileObject);
		}

		private void ReverseRotationDirection()
		{
			// Each call flips the direction and sets the speed to 500, until Deactivate lowers it
			// to 100.
			rotationDirection *= -1;
			rotationSpeed = 500f;
		}

		private void DestroyCircleObject(GameObject circleObject)
		{
			// Objects that are already inactive are skipped.
			if (circleObject.activeSelf)
			{
				if (projectileParticleSys != null)
				{
					if (!circleObject.CompareTag("e_arrow"))
					{
						// Debris inherits one tenth of the projectile's velocity, with gravity on.
						// For example, a velocity of (30, -10) gives (3, -1).
						GameObject gameObject = Instantiate(projectileParticleSys, circleObject.transform.position, Quaternion.identity);
						Vector2 velocity = new Vector2(circleObject.GetComponent<Rigidbody2D>().velocity.x / 10f, circleObject.GetComponent<Rigidbody2D>().velocity.y / 10f);
						gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
						gameObject.GetComponent<Rigidbody2D>().gravityScale = 1f;
					}
				}
				if (circleObject.GetComponent<Projectile>() != null)
				{
					// Projectiles go back to the pool rather than being destroyed.
					circleObject.GetComponent<Projectile>().ReturnToPool();
				}
				if (circleObject.CompareTag("e_arrow"))
				{
					GameObject gameObject2 = Instantiate(projectileParticleSysReflect, circleObject.transform.position, Quaternion.identity);
					// Arrows read their velocity from a Rigidbody2D on the object or one of its
					// parents.
					Vector2 velocity2 = new Vector2(circleObject.GetComponentInParent<Rigidbody2D>().velocity.x / 10f, circleObject.GetComponentInParent<Rigidbody2D>().velocity.y / 10f);
					gameObject2.GetComponent<Rigidbody2D>().velocity = velocity2;
					gameObject2.GetComponent<Rigidbody2D>().gravityScale = 1f;
					ArrowLogic component = circleObject.gameObject.GetComponent<ArrowLogic>();
					if (component != null)
					{
						Destroy(component.trailPart);
					}
				}
			}
		}

		private void ReflectRectangleObject(GameObject rectangleObject)
		{
			// Reverses the velocity, then adds the offset from the shield centre. A velocity of
			// (4, 0) at an offset of (1, 2) becomes (-3, 2).
			rectangleObject.GetComponent<Rigidbody2D>().velocity *= -1f;
			Vector2 vector = rectangleObject.transform.position - base.transform.position;
			rectangleObject.GetComponent<Rigidbody2D>().velocity += vector;
		}

		public void DestroyShield()
		{
			Destroy(base.gameObject);
		}

		private void Start()
		{
			isScalingUp = false;
			isScalingDown = false;
			isDoublingSidesUp = false;
			isDoublingSidesDown = false;
		}

		public void Init(CatapultLogic owner)
		{
			catapultLogic = owner;
			// Starting at zero scale lets Activate's scale-up grow the shield from nothing.
			base.transform.localScale = new Vector3(0f, 0f, 0f);
			// Spoon shields are parented to the catapult object, and the others to the owner's
			// parent.
			if (shieldType == ShieldType.SpoonDestroy || shieldType == ShieldType.SpoonReflect)
			{
				base.transform.parent = owner.catapult.transform;
			}
			else
			{
				base.transform.parent = owner.transform.parent;
			}
			isActive = false;
			// Spin shields start at their full size of 2.75, rotating at 100 and already active
			// without needing Activate.
			if (shieldType == ShieldType.SpinDestroy || shieldType == ShieldType.SpinReflect)
			{
				rotationSpeed = 100f;
				rotationDirection = 1;
				isRotating = true;
				base.transform.localScale = new Vector3(2.75f, 2.75f, 2.75f);
				maxScale = new Vector3(2.75f, 2.75f, 2.75f);
				isActive = true;
			}
		}

		public void Deactivate()
		{
			if (shieldType != ShieldType.SpinDestroy && shieldType != ShieldType.SpinReflect)
			{
				// Stops growth and pulsing so that only the shrink runs, and from here on contacts
				// are ignored.
				isActive = false;
				maxScale = new Vector3(1f, 1f, 1f);
				isScalingUp = false;
				isDoublingSidesUp = false;
				isDoublingSidesDown = false;
				isScalingDown = true;
			}
			else
			{
				// Spin shields stay active and keep spinning, only slowed back to 100.
				rotationSpeed = 100f;
			}
		}

		private void DestroyObject(GameObject gameObject)
		{
			switch (shieldType)
			{
				case ShieldType.FullDestroy:
					DestroyCircleObject(gameObject);
					break;
				case ShieldType.SpoonDestroy:
					DestroyCircleObject(gameObject);
					break;
				case ShieldType.SpinDestroy:
					DestroyCircleObject(gameObject);
					break;
				case ShieldType.FullReflect:
					CreateReflectImpact(gameObject);
					break;
				case ShieldType.SpoonReflect:
					CreateReflectImpact(gameObject);
					break;
				case ShieldType.SpinReflect:
					CreateReflectImpact(gameObject);
					break;
			}
			// Starts a pulse unless one is already growing, so a hit during the shrinking phase
			// restarts it. The peak is maxScale plus 0.25 on x and y, for example 1.25 rising to
			// 1.5 for Spoon shields.
			if (!isDoublingSidesUp)
			{
				minScale = maxScale + new Vector3(0.25f, 0.25f);
				isDoublingSidesDown = false;
				isDoublingSidesUp = true;
			}
		}

		public PvEShield() { }
	}
}
