/*
 * A one-shot 2D explosion. On Awake it copies its force settings into a point effector. Explode
 * then gathers the colliders within the circle's radius, skips a fixed set of tags and layers, and
 * routes each hit by tag to scrap, enemy, projectile, bird or cannon handling. After the pass, a
 * coroutine briefly enables the effector to push bodies, then destroys the object, so each
 * instance explodes once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class LightningExplosion : MonoBehaviour
{
	public CircleCollider2D circleCollider;

	public PointEffector2D pointEffector;

	public Transform explosionTransform;

	public Side whoPlaced;

	public float forceMagnitude;

	public float forceVariation;

	public float damageMultiplier;

	public List<Collider2D> hitColliders;

	private readonly WaitForEndOfFrame wfend = new WaitForEndOfFrame();

	private readonly WaitForSeconds ws20 = new WaitForSeconds(0.2f);

	private void Awake()
	{
		this.ApplyForce();
	}

	public void Explode()
	{
		Collider2D[] array = Physics2D.OverlapCircleAll(base.transform.position, this.circleCollider.radius);
		float newForceMagnitude = 0f;
		for (int i = 0; i < array.Length; i++)
		{
			if (!(array[i] == null) && !array[i].gameObject.CompareTag("WaterTrigger") && !array[i].gameObject.CompareTag("StickmanScareTrigger") && !array[i].gameObject.CompareTag("ParticleDisabler") && !array[i].gameObject.CompareTag("Water") && !array[i].gameObject.CompareTag("Ground") && !array[i].gameObject.CompareTag("ShipEnd") && !array[i].gameObject.CompareTag("EnemyBody") && !array[i].gameObject.CompareTag("WaterMine") && !array[i].gameObject.layer.Equals(4) && !array[i].gameObject.layer.Equals(13) && !array[i].gameObject.layer.Equals(18))
			{
				if (GameBalance.IsNotUnique)
				{
					// When this check runs, a collider already in the list ends the whole pass.
					// Later colliders are skipped, and the effector coroutine never starts.
					if (this.hitColliders.Contains(array[i]))
					{
						Debug.Log("We have that collider: " + array[i].gameObject.name);
						return;
					}
					this.hitColliders.Add(array[i]);
				}
				// Measured to the collider's transform position, not its nearest point, so large
				// bodies may read as farther away than their edge.
				newForceMagnitude = GameExtensions.Distance2D(base.transform.position, array[i].transform.position);
				string tag = array[i].gameObject.tag;
				if (tag != null)
				{
					switch (tag)
					{
					case "ScrapPart":
					case "ScrapPart_Air":
					{
						float num2 = this.CalculateDamage(newForceMagnitude);
						this.ApplyShipImpact(array[i], num2);
						break;
					}
					case "Enemy":
						this.ApplyCharacterDamage(array[i], newForceMagnitude);
						break;
					case "Projectile":
					{
						Projectile component = array[i].GetComponent<Projectile>();
						// Only AI-fired bombs are chain-detonated; all other projectiles are left
						// alone.
						if (component != null && component.projectileType == ProjectileType.AI && (component.particleType == ProjectileParticleType.Bomb || component.particleType == ProjectileParticleType.KamikadzeBomb))
						{
							component.GetComponent<ProjectileBomb>().Explode(false, false);
						}
						break;
					}
					case "BirdBonus":
						array[i].GetComponent<BirdBonusLogic>().KilledByPlayer(this.whoPlaced, false);
						break;
					case "BossCannon":
					case "Cannon":
					{
						float num5 = this.CalculateDamage(newForceMagnitude);
						this.OnCannonHit(array[i], num5);
						break;
					}
					}
				}
			}
		}
		base.StartCoroutine(this.EndRechargingEvent());
	}

	public void SetDamageMultiplier(float amount)
	{
		// Multiplies rather than sets, so calls compound: 2 then 1.5 gives 3 times the starting
		// value.
		this.damageMultiplier *= amount;
	}

	private void ApplyForce()
	{
		this.pointEffector.forceMagnitude = this.forceMagnitude;
		this.pointEffector.forceVariation = this.forceVariation;
	}

	private float CalculateDamage(float distance)
	{
		// Damage falls off linearly with distance. For example, radius 2, distance 0.5 and
		// multiplier 1 give (2 - 0.5) * 1 * 10 = 15. Because of Abs, a distance of 3 would also
		// give 10.
		return Mathf.Abs((this.circleCollider.radius - distance) * this.damageMultiplier * 10f);
	}

	private void ApplyCharacterDamage(Collider2D obj, float distance)
	{
		CharacterPart component = obj.GetComponent<CharacterPart>();
		if (component != null)
		{
			float damageMultiplier = this.CalculateDamage(distance);
			component.characterLogic.UnitHit(damageMultiplier);
		}
	}

	private void ApplyShipImpact(Collider2D obj, float newForceMagnitude)
	{
		ShipScrap component = obj.gameObject.GetComponent<ShipScrap>();
		if (component != null)
		{
			// The computed damage is passed as the force argument.
			component.module.PartsDestruction(component, newForceMagnitude, null, 10f);
		}
	}

	/// <summary>
	/// The second argument is the damage value from Explode, not a distance. Plain cannons take it
	/// whole; boss cannons route it to a cannon part.
	/// </summary>
	public void OnCannonHit(Collider2D obj, float distance = 0f)
	{
		CannonMain componentInParent = obj.gameObject.GetComponentInParent<CannonMain>();
		if (componentInParent != null)
		{
			if (obj.gameObject.CompareTag("Cannon"))
			{
				componentInParent.DealDamage(distance);
				return;
			}
			if (obj.gameObject.CompareTag("BossCannon"))
			{
				componentInParent.DealDamageOnCannonPart(distance);
			}
		}
	}

	private IEnumerator EndRechargingEvent()
	{
		this.pointEffector.enabled = true;
		// Two end-of-frame waits let the effector act with its original mask and force.
		yield return this.wfend;
		yield return this.wfend;
		// From here the mask is bit 20, so only layer 20 is pushed, at 1.3 times the force for 0.2
		// seconds.
		this.pointEffector.colliderMask = 1048576;
		this.pointEffector.forceMagnitude *= 1.3f;
		yield return this.ws20;
		this.pointEffector.enabled = false;
		this.DestroyObject();
		yield break;
	}

	private void DestroyObject()
	{
		// The delay adds 0.1 seconds after the effector is disabled.
		UnityEngine.Object.Destroy(base.gameObject, 0.1f);
	}
}
