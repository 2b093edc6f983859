/*
 * A tower piece that takes hits, breaks, falls and can be put back. DealDamage plays a sound,
 * subtracts health and calls DestroyPart when health reaches zero. DestroyPart makes the body
 * dynamic, gives it material-based falling physics, breaks the parts listed as supported, then
 * fades the piece and hides it after a delay. A critical piece instead ends the whole tower
 * through TowerLogic. RecoverPart, ResetPart and ReturnPart tween the piece back to the pose
 * cached in Start, so Start must run before any of them. The broken-part list, the tower-destroyed
 * flag and the catapult all live on the shared TowerLogic parent.
 */
using UnityEngine;
using DG.Tweening;
using Logic;
using iv = GameMaterials;

[RequireComponent(typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D))]
public class TowerComponent : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start by CacheInitialState from the parent hierarchy; almost every method
	/// dereferences it.
	/// </summary>
	[HideInInspector]
	public TowerLogic towerLogic;
	public Rigidbody2D body;
	public PolygonCollider2D polygonCollider;
	public SpriteRenderer spriteRenderer;
	/// <summary>
	/// Destroying this part with destroySupported true also destroys each of these; they then break
	/// their own supported parts in turn.
	/// </summary>
	public TowerComponent[] supportedParts;
	[Space(5)]
	public iv protectionMaterial;
	public float health;
	public float maxHealth;
	public bool isBackPart;
	public bool isInnerPart;
	public bool ignoreCatapultCollision;
	/// <summary>
	/// A critical part has its max health scaled by the tower's critical factor, and destroying it
	/// ends the tower.
	/// </summary>
	public bool isCritical;
	public bool isBlocked;
	public bool autoDestroy;
	public bool isTowerChild;
	[HideInInspector]
	public bool inWater;
	[HideInInspector]
	public bool hitGround;
	[HideInInspector]
	public bool hitByExplosion;
	[Space(10)]
	public bool isDestroyed;
	/// <summary>
	/// Captured once in Start; AnimateRecovery and OnRecoveryComplete return the part to these
	/// values.
	/// </summary>
	Vector3 startPosition;
	Quaternion startRotation;
	Transform startParent;
	float criticalDelay = 0.75f;
	float fadeDelay = 3.0f;
	int startSortingOrder;
	float fadeDuration = 1.5f;
	Tweener fadeTween;
	[Space(10)]
	public bool destroyInEditor;
	public bool recoverInEditor;
	/// <summary>
	/// Once set, other parts that touch this one stop colliding with it, and
	/// ForceUpUpperPartsFromExplosion leaves it alone. Recovery clears it.
	/// </summary>
	public void HitByExplosion()
	{
		hitByExplosion = true;
	}
	void SetPhysicsMaterial()
	{
		PhysicsMaterial2D physicsMaterial = GetPhysicsMaterial();
		polygonCollider.sharedMaterial = physicsMaterial;
	}
	/// <summary>
	/// Does nothing once the tower is destroyed. The part leaves the broken list, loses its
	/// transient flags and gets full health. Its body goes kinematic, and it returns to its cached
	/// parent and pose over 2 seconds. Until OnRecoveryComplete runs, it draws on the Water layer
	/// at order 100.
	/// </summary>
	public void RecoverPart()
	{
		if (towerLogic.towerDestroyed)
			return;
		towerLogic.RemoveBrokenPart(this);
		isDestroyed = false;
		inWater = false;
		hitGround = false;
		hitByExplosion = false;
		ResetHealth();
		fadeTween.Kill();
		ResetBody();
		fadeDelay = 3.0f;
		fadeDuration = 1.5f;
		criticalDelay = 0.75f;
		GameExtensions.SetSortingLayer(spriteRenderer, GameExtensions.Layers.Water, 100);
		transform.parent = startParent;
		DestroyStuckArrows();
		AnimateRecovery();
	}
	public void DestroyPart(bool destroySupported = true, bool applyForce = true)
	{
		// This guard ends cascades, so parts that list each other as supported do not recurse
		// forever.
		if (isDestroyed)
			return;
		health = 0;
		isDestroyed = true;
		body.bodyType = RigidbodyType2D.Dynamic;
		body.WakeUp();
		if (applyForce)
		{
			// Random push of -10 to 10 sideways and 2 to 10 upward, plus a random spin.
			body.velocity = new Vector2(Random.Range(-10.0f, 10.0f), Random.Range(2.0f, 10.0f));
			body.AddTorque(Random.Range(-10.0f, 10.0f), ForceMode2D.Impulse);
		}
		ApplyFallingPhysics();
		// Moving the part out from under the tower lets it fall freely instead of moving with the
		// tower.
		transform.SetParent(towerLogic.transform.parent);
		SetFallingSortingOrder();
		if (destroySupported)
		{
			DestroySupportedParts();
		}
		if (gameObject.activeSelf)
			this.RunDelayed(FadeAndHide, fadeDelay);
		if (isCritical)
		{
			// A critical part destroys the tower, kills the catapult stickmen and the tower
			// warrior, and stops this part's tweens. It is not added to the broken list.
			towerLogic.TowerDestroyed();
			KillCatapultStickmans();
			towerLogic.KillStickmanWarriorOnTower();
			if (gameObject.activeSelf)
				this.RunDelayed(OnCriticalDestroyed, criticalDelay);
			StopTweens();
		}
		else
		{
			towerLogic.AddBrokenPart(this);
		}
		IgnoreBrokenPartsCollision();
	}
	public void HealPart()
	{
		health = maxHealth;
	}
	void HandlePartCollision(Collision2D collision)
	{
		// A part already hit by an explosion skips this random pass-through.
		if (hitByExplosion)
			return;
		if (collision.collider.gameObject.CompareTag("TowerPart"))
		{
			var otherPart = collision.collider.gameObject.GetComponent<TowerComponent>();
			if (otherPart != null)
			{
				// When another tower part hits harder than 5 units of relative speed, the roll
				// above 70 out of 0–100 gives about a 30% chance. On success the two colliders
				// ignore each other from then on.
				if (collision.relativeVelocity.magnitude > 5f)
				{
					float chance = Random.Range(0f, 100f);
					if (chance > 70.0f)
					{
						Physics2D.IgnoreCollision(otherPart.polygonCollider, polygonCollider);
					}
				}
			}
		}
	}
	void ShowHitParticle(float damage, Vector3 hitPoint)
	{
		// Damage under 2 shows no particle. A zero hit point means no point was given, so the
		// part's own position is used.
		if (damage < 2.0f)
			return;
		Vector3 particlePosition;
		if (hitPoint == Vector3.zero)
		{
			particlePosition = transform.position;
		}
		else
		{
			particlePosition = hitPoint;
		}
		towerLogic.OnHitParticle(protectionMaterial, particlePosition);
	}
	public void ForceUpUpperPartsFromExplosion()
	{
		if (!hitByExplosion)
		{
			// Parts not hit by the explosion are launched straight up at 20–25 with a small random
			// spin.
			body.velocity = new Vector2(0, Random.Range(20.0f, 25.0f));
			body.AddTorque(Random.Range(-2.0f, 2.0f), ForceMode2D.Impulse);
		}
	}
	void ResetHealth()
	{
		float partHealth = towerLogic.GetPartHealth(protectionMaterial);
		// For example, a part health of 100 and a critical factor of 3 give a critical part a max
		// health of 300.
		maxHealth = partHealth;
		if (isCritical)
			maxHealth *= towerLogic.GetCriticalFactor();
		health = maxHealth;
	}
	void IgnoreExplodedPart(Collision2D collision)
	{
		if (collision.collider.gameObject.CompareTag("TowerPart"))
		{
			var otherPart = collision.gameObject.GetComponent<TowerComponent>();
			if (otherPart != null && otherPart.hitByExplosion)
			{
				Physics2D.IgnoreCollision(otherPart.polygonCollider, polygonCollider);
			}
		}
	}
	/// <summary>
	/// Same as RecoverPart, except Kill(true) completes the fade tween before killing it rather
	/// than stopping it where it is.
	/// </summary>
	public void ResetPart()
	{
		if (towerLogic.towerDestroyed)
			return;
		towerLogic.RemoveBrokenPart(this);
		isDestroyed = false;
		inWater = false;
		hitGround = false;
		hitByExplosion = false;
		ResetHealth();
		fadeTween.Kill(true);
		ResetBody();
		fadeDelay = 3.0f;
		fadeDuration = 1.5f;
		criticalDelay = 0.75f;
		GameExtensions.SetSortingLayer(spriteRenderer, GameExtensions.Layers.Water, 100);
		transform.parent = startParent;
		DestroyStuckArrows();
		AnimateRecovery();
	}
	void IgnoreBrokenPartsCollision()
	{
		// When reached from DestroyPart this holds, so the part stops colliding with every part in
		// the tower's broken list.
		if (isDestroyed && health <= 0)
		{
			for (int i = 0; i < towerLogic.BrokenParts.Length; i++)
			{
				Physics2D.IgnoreCollision(towerLogic.BrokenParts[i].polygonCollider, polygonCollider);
			}
		}
	}
	void FadeOut(float duration, UnityEngine.Events.UnityAction onComplete = null)
	{
		fadeTween = GameExtensions.FadeOutTween(spriteRenderer, duration, onComplete);
	}
	bool IsBroken()
	{
		if (health <= 0)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Sets inWater first so ApplyFallingPhysics will not overwrite the water values. Mass is five
	/// times the area of the world bounds. For example, 2×1.5 bounds give mass 15 and drag 9–10,
	/// while 1×1 bounds give mass 5, which is under 15, so drag is 10–15.
	/// </summary>
	public void OnWaterHit()
	{
		inWater = true;
		if (body == null)
		{
			return;
		}
		var area = polygonCollider.bounds.size.x * polygonCollider.bounds.size.y;
		var mass = area * 5f;
		var drag = Random.Range(9f, 10f);
		if (mass < 15)
		{
			drag = Random.Range(10f, 15f);
		}
		body.mass = mass;
		body.drag = drag;
		body.angularDrag = 0.5f;
	}
	void OnCriticalDestroyed()
	{
		if (towerLogic.HasCatapult)
			towerLogic.passCatapult.IgnoreCollisionWithTower();
	}
	public void RestoreHealth()
	{
		health = maxHealth;
	}
	void AnimateRecovery()
	{
		spriteRenderer.DOColor(Color.white, 1.45f);
		// Rotation and position both ease over 2 s. The move's completion restores the sorting
		// order and collider.
		transform.DORotateQuaternion(startRotation, 2.0f).SetEase(Ease.InOutQuad);
		transform.DOMove(startPosition, 2.0f).SetEase(Ease.InOutQuad).OnComplete(OnRecoveryComplete);
	}
	void ResetCollisionDetection()
	{
		body.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
	}
	public void TowerHitSound()
	{
		switch (protectionMaterial)
		{
			case iv.Wood:
				SoundMgr.Instance.ShipWoodHit();
				break;
			case iv.Stone:
				SoundMgr.Instance.StonePartHit();
				break;
			case iv.Metal:
				SoundMgr.Instance.StonePartHit();
				break;
		}
	}
	void DestroyStuckArrows()
	{
		if (transform.childCount > 0)
		{
			ArrowControllerD[] arrows = gameObject.GetComponentsInChildren<ArrowControllerD>();
			for (int i = 0; i < arrows.Length; i++)
				arrows[i].SelfDestroy();
		}
	}
	void PlayArrowHitSound()
	{
		switch (protectionMaterial)
		{
			case iv.Stone:
				SoundMgr.Instance.HelmetHit();
				break;
			case iv.Metal:
				SoundMgr.Instance.HelmetHit();
				break;
		}
	}
	void KillCatapultStickmans()
	{
		if (isCritical)
			towerLogic.passCatapult.KillStickmans();
	}
	/// <summary>
	/// Heavier materials fall faster. Wood gets mass 1.75–2.25 and gravity 3.5, stone 7–8 and 5,
	/// metal 10–12 and 5.5.
	/// </summary>
	void ApplyFallingPhysics()
	{
		if (inWater)
			return;
		float mass = 0;
		float gravityScale = 0;
		switch (protectionMaterial)
		{
			case iv.Wood:
				mass = Random.Range(1.75f, 2.25f);
				gravityScale = 3.5f;
				break;
			case iv.Stone:
				mass = Random.Range(7.0f, 8.0f);
				gravityScale = 5;
				break;
			case iv.Metal:
				mass = Random.Range(10.0f, 12.0f);
				gravityScale = 5.5f;
				break;
		}
		body.mass = mass;
		body.gravityScale = gravityScale;
		body.drag = 0;
		body.angularDrag = 0.05f;
	}
	/// <summary>
	/// Same as RecoverPart, but clears arrows through ReleaseStuckArrows instead of
	/// DestroyStuckArrows.
	/// </summary>
	public void ReturnPart()
	{
		if (towerLogic.towerDestroyed)
			return;
		towerLogic.RemoveBrokenPart(this);
		isDestroyed = false;
		inWater = false;
		hitGround = false;
		hitByExplosion = false;
		ResetHealth();
		fadeTween.Kill();
		ResetBody();
		fadeDelay = 3.0f;
		fadeDuration = 1.5f;
		criticalDelay = 0.75f;
		GameExtensions.SetSortingLayer(spriteRenderer, GameExtensions.Layers.Water, 100);
		transform.parent = startParent;
		ReleaseStuckArrows();
		AnimateRecovery();
	}
	public void ArrowHit(ArrowLogic arrow, Collider2D arrowCollider)
	{
		PlayArrowHitSound();
		// Wood holds the arrow as kinematic. Stone and metal bounce it off the part's centre with
		// factors -0.5 and -0.7.
		switch (protectionMaterial)
		{
			case iv.Wood:
				arrow.SetKinematicArrow(arrowCollider, false);
				break;
			case iv.Stone:
				arrow.Reflect(transform.position, -0.5f);
				break;
			case iv.Metal:
				arrow.Reflect(transform.position, -0.7f);
				break;
		}
	}
	void Start()
	{
		CacheInitialState();
		IgnoreCatapultCollision();
		// This turns off collisions between all objects on this part's layer, not only for this
		// part.
		Physics2D.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
	}
	void OnGroundHit(Vector3 position)
	{
		ParticleManager.Instance.ShowParticle(ParticleType.Ground, position, Quaternion.identity, null);
		hitGround = true;
	}
	void OnRecoveryComplete()
	{
		spriteRenderer.sortingOrder = startSortingOrder;
		GameExtensions.SetSortingLayer(spriteRenderer, GameExtensions.Layers.Default, startSortingOrder);
		polygonCollider.enabled = true;
	}
	/// <summary>
	/// The hit sound plays even in god mode or when the part is already broken. Damage of 5 or less
	/// changes no health. For example, health 20 and damage 25 clamp to 0, and the part is
	/// destroyed. Continuous collision is enabled for 0.1 s after every counted hit.
	/// </summary>
	public void DealDamage(float damage, Vector3 hitPoint, bool showParticle = true)
	{
		TowerHitSound();
		if (GameBalance.data.GOD_MODE == 1)
			return;
		if (IsBroken())
		{
			return;
		}
		if (showParticle)
			ShowHitParticle(damage, hitPoint);
		if (damage > 5.0f)
		{
			ApplyDamage(damage);
		}
		SoundMgr.Instance.TowerHit();
		if (IsBroken())
		{
			DestroyPart();
		}
		EnableContinuousCollision();
	}
	void OnDrawGizmosSelected()
	{
		if (supportedParts != null)
		{
			if (supportedParts.Length <= 0)
				return;
			for (int i = 0; i < supportedParts.Length; i++)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawLine(transform.position, supportedParts[i].transform.position);
			}
		}
	}
	void ReleaseStuckArrows()
	{
		if (transform.childCount > 0)
		{
			ArrowControllerD[] arrows = gameObject.GetComponentsInChildren<ArrowControllerD>();
			for (int i = 1; i < arrows.Length; i++)
				arrows[i].DestroyArrow();
		}
	}
	/// <summary>
	/// In the game scene, a destroyed part that leaves the camera is hidden at once rather than
	/// waiting for its fade.
	/// </summary>
	void OnBecameInvisible()
	{
		if (SELNONO_ScenesLoader.instance.IsGameScene())
		{
			if (isDestroyed)
				HidePart();
		}
	}
	void SetFallingSortingOrder()
	{
		// Falling back parts draw at order 4, behind front parts at 5.
		if (isBackPart)
		{
			spriteRenderer.sortingOrder = 4;
		}
		else
		{
			spriteRenderer.sortingOrder = 5;
		}
	}
	/// <summary>
	/// The object stays active. Only the physics stops and the collider turns off, which
	/// OnRecoveryComplete turns back on.
	/// </summary>
	void HidePart()
	{
		ResetBody();
		spriteRenderer.sortingOrder = startSortingOrder;
		polygonCollider.enabled = false;
	}
	void EnableContinuousCollision()
	{
		body.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		this.RunDelayed(ResetCollisionDetection, 0.1f);
	}
	/// <summary>
	/// Reactivates the part if needed and applies health and the per-material physics material. The
	/// body starts asleep so the tower stays still until hit.
	/// </summary>
	public void InitPart()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		ResetHealth();
		SetPhysicsMaterial();
		body.sleepMode = RigidbodySleepMode2D.StartAsleep;
	}
	void OnDrawGizmos()
	{
		if (isCritical)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(transform.position, 0.425f);
		}
	}
	void CacheInitialState()
	{
		towerLogic = GetComponentInParent<TowerLogic>();
		startPosition = transform.position;
		startRotation = transform.rotation;
		startParent = transform.parent;
		startSortingOrder = spriteRenderer.sortingOrder;
	}
	void ResetBody()
	{
		// Kinematic with zeroed motion keeps the part from being moved by physics while it tweens
		// home.
		body.isKinematic = true;
		body.velocity = Vector2.zero;
		body.angularVelocity = 0;
		body.mass = 1;
		body.gravityScale = 1;
		body.drag = 0;
		body.angularDrag = 0;
		body.sleepMode = RigidbodySleepMode2D.StartAsleep;
	}
	/// <summary>
	/// Returns null for a material other than wood, stone or metal.
	/// </summary>
	PhysicsMaterial2D GetPhysicsMaterial()
	{
		if (protectionMaterial == iv.Wood)
			return towerLogic.references.firstPhysicsMaterial;
		if (protectionMaterial == iv.Stone)
			return towerLogic.references.secondPhysicsMaterial;
		if (protectionMaterial == iv.Metal)
			return towerLogic.references.thirdPhysicsMaterial;
		return null;
	}
	void StopTweens()
	{
		transform.DOKill();
	}
	void ApplyDamage(float damage)
	{
		health -= damage;
		// For example, health 50 and damage 80 give -30, which is clamped to 0.
		health = Mathf.Clamp(health, 0, maxHealth);
	}
	void FadeAndHide()
	{
		FadeOut(fadeDuration, () =>
		{
			HidePart();
		});
	}
	void DestroySupportedParts()
	{
		// Null, already destroyed or inactive entries are skipped.
		if (supportedParts.Length == 0)
			return;
		for (int i = 0; i < supportedParts.Length; i++)
		{
			if (supportedParts[i] != null)
			{
				if (supportedParts[i].isDestroyed == false)
				{
					if (supportedParts[i].gameObject.activeSelf == true)
					{
						supportedParts[i].DestroyPart();
					}
				}
			}
		}
	}
	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.gameObject.CompareTag("Ground"))
		{
			// Only the first ground contact since the last reset shows a ground particle.
			if (hitGround)
				return;
			OnGroundHit((Vector3)collision.contacts[0].point);
		}
		IgnoreExplodedPart(collision);
		HandlePartCollision(collision);
	}
	void IgnoreCatapultCollision()
	{
		var catapult = towerLogic.passCatapult;
		// The loop runs over the catapult's parts even when ignoreCatapultCollision is false; the
		// flag is only checked inside.
		for (int i = 0; i < catapult.catapultParts.Length; i++)
		{
			CatapultComponent catapultPart = catapult.catapultParts[i];
			if (ignoreCatapultCollision)
				Physics2D.IgnoreCollision(catapultPart.GetComponent<Collider2D>(), polygonCollider);
		}
	}
}
