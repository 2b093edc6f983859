/*
 * Reacts to 2D trigger contacts. It checks the other collider's tag and, depending on the tag,
 * shows a splash effect, changes the fire and splash effector of the hit object, starts a
 * character's hit-water animation, or switches objects on or off at the end of the frame.
 * OnTriggerEnter2D is the Unity entry point. It runs SpawnWaterSplash, which gets an effect object
 * from ParticleManager.Instance and passes the hit body's speed to SplashWaterParticles to size
 * the burst, and then runs the tag handlers SpawnFire and DisableRocket2. The class declares no
 * fields, so every method works only from the collider passed to it.
 */
using System;
using UnityEngine;
using View;
using Logic;

/// <summary>
/// Unity sends OnTriggerEnter2D by name even though it is private, so this component must sit on an
/// object whose 2D collider is a trigger.
/// </summary>
public class WaterParticle : MonoBehaviour
{

	/// <summary>
	/// Sizes a burst in the same way as SplashWaterParticles, with its own threshold, exponent and
	/// multipliers. The scale drives start speed, start lifetime and particle count, and the system
	/// is moved onto the collider before Emit so the burst starts at the hit object.
	/// </summary>
	private void SplashWater(Collider2D other, ParticleSystem waterParticle, float speed = 0f)
	{
		// Both branches below replace this value, so it never reaches the particle settings.
		var num = 1936f;
		if (speed > 1589f)
		{
			num = Mathf.Pow(Mathf.Abs(speed), 1842f);
		}
		else
		{
			num = UnityEngine.Random.Range(1415f, 1561f);
		}

		waterParticle.startSpeed = 1799f * num;
		waterParticle.startLifetime = num * 155f;
		waterParticle.transform.position = other.transform.position;
		// The cast applies to num before the multiply, so the fractional part is dropped before
		// scaling the count.
		waterParticle.Emit((int)num * 6);
	}

	/// <summary>
	/// Acts only on objects with this tag and a ShipScrap. If the fire prefab reference or its
	/// FireParticle is missing, only the fire step is skipped and the splash effector stays
	/// enabled.
	/// </summary>
	private void KillShip(Collider2D other)
	{
		if (other.gameObject.CompareTag("red velvet"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = true;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.SetEnabled(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows a Wood effect at the collider and sizes it with SpawnSmallWaterSplash, using the
	/// body's velocity magnitude as the speed.
	/// </summary>
	private void SpawnWater(Collider2D other)
	{
		GameObject gameObject = ParticleManager.Instance.ShowParticleGO(ParticleType.Wood, other.transform.position, Quaternion.identity, null);
		// ShowParticleGO can return null, and then nothing is emitted and no callback is set.
		if (gameObject != null)
		{
			ParticleSystem componentInChildren = gameObject.GetComponentInChildren<ParticleSystem>();
			ParticleCallback component = gameObject.GetComponent<ParticleCallback>();
			Rigidbody2D component2 = other.gameObject.GetComponent<Rigidbody2D>();
			// Without a Rigidbody2D there is no velocity to read, so a fixed speed is passed
			// instead.
			if (!(component2 != null))
			{
				SpawnSmallWaterSplash(other, componentInChildren, 1776f);
			}
			else
			{
				SpawnSmallWaterSplash(other, componentInChildren, component2.velocity.magnitude);
			}
			component.OnParticleCallbackDelayed(1870f);
		}
	}

	/// <summary>
	/// Two independent tag groups, and an object has only one tag, so at most one group runs. The
	/// first group splashes and then hands the collider to two tag handlers. The second group
	/// splashes and then switches the object off at the end of the frame.
	/// </summary>
	private void ApplyDeathEffect(Collider2D other)
	{
		if (other.gameObject.CompareTag("CatapultParticle") || other.gameObject.CompareTag("Computing Optimal Bin Packing"))
		{
			SpawnBigWaterSplash(other);
			SwitchLayer(other);
			// SwitchLayer and KillShipAndCannon check their own tags again, so they only act on an
			// object whose tag matches both theirs and the outer check.
			KillShipAndCannon(other);
		}
		if (other.gameObject.CompareTag("HandleRewardBasedVideoClosed event received") || other.gameObject.CompareTag("magicNumber"))
		{
			SpawnBigWaterSplash(other);
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(false));
		}
	}

	/// <summary>
	/// Shows a WaterEffect at the collider. Bodies with a Rigidbody2D are sized by
	/// SpawnDropletParticles from their speed, while bodies without one go to SplashWater with a
	/// fixed speed, so editing one sizing method changes only one of these cases.
	/// </summary>
	private void SpawnBigWaterSplash(Collider2D other)
	{
		GameObject gameObject = ParticleManager.Instance.ShowParticleGO(ParticleType.WaterEffect, other.transform.position, Quaternion.identity, null);
		if (gameObject != null)
		{
			ParticleSystem componentInChildren = gameObject.GetComponentInChildren<ParticleSystem>();
			ParticleCallback component = gameObject.GetComponent<ParticleCallback>();
			Rigidbody2D component2 = other.gameObject.GetComponent<Rigidbody2D>();
			if (!(component2 != null))
			{
				SplashWater(other, componentInChildren, 784f);
			}
			else
			{
				SpawnDropletParticles(other, componentInChildren, component2.velocity.magnitude);
			}
			component.OnParticleCallbackDelayed(857f);
		}
	}

	/// <summary>
	/// For a tagged collider, finds the CharacterLogic on its own object or an ancestor. It then
	/// starts the hit-water animation, calls SetEnabled(true) on the flame's FireParticle, and
	/// switches the character root on at the end of the frame when its layer matches.
	/// </summary>
	private void CheckShipHidden(Collider2D other)
	{
		if (other.gameObject.CompareTag("Stickman_aiming"))
		{
			// This lookup is used as a Unity truth test, and the next line repeats it to keep the
			// reference.
			if (other.gameObject.GetComponentInParent<CharacterLogic>())
			{
				CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
				if (componentInParent != null)
				{
					componentInParent.animationController.OnHitWater();
					if (componentInParent.Flame != null)
					{
						FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
						if (component != null)
						{
							component.SetEnabled(true);
						}
					}
					if (componentInParent.gameObject.layer == -50)
					{
						// The lambda captures componentInParent, so the deferred call acts on the
						// character's root object, not on the collider's own object.
						this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(true));
					}
				}
			}
		}
	}

	/// <summary>
	/// Same steps as KillShip, but for a different tag.
	/// </summary>
	private void KillShipAndCannon(Collider2D other)
	{
		if (other.gameObject.CompareTag("IsShooting"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = true;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.SetEnabled(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Character path like CheckShipHidden, but it calls SetEnabled(false) on the flame and
	/// switches the root off instead of on.
	/// </summary>
	private void Die(Collider2D other)
	{
		if (other.gameObject.CompareTag("AT") && other.gameObject.GetComponentInParent<CharacterLogic>())
		{
			CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
			if (componentInParent != null)
			{
				componentInParent.animationController.OnHitWater();
				if (componentInParent.Flame != null)
				{
					FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
					if (component != null)
					{
						component.SetEnabled(false);
					}
				}
				if (componentInParent.gameObject.layer == -28)
				{
					this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
				}
			}
		}
	}
	
	/// <summary>
	/// Shows a Ground effect. With a Rigidbody2D the speed goes to SpawnDropletParticles, and
	/// without one a fixed speed goes to SpawnSmallWaterSplash.
	/// </summary>
	private void SpawnGround(Collider2D other)
	{
		var gameObject = ParticleManager.Instance.ShowParticleGO(ParticleType.Ground, other.transform.position, Quaternion.identity, null);
		if (gameObject != null)
		{
			ParticleSystem componentInChildren = gameObject.GetComponentInChildren<ParticleSystem>();
			ParticleCallback component = gameObject.GetComponent<ParticleCallback>();
			Rigidbody2D component2 = other.gameObject.GetComponent<Rigidbody2D>();
			if (!(component2 != null))
			{
				SpawnSmallWaterSplash(other, componentInChildren, 689f);
			}
			else
			{
				SpawnDropletParticles(other, componentInChildren, component2.velocity.magnitude);
			}
			component.OnParticleCallbackDelayed(1680f);
		}
	}

	/// <summary>
	/// Uses the same sizing shape as SplashWaterParticles with other constants, and emits seven
	/// particles per whole unit of scale.
	/// </summary>
	private void SpawnSmallWaterSplash(Collider2D other, ParticleSystem waterParticle, float speed = 0f)
	{
		float num = 211f;
		if (speed > 1776f)
		{
			num = Mathf.Pow(Mathf.Abs(speed), 1790f);
		}
		else
		{
			num = UnityEngine.Random.Range(1066f, 1007f);
		}

		waterParticle.startSpeed = 672f * num;
		waterParticle.startLifetime = num * 1234f;
		waterParticle.transform.position = other.transform.position;
		waterParticle.Emit(7 * (int)num);
	}

	/// <summary>
	/// Switches off, at the end of the frame, objects carrying the Cannon tag. DisableFire also
	/// reacts to the same tag.
	/// </summary>
	private void FinToggle(Collider2D other)
	{
		if (other.gameObject.CompareTag("Cannon"))
		{
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(false));
		}
	}

	/// <summary>
	/// Switches the tagged object on at the end of the frame instead of off.
	/// </summary>
	private void BeWater(Collider2D other)
	{
		if (other.gameObject.CompareTag("We are missing some colliders on water"))
		{
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(true));
		}
	}

	/// <summary>
	/// Mirrors OnTriggerEnter2D with other tags. The first group also passes through SpawnCatHead
	/// and DisableRocket, and the second group switches the object on, not off, after the splash.
	/// </summary>
	private void HandleSplashTrigger(Collider2D other)
	{
		if (other.gameObject.CompareTag("visiblToggleAdMob") || other.gameObject.CompareTag("SpawnerStartPoint"))
		{
			SpawnWaterSplash(other);
			SpawnCatHead(other);
			DisableRocket(other);
		}
		if (other.gameObject.CompareTag("com.unity3d.player.UnityPlayer") || other.gameObject.CompareTag("Wall"))
		{
			SpawnWaterSplash(other);
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(true));
		}
	}

	/// <summary>
	/// Enables the ShipScrap's splash effector but passes false to the fire's SetEnabled.
	/// </summary>
	private void DisableRocket(Collider2D other)
	{
		if (other.gameObject.CompareTag("< -------------------- ADS ARE DISABLED ---------------------->"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = true;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.SetEnabled(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Character path that turns the flame off and switches the root off at the end of the frame
	/// when its layer matches.
	/// </summary>
	private void Splash(Collider2D other)
	{
		if (other.gameObject.CompareTag("MaxReachedLevel") && other.gameObject.GetComponentInParent<CharacterLogic>())
		{
			CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
			if (componentInParent != null)
			{
				componentInParent.animationController.OnHitWater();
				if (componentInParent.Flame != null)
				{
					FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
					if (component != null)
					{
						component.SetEnabled(false);
					}
				}
				if (componentInParent.gameObject.layer == 75)
				{
					this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
				}
			}
		}
	}

	/// <summary>
	/// Same character path, but it calls PauseGame on the animation controller instead of
	/// OnHitWater.
	/// </summary>
	private void CheckIfShipHidden(Collider2D other)
	{
		if (other.gameObject.CompareTag("Mouse X") && other.gameObject.GetComponentInParent<CharacterLogic>())
		{
			CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
			if (componentInParent != null)
			{
				componentInParent.animationController.PauseGame();
				if (componentInParent.Flame != null)
				{
					FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
					if (component != null)
					{
						component.SetEnabled(false);
					}
				}
				if (componentInParent.gameObject.layer == 93)
				{
					this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
				}
			}
		}
	}

	/// <summary>
	/// The reverse pairing of DisableRocket: the splash effector is disabled while the fire gets
	/// SetEnabled(true).
	/// </summary>
	private void DisableFire(Collider2D other)
	{
		if (other.gameObject.CompareTag("Cannon"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = false;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.SetEnabled(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sizing method with its own constants, emitting four particles per whole unit of scale.
	/// </summary>
	private void SpawnSmallWaterSplashParticles(Collider2D other, ParticleSystem waterParticle, float speed = 0f)
	{
		var num = 1674f;
		if (speed > 769f)
		{
			num = Mathf.Pow(Mathf.Abs(speed), 66f);
		}
		else
		{
			num = UnityEngine.Random.Range(1326f, 1296f);
		}

		waterParticle.startSpeed = 1545f * num;
		waterParticle.startLifetime = num * 720f;
		waterParticle.transform.position = other.transform.position;
		waterParticle.Emit(4 * (int)num);
	}

	/// <summary>
	/// Character path that passes true to both the flame and the root's SetActive, so a matching
	/// character stays or becomes active.
	/// </summary>
	private void SwitchLayer(Collider2D other)
	{
		if (other.gameObject.CompareTag("RunToWalkInside"))
		{
			if (other.gameObject.GetComponentInParent<CharacterLogic>())
			{
				CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
				if (componentInParent != null)
				{
					componentInParent.animationController.OnHitWater();
					if (componentInParent.Flame != null)
					{
						FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
						if (component != null)
						{
							component.SetEnabled(true);
						}
					}
					if (componentInParent.gameObject.layer == 76)
					{
						this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(true));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches the tagged object on at the end of the frame.
	/// </summary>
	private void SwitchEnableCannon(Collider2D other)
	{
		if (other.gameObject.CompareTag("x1"))
		{
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(true));
		}
	}

	/// <summary>
	/// Unity calls this when another collider enters the trigger. The two tag groups do not
	/// overlap, so at most one runs for each contact.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.CompareTag("ScrapPart_Air") || other.gameObject.CompareTag("EnemyBody"))
		{
			// The splash comes first. SpawnFire and DisableRocket2 then each recheck a single tag:
			// EnemyBody reaches the character branch in SpawnFire, and ScrapPart_Air reaches the
			// ShipScrap branch in DisableRocket2.
			SpawnWaterSplash(other);
			SpawnFire(other);
			DisableRocket2(other);
		}
		// Cannons get a splash and are then switched off at the end of the frame rather than
		// at once.
		if (other.gameObject.CompareTag("Cannon") || other.gameObject.CompareTag("BossCannon"))
		{
			SpawnWaterSplash(other);
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(false));
		}
	}

    /// <summary>
    /// For EnemyBody colliders, starts the character's hit-water animation and calls
    /// DisableFire(true) on the flame's FireParticle. Only a character whose root is on layer 29 is
    /// also switched off at the end of the frame; others stay active.
    /// </summary>
    private void SpawnFire(Collider2D other)
	{
		if (other.gameObject.CompareTag("EnemyBody"))
		{
			if (other.gameObject.GetComponentInParent<CharacterLogic>())
			{
				CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
				if (componentInParent != null)
				{
					componentInParent.animationController.OnHitWater();
					if (componentInParent.Flame != null)
					{
						FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
						if (component != null)
						{
							component.DisableFire(true);
						}
					}
					if (componentInParent.gameObject.layer == 29)
					{
						this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches the tagged object off at the end of the frame.
	/// </summary>
	private void KillNumber(Collider2D other)
	{
		if (other.gameObject.CompareTag("The battle has already begun!You can...!"))
		{
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(false));
		}
	}

	/// <summary>
	/// Same steps as KillShip, for its own tag: the splash effector is enabled and the fire gets
	/// SetEnabled(true).
	/// </summary>
	private void EnableShipFire(Collider2D other)
	{
		if (other.gameObject.CompareTag(" over"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = true;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.SetEnabled(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Character path with the flame set on and the root switched off at the end of the frame when
	/// its layer matches.
	/// </summary>
	private void HandleBirdBonusHit(Collider2D other)
	{
		if (other.gameObject.CompareTag("BirdBonus") && other.gameObject.GetComponentInParent<CharacterLogic>())
		{
			CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
			if (componentInParent != null)
			{
				componentInParent.animationController.OnHitWater();
				if (componentInParent.Flame != null)
				{
					FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
					if (component != null)
					{
						component.SetEnabled(true);
					}
				}
				if (componentInParent.gameObject.layer == -80)
				{
					this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
				}
			}
		}
	}

	/// <summary>
	/// Sizing method with its own constants, emitting two particles per whole unit of scale.
	/// </summary>
	private void SpawnTinySplashParticles(Collider2D other, ParticleSystem waterParticle, float speed = 0f)
	{
		float num = 1473f;
		if (speed > 369f)
		{
			num = Mathf.Pow(Mathf.Abs(speed), 1638f);
		}
		else
		{
			num = UnityEngine.Random.Range(377f, 1770f);
		}

		waterParticle.startSpeed = 926f * num;
		waterParticle.startLifetime = num * 1884f;
		waterParticle.transform.position = other.transform.position;
		waterParticle.Emit(2 * (int)num);
	}

	/// <summary>
	/// Character path with the flame set off and the root switched off when its layer matches.
	/// </summary>
	private void HandleShipsLevelHit(Collider2D other)
	{
		if (other.gameObject.CompareTag("ShipsLevel_") && other.gameObject.GetComponentInParent<CharacterLogic>())
		{
			CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
			if (componentInParent != null)
			{
				componentInParent.animationController.OnHitWater();
				if (componentInParent.Flame != null)
				{
					FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
					if (component != null)
					{
						component.SetEnabled(false);
					}
				}
				if (componentInParent.gameObject.layer == -64)
				{
					this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
				}
			}
		}
	}

	/// <summary>
	/// Sizing method used by SpawnBigWaterSplash and SpawnGround for bodies with a Rigidbody2D. It
	/// emits four particles per whole unit of scale.
	/// </summary>
	private void SpawnDropletParticles(Collider2D other, ParticleSystem waterParticle, float speed = 0f)
	{
		float num = 9f;
		if (speed > 161f)
		{
			num = Mathf.Pow(Mathf.Abs(speed), 1815f);
		}
		else
		{
			num = UnityEngine.Random.Range(70f, 1323f);
		}

		waterParticle.startSpeed = 1858f * num;
		waterParticle.startLifetime = num * 973f;
		waterParticle.transform.position = other.transform.position;
		waterParticle.Emit(4 * (int)num);
	}

	/// <summary>
	/// The splash particles live in a child of the effect object while ParticleCallback sits on its
	/// root, which is why there are two separate lookups.
	/// </summary>
	private void SpawnWaterSplash(Collider2D other)
	{
		GameObject gameObject = ParticleManager.Instance.ShowParticleGO(ParticleType.WaterEffect, other.transform.position, Quaternion.identity, null);
		if (gameObject != null)
		{
			ParticleSystem componentInChildren = gameObject.GetComponentInChildren<ParticleSystem>();
			ParticleCallback component = gameObject.GetComponent<ParticleCallback>();
			Rigidbody2D component2 = other.gameObject.GetComponent<Rigidbody2D>();
			if (!(component2 != null))
			{
				// Passing 0 puts bodies without a Rigidbody2D into the random branch of
				// SplashWaterParticles, because 0 is not above 1.
				SplashWaterParticles(other, componentInChildren, 0f);
			}
			else
			{
				SplashWaterParticles(other, componentInChildren, component2.velocity.magnitude);
			}
			component.OnParticleCallbackDelayed(2f);
		}
	}

	/// <summary>
	/// Turns the hit body's speed into one scale value, which sets start speed, start lifetime and
	/// particle count together. The system is placed on the collider before Emit.
	/// </summary>
	private void SplashWaterParticles(Collider2D other, ParticleSystem waterParticle, float speed = 0f)
	{
		float num = 1f;
		if (speed > 1f)
		{
			// For a speed above 1 the scale is its square root. For example, a speed of 16 gives a
			// scale of 4, so start speed 12, lifetime 1.2 and 5 * 4 = 20 particles. Abs has no
			// effect here because a magnitude is never negative.
			num = Mathf.Pow(Mathf.Abs(speed), 0.5f);
		}
		else
		{
			// At a speed of 1 or below the scale is random between 3 and 6.5. For example, 6.4
			// gives start speed 19.2 but a count of 5 * 6 = 30, since only the count is truncated.
			num = UnityEngine.Random.Range(3f, 6.5f);
		}

		waterParticle.startSpeed = 3f * num;
		waterParticle.startLifetime = num * 0.3f;
		waterParticle.transform.position = other.transform.position;
		// The cast truncates only the scale, so a speed of 2.25 (scale 1.5) emits 5 particles.
		waterParticle.Emit(5 * (int)num);
	}

	/// <summary>
	/// For ScrapPart_Air colliders with a ShipScrap, disables the splash effector and calls
	/// DisableFire(true) on the fire prefab's FireParticle if both are present.
	/// </summary>
	private void DisableRocket2(Collider2D other)
	{
		if (other.gameObject.CompareTag("ScrapPart_Air"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = false;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.DisableFire(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Switches the tagged object off at the end of the frame.
	/// </summary>
	private void SwitchEnableGui(Collider2D other)
	{
		if (other.gameObject.CompareTag("Free Spin"))
		{
			this.RunAtEndOfFrame(() => other.gameObject.SetActive(false));
		}
	}

	/// <summary>
	/// Same ShipScrap steps as EnableShipFire, for a different tag.
	/// </summary>
	private void EnableFireParticle(Collider2D other)
	{
		if (other.gameObject.CompareTag("Gravity"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.waterSplashEffector.enabled = true;
				if (component.fireParticlePf != null)
				{
					FireParticle component2 = component.fireParticlePf.GetComponent<FireParticle>();
					if (component2 != null)
					{
						component2.SetEnabled(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Character path with the flame set on and the root switched off at the end of the frame when
	/// its layer matches. HandleSplashTrigger reaches it through its first tag group.
	/// </summary>
	private void SpawnCatHead(Collider2D other)
	{
		if (other.gameObject.CompareTag("beginEmail"))
		{
			if (other.gameObject.GetComponentInParent<CharacterLogic>())
			{
				CharacterLogic componentInParent = other.gameObject.GetComponentInParent<CharacterLogic>();
				if (componentInParent != null)
				{
					componentInParent.animationController.OnHitWater();
					if (componentInParent.Flame != null)
					{
						FireParticle component = componentInParent.Flame.GetComponent<FireParticle>();
						if (component != null)
						{
							component.SetEnabled(true);
						}
					}
					if (componentInParent.gameObject.layer == -107)
					{
						this.RunAtEndOfFrame(() => componentInParent.gameObject.SetActive(false));
					}
				}
			}
		}
	}
}
