using System;
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// Base of every thrown or fired shot: the player's catapult stones, bombs and fire stones, the
	/// enemies' cannon balls and missiles, and the skills' rains. It holds the shot's kind (projectileKind) and
	/// side (projectileSide), its body, and the hold / launch / return-to-pool cycle.
	/// </summary>
	public class Projectile : MonoBehaviour
	{
		/// <summary>
		/// Kind of the shot.
		/// </summary>
		public ProjectileKind projectileKind;

		/// <summary>
		/// Side the shot belongs to; set from the launching catapult in Init.
		/// </summary>
		public Side projectileSide;

		/// <summary>
		/// Catalogue entry the shot was made from (its statistics name).
		/// </summary>
		public ProjectileBehaviour.ProjectileRank projectileRank;

		/// <summary>
		/// Damage of a direct hit and push given to a ship on impact (ian / iao for the split parts).
		/// </summary>
		public float damage = 10f;
		public float forceOnShipHit = 10f;

		/// <summary>
		/// The sprite is hidden when the shot is stopped by a collider disabler wall.
		/// </summary>
		public bool hideSpriteAtWall = true;

		public SpriteRenderer spriteRenderer;

		public bool isShot;
		public bool isInvisible;
		public bool destroyed;
		public bool collide;
		public bool isExploded;
		public bool isHarmless;
		public bool is_immortal;
		public bool isGO;
		public bool isWater;
		public bool shouldnt_destroy_timemode;
		/// <summary>
		/// Set once a shield has sent the shot back; a reflected stone no longer counts as friendly.
		/// </summary>
		public bool isReflected;
		public bool startsEnabled;

		/// <summary>
		/// Instance ids of the objects already hit during this flight.
		/// </summary>
		public List<int> sunkShipIds = new List<int>();

		/// <summary>
		/// The body in flight; null until the shot is launched.
		/// </summary>
		protected Rigidbody2D flyingBody;

		protected Rigidbody2D body;
		/// <summary>
		/// Enemy cannon type, picks the throw direction of AI shots.
		/// </summary>
		protected int aiType = -1;

		private const int MaxMultiKillCount = 3;

		private Rigidbody2D customRigidbody;
		private bool hitCounted;

		/// <summary>
		/// Catalogue index when the shot came from ProjectileControl's pool; -1 for a shot made
		/// elsewhere, which is destroyed instead of pooled.
		/// </summary>
		internal int poolIndex = -1;

		public bool colliderEnabled
		{
			get { return GetComponent<Collider2D>() != null && GetComponent<Collider2D>().enabled; }
			set
			{
				foreach (Collider2D c in GetComponents<Collider2D>())
				{
					c.enabled = value;
				}
			}
		}

		public TargetType targetType
		{
			get { return projectileSide == Side.AI ? TargetType.AI : TargetType.None; }
		}

		/// <summary>
		/// Bomb for the shots that strike by exploding.
		/// </summary>
		public TargetType bonusType
		{
			get { return particleType != ProjectileParticleType.None || projectileKind == ProjectileKind.WaterMine ? TargetType.Bomb : TargetType.None; }
		}

		public ProjectileParticleType particleType
		{
			get
			{
				switch (projectileKind)
				{
					case ProjectileKind.Bomb:
					case ProjectileKind.BombThorns:
					case ProjectileKind.BossProjectile:
						return ProjectileParticleType.Bomb;
					case ProjectileKind.KamikadzeBomb:
						return ProjectileParticleType.KamikadzeBomb;
				}
				return ProjectileParticleType.None;
			}
		}

		/// <summary>
		/// The kind as ships, storms and stickmen read it; shots of the AI that have no kind of their
		/// own there read as AI.
		/// </summary>
		public ProjectileType projectileType
		{
			get
			{
				switch (projectileKind)
				{
					case ProjectileKind.Stone:
						return ProjectileType.Stone;
					case ProjectileKind.Steel:
						return ProjectileType.Steel;
					case ProjectileKind.StoneThorns:
						return ProjectileType.StoneThorns;
					case ProjectileKind.WaterMine:
						return ProjectileType.WaterMine;
					case ProjectileKind.ShootPart:
						return ProjectileType.ShootPart;
				}
				return projectileSide == Side.AI ? ProjectileType.AI : ProjectileType.Stone;
			}
		}

		public bool isGamePaused
		{
			get { return Time.timeScale <= 0f; }
		}

		protected virtual void Awake()
		{
			body = GetComponent<Rigidbody2D>();
			if (spriteRenderer == null)
			{
				spriteRenderer = GetComponent<SpriteRenderer>();
			}
		}

		protected virtual void Awake_Original()
		{
		}

		protected virtual void Awake_Patch_1()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void LateUpdate()
		{
		}

		public virtual void FixedUpdate()
		{
		}

		public virtual void LateUpdate2()
		{
		}

		public virtual void LateUpdate3()
		{
		}

		public virtual void FixedUpdate2()
		{
		}

		public virtual void FixedUpdate4()
		{
		}

		public virtual void FixedUpdate5()
		{
		}

		private void OnBecameVisible()
		{
			IsVisible();
		}

		private void OnBecameInvisible()
		{
			IsInVisible();
		}

		public virtual void IsVisible()
		{
		}

		public virtual void IsInVisible()
		{
		}

		/// <summary>
		/// Readies the shot for a new flight. With an owner (the catapult's bucket) the shot is held
		/// there, kinematic, until Shoot; a shot without one (a skill's or a mine) keeps its body as it
		/// is. A null catapult keeps the side the shot already has; invisible shots start with their
		/// colliders off, for their spawner to switch on.
		/// </summary>
		public virtual void Init(Transform owner, CatapultLogic catapultLogic, bool invisible = false)
		{
			if (catapultLogic != null)
			{
				projectileSide = catapultLogic.gfx;
			}
			isInvisible = invisible;
			destroyed = false;
			collide = false;
			isExploded = false;
			isHarmless = false;
			isReflected = false;
			hitCounted = false;
			sunkShipIds = new List<int>();
			enabled = true;
			if (invisible)
			{
				colliderEnabled = false;
			}
			if (owner != null)
			{
				isShot = false;
				flyingBody = null;
				base.transform.position = owner.position;
				base.transform.parent = owner;
				if (body != null)
				{
					body.velocity = Vector2.zero;
					body.angularVelocity = 0f;
					body.bodyType = RigidbodyType2D.Kinematic;
				}
				if (spriteRenderer != null)
				{
					spriteRenderer.enabled = true;
				}
			}
		}

		/// <summary>
		/// Launches the shot: power is ThrowCalculator's 1..12 scale and gives the impulse for the
		/// shot's side; flip picks the alternate direction. Zero power only frees the body.
		/// </summary>
		public virtual void Shoot(float force = 0f, bool flip = false)
		{
			base.transform.parent = null;
			flyingBody = body;
			isShot = true;
			enabled = true;
			if (body != null)
			{
				body.bodyType = RigidbodyType2D.Dynamic;
				if (force != 0f)
				{
					body.AddForce(ThrowCalculator.GetThrowForce(projectileSide, force, flip, aiType), ForceMode2D.Impulse);
				}
			}
		}

		/// <summary>
		/// A shot fired by an enemy cannon or submarine: it belongs to the AI. A launched one gets a
		/// free body; a held one (a missile still in its hatch) stays kinematic.
		/// </summary>
		public virtual void InitEnemyProjectile(bool launched, int cannonType)
		{
			projectileSide = Side.AI;
			aiType = cannonType;
			isShot = launched;
			isHarmless = false;
			isExploded = false;
			enabled = true;
			flyingBody = body;
			if (body != null)
			{
				body.bodyType = launched ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
			}
		}

		/// <summary>
		/// A shot dropped by one of the player's skills.
		/// </summary>
		public virtual void InitProjectileSkill()
		{
			projectileSide = Side.Player1;
			isShot = true;
			flyingBody = body;
			if (body != null)
			{
				body.bodyType = RigidbodyType2D.Dynamic;
			}
		}

		public Rigidbody2D GetRigidbody()
		{
			if (customRigidbody != null)
			{
				return customRigidbody;
			}
			return body;
		}

		public void SetCustomRigidbody(Rigidbody2D rb)
		{
			customRigidbody = rb;
		}

		public float GetForceOnShipHit()
		{
			return forceOnShipHit;
		}

		/// <summary>
		/// Thorns hit twice and steel four times as hard as a plain stone.
		/// </summary>
		public float GetDamageByProjectileType()
		{
			switch (projectileKind)
			{
				case ProjectileKind.StoneThorns:
					return damage * 2f;
				case ProjectileKind.Steel:
					return damage * 4f;
			}
			return damage;
		}

		/// <summary>
		/// Only the player's shots count as hits, once per flight.
		/// </summary>
		public void HitShipPart_Statistics()
		{
			if (hitCounted || projectileSide == Side.AI)
			{
				return;
			}
			hitCounted = true;
			StatisticsManager.instance.SaveTotalHits();
		}

		/// <summary>
		/// The player's shot sank a ship: in a single game the second and third ship sunk by the same
		/// shot each pay the multi-kill bonus (as a skill's kills do in SkillsMain.KillShip).
		/// </summary>
		public void ProjectileKillShip(ShipMain ship)
		{
			if (projectileSide == Side.AI || ship == null || NewDataController.Instance.GetGameMode() != GameMode.Single)
			{
				return;
			}
			int id = ship.gameObject.GetInstanceID();
			if (sunkShipIds.Contains(id))
			{
				return;
			}
			if (sunkShipIds.Count > 0 && sunkShipIds.Count < MaxMultiKillCount)
			{
				GlobalLogic.Instance.AddCoins(GameBalance.data.MULTI_KILL_BONUS_GOLD);
				GameMenuControl.Instance.PopupBonusKill(sunkShipIds.Count);
			}
			sunkShipIds.Add(id);
		}

		/// <summary>
		/// A hit on a character's centre counts like a hit on a ship part.
		/// </summary>
		protected void CenterHit<T>(T unitType)
		{
			HitShipPart_Statistics();
		}

		/// <summary>
		/// True when a character hit must be ignored: the shot is not flying yet, or the character is
		/// already dead.
		/// </summary>
		protected bool AIDataProcessing(CharacterPart part)
		{
			return !isShot || part.characterLogic.isDead;
		}

		/// <summary>
		/// Damages the enemy cannon the collider belongs to; zero damage means the shot's own.
		/// </summary>
		public void OnCannonHit(Collider2D obj, float cannonDamage = 0f)
		{
			if (projectileSide == Side.AI)
			{
				return;
			}
			CannonMain cannon = obj.gameObject.GetComponentInParent<CannonMain>();
			if (cannon == null)
			{
				return;
			}
			if (cannonDamage == 0f)
			{
				cannonDamage = GetDamageByProjectileType();
			}
			if (obj.gameObject.CompareTag("BossCannon"))
			{
				cannon.DealDamageOnCannonPart(cannonDamage);
			}
			else
			{
				cannon.DealDamage(cannonDamage);
			}
			HitShipPart_Statistics();
		}

		/// <summary>
		/// A shot of the other side met in the air: an enemy bomb goes off.
		/// </summary>
		protected void SnitchAttack(Projectile other)
		{
			ProjectileBomb bomb = other as ProjectileBomb;
			if (bomb != null && !bomb.isExploded)
			{
				bomb.Explode(false, false);
			}
		}

		/// <summary>
		/// Shields handle shots by their triggers, so a solid contact with one is dropped.
		/// </summary>
		protected void RestoreShield(Collision2D collision)
		{
			if (collision.gameObject.GetComponent<PvEShield>() != null && GetComponent<Collider2D>() != null)
			{
				Physics2D.IgnoreCollision(collision.collider, GetComponent<Collider2D>());
			}
		}

		/// <summary>
		/// Hitting a ship's part faster than 3 units/s runs the given breaking action.
		/// </summary>
		protected void OnTrapDetected(Collision2D collision, Action onTrap)
		{
			if (collision.relativeVelocity.magnitude > 3f && onTrap != null)
			{
				onTrap();
			}
		}

		/// <summary>
		/// A shield sent the shot back: it now belongs to the shield's side and flies away from it.
		/// </summary>
		public void OnReflectProjectile(Side team, Vector2 direction)
		{
			projectileSide = team;
			isReflected = true;
			Rigidbody2D rb = GetRigidbody();
			if (rb != null)
			{
				rb.velocity = -rb.velocity + direction;
			}
		}

		public void ToggleSpriteRenderer(bool show)
		{
			if (spriteRenderer != null)
			{
				spriteRenderer.enabled = show;
			}
		}

		/// <summary>
		/// Sets the draw order of the shot and its children.
		/// </summary>
		public void SetSortingLayer(int order)
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				r.sortingOrder = order;
			}
		}

		public void PoolOffScreen(int order)
		{
			SetSortingLayer(order);
		}

		/// <summary>
		/// Sets the draw order of the children only (the shot's graphics).
		/// </summary>
		protected void ChangeChildTag(GameObject root, int order)
		{
			foreach (Renderer r in root.GetComponentsInChildren<Renderer>(true))
			{
				if (r.gameObject != root)
				{
					r.sortingOrder = order;
				}
			}
		}

		/// <summary>
		/// Stops the fire and trail particles, e.g. when the shot falls into water.
		/// </summary>
		public void DisableParticles(Collider2D col)
		{
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.Stop(true, ParticleSystemStopBehavior.StopEmitting);
			}
		}

		/// <summary>
		/// The shot fell into the water: it slows down, sinks harmlessly and goes back to the pool.
		/// </summary>
		public virtual void WaterHit()
		{
			if (isHarmless)
			{
				return;
			}
			isHarmless = true;
			Rigidbody2D rb = GetRigidbody();
			if (rb != null)
			{
				rb.velocity *= 0.25f;
				rb.drag = 2f;
			}
			DisableParticles(null);
			Invoke("ReturnToPoolNow", 2f);
		}

		/// <summary>
		/// Sends the shot back to the pool a moment later, or calls that off.
		/// </summary>
		public void ToggleReturnDelayed(bool scheduleReturn)
		{
			if (scheduleReturn)
			{
				ReturnToPoolDeleayed();
			}
			else
			{
				CancelInvoke("ReturnToPoolNow");
			}
		}

		public void ReturnToPoolDeleayed()
		{
			Invoke("ReturnToPoolNow", 1f);
		}

		private void ReturnToPoolNow()
		{
			ReturnToPool(false);
		}

		public void FullDestroyDelayed(float time)
		{
			Destroy(base.gameObject, time);
		}

		/// <summary>
		/// Stops the shot and hands it back to ProjectileControl's pool; a shot that did not come
		/// from the pool is destroyed. isOpened tells the shot was broken open (shattered).
		/// </summary>
		public virtual void ReturnToPool(bool isOpened = false)
		{
			CancelInvoke();
			isShot = false;
			flyingBody = null;
			if (body != null)
			{
				body.velocity = Vector2.zero;
				body.angularVelocity = 0f;
				body.bodyType = RigidbodyType2D.Kinematic;
			}
			if (poolIndex >= 0)
			{
				ProjectileControl.Instance.ReturnProjectile(this);
			}
			else
			{
				Destroy(base.gameObject);
			}
		}
	}
}
