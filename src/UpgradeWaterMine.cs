/*
 * Controls a water mine's Rigidbody2D and decides which colliders it ignores, working with a
 * ProjectileBomb on the same GameObject and with the shared
 * UpgradesControl.Instance.spawnedWaterMines list. Awake caches both components, and the other
 * methods rely on those cached fields. Init then starts physics and sets up the bomb, and it makes
 * the mine ignore the player and every listed mine. Trigger and collision callbacks keep adding
 * ignore pairs as new objects touch the mine, and they remember the first WaterTrigger touched,
 * whose colliderId picks the splash point later. Visibility and whirlpool calls switch the body
 * between Static and Dynamic, and OnExlpode takes the mine out of the shared list and hides it.
 */
using System;
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeWaterMine : MonoBehaviour
{
	/// <summary>
	/// Undoes the whirlpool hold: the body becomes dynamic again, the bomb's whirlpool colliders
	/// are turned back on and the stuck flag is cleared.
	/// </summary>
	private void EnableRigidbody()
	{
		this.masterOfSolitude.bodyType = RigidbodyType2D.Dynamic;
		// Clearing first and then assigning leaves only FreezePositionX, so the mine can move only
		// vertically.
		this.masterOfSolitude.constraints = RigidbodyConstraints2D.None;
		this.masterOfSolitude.constraints = RigidbodyConstraints2D.FreezePositionX;
		this.masterOfSolitude.freezeRotation = true;
		this.wtrMnProjectileScript.ToggleCollidersForWhirlpool(true);
		this.wtrMnProjectileScript.isStuckInWhirlpool = false;
	}

	/// <summary>
	/// delay is given in seconds and is passed to RunDelayed, which runs EnableRigidbody after it
	/// has elapsed.
	/// </summary>
	public void EnableMineAfterWhirlpool(float delay)
	{
		this.RunDelayed(new UnityEngine.Events.UnityAction(this.EnableRigidbody), delay);
	}

	/// <summary>
	/// Each helper tests its own tag, so one contact matches at most one of them.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D aCollision)
	{
		this.ToggleIgnoreMinesCollider(aCollision);
		this.IgnoreCollisionWhirlpool(aCollision);
		this.IgnoreCannonCollision(aCollision);
	}

	private void Awake()
	{
		// Cached here because Init, the whirlpool methods and the visibility methods all use these
		// two references.
		this.masterOfSolitude = base.GetComponent<Rigidbody2D>();
		this.wtrMnProjectileScript = base.GetComponent<ProjectileBomb>();
	}

	public void CreateParticleAndSplash()
	{
		UnityEngine.Object.Instantiate<GameObject>(this.splashParticle, base.transform.position, Quaternion.identity);
		ZippyWater2D currentWater = Singleton<ReferencesHolder>.instance.waterChanger.GetCurrentWater();
		// The splash is placed three columns before the water trigger's colliderId and clamped at
		// zero, so colliderId 5 gives 2 and colliderId 2 gives 0. This needs a WaterTrigger to
		// have been recorded already.
		int num = this.zippyWater2DCollider.colliderId - 3;
		if (this.zippyWater2DCollider.colliderId - 3 <= 0)
		{
			num = 0;
		}
		currentWater.Splash(num, this.explosionForce, 1f, 2f, false);
		// The air explosion is offset from the mine by particleOffsetX and particleOffsetY, which
		// are 3 and 3 by default.
		UnityEngine.Object.Instantiate<GameObject>(this.inWaterAirExplosion, base.transform.position + new Vector3(this.particleOffsetX, this.particleOffsetY, 0f), Quaternion.identity);
	}

	/// <summary>
	/// delayedStart chooses the start-up path. When false, physics resumes at once; when true, it resumes
	/// after a short random wait and mass and drag are reset later.
	/// </summary>
	public void Init(bool delayedStart)
	{
		// Without a delayed start, the body leaves kinematic mode at once, and mass and drag are
		// left as they are.
		if (!delayedStart)
		{
			this.masterOfSolitude.isKinematic = false;
		}
		else
		{
			// Each mine waits a different 0.05 to 0.1 seconds, so mines created together don't all
			// start moving on the same frame.
			float num = UnityEngine.Random.Range(0.05f, 0.1f);
			this.RunDelayed(new UnityEngine.Events.UnityAction(this.ReEnableRigidbody), num);
			// With the default customTimeToMoveAway of 0.5 seconds, massToUse (15.6) and drag
			// (0.1) are applied half a second after Init.
			this.RunDelayed(new UnityEngine.Events.UnityAction(this.ResetDragAndMass), this.customTimeToMoveAway);
		}
		this.wasObtained = true;
		this.masterOfSolitude.constraints = RigidbodyConstraints2D.FreezePositionX;
		this.masterOfSolitude.freezeRotation = true;
		// This configures the sibling bomb as a water mine that is underwater, with control scheme
		// WaterMine, before its colliders are enabled.
		this.wtrMnProjectileScript.InitWaterMine(true);
		this.wtrMnProjectileScript.fragPlanetShutUp = true;
		this.wtrMnProjectileScript.controlSchemeProjectile = ControlSchemeProjectiles.WaterMine;
		this.wtrMnProjectileScript.Init(null, null, true);
		this.wtrMnProjectileScript.EnablingCollider();
		this.wtrMnProjectileScript.ToggleIsUnderWater(true);
		if (this.wasObtained)
		{
			Physics2D.IgnoreCollision(this.wtrMnCollider, Singleton<ReferencesHolder>.instance.playerCollider);
			// Pairs this mine's two colliders with each listed mine's wtrMnCollider, so mines
			// already spawned don't push against this one.
			for (int i = 0; i < UpgradesControl.Instance.spawnedWaterMines.Count; i++)
			{
				Physics2D.IgnoreCollision(this.wtrMnCollider, UpgradesControl.Instance.spawnedWaterMines[i].wtrMnCollider);
				Physics2D.IgnoreCollision(this.wtrMnCollider2, UpgradesControl.Instance.spawnedWaterMines[i].wtrMnCollider);
			}
		}
	}

	private void ResetDragAndMass()
	{
		this.masterOfSolitude.mass = this.massToUse;
		this.masterOfSolitude.drag = this.drag;
	}

	private void ToggleIgnoreMinesCollider(Collision2D collision)
	{
		// Mine-to-mine contact covers three collider pairs: main with main, second with second,
		// and second with the other mine's main.
		ProjectileBomb component = collision.gameObject.GetComponent<ProjectileBomb>();
		if (component != null && component.GetComponent<UpgradeWaterMine>() != null)
		{
			Physics2D.IgnoreCollision(this.wtrMnCollider, component.GetComponent<UpgradeWaterMine>().wtrMnCollider);
			Physics2D.IgnoreCollision(this.wtrMnCollider2, component.GetComponent<UpgradeWaterMine>().wtrMnCollider2);
			Physics2D.IgnoreCollision(this.wtrMnCollider2, component.GetComponent<UpgradeWaterMine>().wtrMnCollider);
		}
	}

	private void GetWaterTriggerComponent(Collider2D other)
	{
		// Only the first WaterTrigger entered is kept, and later triggers don't replace it.
		if (other.gameObject.CompareTag("WaterTrigger") && this.zippyWater2DCollider == null)
		{
			ZippyWater2DCollider component = other.gameObject.GetComponent<ZippyWater2DCollider>();
			this.zippyWater2DCollider = component;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		this.IgnoreProjectileCollider(other);
		this.IgnoreCannonCollider(other);
		this.IgnoreArrowCollider(other);
		this.IgnoreParticleCollider(other);
		this.IgnoreExplosionCollider(other);
		this.GetWaterTriggerComponent(other);
	}

	private void IgnoreProjectileCollider(Collider2D other)
	{
		if (other.gameObject.CompareTag("Projectile"))
		{
			Projectile component = other.gameObject.GetComponent<Projectile>();
			ProjectileBomb component2 = other.gameObject.GetComponent<ProjectileBomb>();
			// A plain Projectile is ignored on both colliders. A bomb is handled only when it is
			// also a water mine.
			if (component != null)
			{
				Physics2D.IgnoreCollision(this.wtrMnCollider, component.GetComponent<Collider2D>());
				Physics2D.IgnoreCollision(this.wtrMnCollider2, component.GetComponent<Collider2D>());
			}
			if (component2 != null && component2.GetComponent<UpgradeWaterMine>() != null)
			{
				Physics2D.IgnoreCollision(this.wtrMnCollider, component2.GetComponent<UpgradeWaterMine>().wtrMnCollider);
				Physics2D.IgnoreCollision(this.wtrMnCollider2, component2.GetComponent<UpgradeWaterMine>().wtrMnCollider2);
				Physics2D.IgnoreCollision(this.wtrMnCollider2, component2.GetComponent<UpgradeWaterMine>().wtrMnCollider);
			}
		}
	}

	private void IgnoreCannonCollider(Collider2D other)
	{
		if (other.gameObject.CompareTag("Cannon"))
		{
			// Besides the two assigned colliders, the first Collider2D found on this GameObject is
			// also paired with the cannon.
			Physics2D.IgnoreCollision(base.GetComponent<Collider2D>(), other.gameObject.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(this.wtrMnCollider, other.gameObject.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(this.wtrMnCollider2, other.gameObject.GetComponent<Collider2D>());
		}
	}

	private void IgnoreArrowCollider(Collider2D other)
	{
		if (other.gameObject.CompareTag("e_arrow"))
		{
			// Arrows are ignored only by wtrMnCollider2, for both their own collider and the first
			// one found in their children.
			Physics2D.IgnoreCollision(this.wtrMnCollider2, other.gameObject.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(this.wtrMnCollider2, other.gameObject.GetComponentInChildren<Collider2D>());
		}
	}

	private void IgnoreParticleCollider(Collider2D other)
	{
		if (other.gameObject.CompareTag("ProjectileParticle"))
		{
			Physics2D.IgnoreCollision(base.GetComponent<Collider2D>(), other.gameObject.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(this.wtrMnCollider2, other.gameObject.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(this.wtrMnCollider, other.gameObject.GetComponent<Collider2D>());
		}
	}

	private void IgnoreExplosionCollider(Collider2D other)
	{
		if (other.gameObject.CompareTag("Explosion"))
		{
			ProjectileExplosion component = other.gameObject.GetComponent<ProjectileExplosion>();
			if (component != null)
			{
				// The pairing uses the explosion's explosionCollider field and not whatever
				// collider raised the trigger.
				Physics2D.IgnoreCollision(base.GetComponent<Collider2D>(), component.explosionCollider);
				Physics2D.IgnoreCollision(this.wtrMnCollider2, component.explosionCollider);
				Physics2D.IgnoreCollision(this.wtrMnCollider, component.explosionCollider);
			}
		}
	}

	private void IgnoreCollisionWhirlpool(Collision2D collision)
	{
		// Enemies and the player are ignored here only by wtrMnCollider, and only after a real
		// contact.
		if (collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Player"))
		{
			Physics2D.IgnoreCollision(this.wtrMnCollider, collision.gameObject.GetComponent<Collider2D>());
		}
	}

	private void IgnoreCannonCollision(Collision2D collision)
	{
		if (collision.gameObject.CompareTag("Cannon"))
		{
			Physics2D.IgnoreCollision(base.GetComponent<Collider2D>(), collision.gameObject.GetComponent<Collider2D>());
			Physics2D.IgnoreCollision(this.wtrMnCollider, collision.gameObject.GetComponent<Collider2D>());
		}
	}

	public void OnExlpode()
	{
		// Removing the mine from the shared list means mines that call Init later won't pair with
		// it. Its main collider and visuals are switched off, but the GameObject stays active.
		UpgradesControl.Instance.spawnedWaterMines.Remove(this);
		SoundMgr.Instance.WatermineExplosion();
		this.wtrMnCollider.enabled = false;
		this.mineGFX.SetActive(false);
	}

	public void OnWatermineIsVisible()
	{
		this.masterOfSolitude.bodyType = RigidbodyType2D.Dynamic;
		this.masterOfSolitude.constraints = RigidbodyConstraints2D.None;
		this.masterOfSolitude.constraints = RigidbodyConstraints2D.FreezePositionX;
		this.masterOfSolitude.freezeRotation = true;
	}

	public void OnWatermineIsInvisible()
	{
		// In a game scene, the whirlpool colliders are also turned off before the body is frozen
		// as Static. Other scenes only freeze it.
		if (SELNONO_ScenesLoader.instance.IsGameScene())
		{
			this.wtrMnProjectileScript.ToggleCollidersForWhirlpool(false);
			this.masterOfSolitude.bodyType = RigidbodyType2D.Static;
		}
		else
		{
			this.masterOfSolitude.bodyType = RigidbodyType2D.Static;
		}
	}

	private void Update()
	{
		// V explodes the last mine in the shared list, and B repeats the water splash from
		// CreateParticleAndSplash with no particles.
		if (Input.GetKeyDown(KeyCode.V))
		{
			ProjectileBomb component = UpgradesControl.Instance.spawnedWaterMines[UpgradesControl.Instance.spawnedWaterMines.Count - 1].GetComponent<ProjectileBomb>();
			component.Explode(false, false);
		}
		if (Input.GetKeyDown(KeyCode.B))
		{
			ZippyWater2D currentWater = Singleton<ReferencesHolder>.instance.waterChanger.GetCurrentWater();
			int num = this.zippyWater2DCollider.colliderId - 3;
			if (this.zippyWater2DCollider.colliderId - 3 <= 0)
			{
				num = 0;
			}
			currentWater.Splash(num, this.explosionForce, 1f, 2f, false);
		}
	}

	/// <summary>
	/// Delayed counterpart of the immediate branch in Init.
	/// </summary>
	private void ReEnableRigidbody()
	{
		this.masterOfSolitude.isKinematic = false;
	}

	/// <summary>
	/// Mass applied by ResetDragAndMass after customTimeToMoveAway.
	/// </summary>
	public float massToUse = 15.6f;

	public float drag = 0.1f;

	/// <summary>
	/// Seconds after Init before massToUse and drag are applied. This is used only on the
	/// delayed-start path.
	/// </summary>
	public float customTimeToMoveAway = 0.5f;

	/// <summary>
	/// Force passed to the water surface's Splash.
	/// </summary>
	public float explosionForce = 500f;

	/// <summary>
	/// Main collider. Explosion turns it off, and it is also paired with enemies, the player,
	/// cannons and other mines.
	/// </summary>
	public UnityEngine.Collider2D wtrMnCollider;

	/// <summary>
	/// Second collider. It is the only one paired with arrows.
	/// </summary>
	public UnityEngine.Collider2D wtrMnCollider2;

	public UnityEngine.GameObject mineGFX;

	public UnityEngine.GameObject splashParticle;

	public UnityEngine.GameObject inWaterAirExplosion;

	public float particleOffsetX = 3f;

	public float particleOffsetY = 3f;

	/// <summary>
	/// Init sets this to true.
	/// </summary>
	public bool wasObtained;

	public UpgradeObjectType mineUpgradeType;

	/// <summary>
	/// Assigned in Awake from this GameObject's Rigidbody2D.
	/// </summary>
	[HideInInspector]
	public UnityEngine.Rigidbody2D masterOfSolitude;

	/// <summary>
	/// Null until a WaterTrigger is entered.
	/// </summary>
	private ZippyWater2DCollider zippyWater2DCollider;

	private ProjectileBomb wtrMnProjectileScript;
}
