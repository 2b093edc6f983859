/*
 * Runs an enemy cannon whose firing loop is a chain of DOTween tweens. Update counts down the
 * first-shot delay only while the sprite is visible, then StartShooting hands off to RotateCannon.
 * Each RotateCannon call refreshes the target and shot parameters, turns the barrel to the aim
 * angle plus a random offset, fires and recoils when the rotation finishes, then calls itself
 * again, until StopShooting kills the stored tween. Damage lowers health, and at zero
 * CannonDestroyed drops the barrel as a physics body, fades the sprites and destroys the object.
 * cannonPartsConstructive is the shared destroyed flag; once set, it blocks shooting, recoil and a
 * second destruction.
 */
using DG.Tweening;
using Logic;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class BigCannonLogic : CannonMain
{
	public Transform barrelTransform;

	public SpriteRenderer cannonSprite;

	public Transform muzzlePoint;

	public GameObject cannonShellPrefab;

	/// <summary>
	/// Force range for one shot, rewritten by UpdateShotParameters for each target type and scaled
	/// by the unit vector from CalculateArcVelocity in Shoot.
	/// </summary>
	public float minShotForce = 800f;

	public float maxShotForce = 900f;

	public float barrelAngle = 45f;

	public float barrelRotationDuration = 1f;

	/// <summary>
	/// Bounds of the random angle offset in degrees. Unity's Random.Range returns a value between
	/// the two bounds in either order, so min being above max still yields values in [-60, -35].
	/// </summary>
	public float angleOffsetMin = -35f;

	public float angleOffsetMax = -60f;

	public bool useRecoil = true;

	public float recoilDistance = 0.25f;

	public float recoilKickTime = 0.15f;

	public float recoilReturnTime = 0.25f;

	private Ease rotationEase = Ease.OutSine;

	private SpriteRenderer[] spriteRenderers;

	private Rigidbody2D barrelBody;

	/// <summary>
	/// Kept so StopShooting can kill the running rotation; killing a DOTween tween does not fire
	/// OnComplete by default, so the RotateCannon loop ends there.
	/// </summary>
	private Tweener rotationTween;

	[SuppressMessage("ReSharper", "UnusedMember.Local")]
	private void Update()
	{
		// Nothing counts down while the game is stopped or paused, so the first-shot delay only
		// elapses during live, visible play.
		if (!Logic.GlobalLogic.Instance.IsGameRunning)
		{
			return;
		}
		if (Logic.GlobalLogic.Instance.isGamePaused)
		{
			return;
		}
		if (isWaitingForAwake && cannonSprite.isVisible)
		{
			firstShootDelay -= Time.deltaTime;
			if (firstShootDelay <= 0f)
			{
				// StartShooting runs while isWaitingForAwake is still true, so GetShotDelay
				// returns 0 and the first rotation starts without an extra delay.
				StartShooting();
				isWaitingForAwake = false;
			}
		}
	}

	public override void CannonDestroyed()
	{
		// Once-only guard: a second hit or CannonierDied after destruction does nothing.
		if (cannonPartsConstructive)
		{
			return;
		}
		cannonPartsConstructive = true;
		shipMain.DestroyShipIfSpecialWeaponsDead();
		if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Submarine && cannonierLogic != null)
		{
			cannonierLogic.StickmanDeath();
		}
		// The cannonier is reparented before the sprites fade, so Destroy at the end of the fade
		// does not take it along.
		DetachCannonier();
		DisableBlinkFire();
		float mass = Random.Range(18f, 20f);
		float drag = Random.Range(8f, 10f);
		var layer = 16;
		if (shipMain.IsWaterSorterShip)
		{
			layer = 29;
			drag = 0.05f;
		}
		// The tween is killed before the barrel turns dynamic; otherwise the rotation tween would
		// keep setting the barrel's rotation while it falls.
		StopShooting();
		FadeSprites(spriteRenderers, new UnityAction(Destroy));
		barrelBody.bodyType = RigidbodyType2D.Dynamic;
		barrelBody.mass = mass;
		barrelBody.gravityScale = 3f;
		barrelBody.drag = drag;
		barrelBody.gameObject.layer = layer;
		// The barrel drops with a random push: x in [0, 10], y in [-10, 10].
		barrelBody.velocity = new Vector2(Random.Range(0f, 10f), Random.Range(-10f, 10f));
		NotifyCannonierOfDestruction();
		PushCannonParts(layer);
		DestroySubmarine();
	}

	/// <summary>
	/// Returns the elevation of the target-to-cannon vector in degrees, with -20 as its lower
	/// bound. With the cannon at (0,0) and the target at (10,-10), the vector is (-10,10) and the
	/// result is asin(0.707) = 45. A target at (10,10) gives -45, which becomes -20. With no
	/// target, the vector is zero, Normalize leaves it zero, and the result is 0.
	/// </summary>
	private float GetAimAngle()
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		if (enemyTarget)
		{
			num = enemyTarget.position.x;
			num2 = enemyTarget.position.y;
			num3 = transform.position.x;
			num4 = transform.position.y;
		}

		var vector = new Vector2(num3 - num, num4 - num2);
		vector.Normalize();
		float num5 = Mathf.Asin(vector.y) * 57.29578f;
		float num6 = -20f;
		if (num5 < num6)
		{
			num5 = num6;
		}
		return num5;
	}

	public override void StopShooting()
	{
		if (rotationTween != null)
		{
			rotationTween.Kill();
		}
	}

	/// <summary>
	/// Renderers and the barrel body are cached before Init so the destruction and fade paths can
	/// use them.
	/// </summary>
	private void Start()
	{
		spriteRenderers = CollectSpriteRenderers();
		barrelBody = barrelTransform.GetComponent<Rigidbody2D>();
		Init(false);
		InitCannonier();
	}

	public void __nd9db0caf10ac9a9b64088d5c()
	{
		if (!hadHitOnWater)
		{
			OnWaterHit(barrelBody, barrelTransform.GetComponent<Collider2D>());
			StopShooting();
		}
	}

	/// <summary>
	/// hadHitOnWater makes this run once; the shared OnWaterHit handles the barrel body and
	/// collider, and the rotation loop is stopped.
	/// </summary>
	public override void OnWaterHit()
	{
		if (hadHitOnWater)
		{
			return;
		}
		OnWaterHit(barrelBody, barrelTransform.GetComponent<Collider2D>());
		StopShooting();
	}

	/// <summary>
	/// Runs on the rotation tween's step completion, so the sound, shell and recoil come after the
	/// barrel reaches its angle.
	/// </summary>
	private void FireAndRecoil()
	{
		PlayLaunchSound();
		Shoot();
		Recoil();
	}

	private float GetRandomAngleSpread()
	{
		float result = Random.Range(angleOffsetMin, angleOffsetMax);
		return result;
	}

	private float GetRandomShotForce()
	{
		float result = Random.Range(minShotForce, maxShotForce);
		return result;
	}

	private void OnEnemiesResurrected()
	{
		Logic.GlobalLogic.Instance.AwakeEnemiesAfterRessurection(ResumeAfterResurrection);
	}

	public void SnapRecoil()
	{
		if (!useRecoil)
		{
			return;
		}
		if (cannonPartsConstructive)
		{
			return;
		}
		barrelTransform.DOLocalMove(barrelTransform.transform.right * recoilDistance, recoilKickTime, true).SetEase((Ease)(-54)).OnComplete(ReturnBarrel);
	}

	/// <summary>
	/// Sets offset bounds and force per target type. The values persist, so a target that is
	/// neither tower nor catapult keeps the previous ones. Example: a tower 10 units to the left of
	/// the muzzle (x offset -10 &gt; -30) gets offsets [-1, -25] and force 1850–1900. Single mortar
	/// cannons on ordinary ships keep their inspector values.
	/// </summary>
	private void UpdateShotParameters()
	{
		if (!shipMain.IsWaterSorterShip)
		{
			if (cannonierType == CannonController.CannonTypes.SingleMortierCannon)
			{
				return;
			}
			if (enemyTarget == towerTarget)
			{
				if ((enemyTarget.position - muzzlePoint.position).x > -30f)
				{
					angleOffsetMin = -1f;
					angleOffsetMax = -25f;
				}
				else
				{
					angleOffsetMin = -15f;
					angleOffsetMax = -24f;
				}
				minShotForce = 1850f;
				maxShotForce = 1900f;
			}
			else if (enemyTarget == catapultTarget)
			{
				angleOffsetMin = -15f;
				angleOffsetMax = -25f;
				minShotForce = 1400f;
				maxShotForce = 1450f;
			}
		}
		else if (enemyTarget == towerTarget)
		{
			angleOffsetMin = -5f;
			angleOffsetMax = -22f;
			minShotForce = 275f;
			maxShotForce = 300f;
		}
		else if (enemyTarget == catapultTarget)
		{
			angleOffsetMin = -5f;
			angleOffsetMax = -22f;
			minShotForce = 275f;
			maxShotForce = 300f;
		}
	}

	[SuppressMessage("ReSharper", "UnusedMember.Local")]
	private void OnDestroy()
	{
		StopShooting();
	}

	private float GetRandomAngleOffset()
	{
		float result = Random.Range(angleOffsetMin, angleOffsetMax);
		return result;
	}

	[SuppressMessage("ReSharper", "UnusedMember.Local")]
	private void OnDisable()
	{
		// Mirrors OnEnable so a disabled cannon gets no resurrection or stop events.
		Logic.GlobalLogic.Instance.m_playerRessurected -= OnEnemiesResurrected;
		EventManager.CatapultDied -= StopCannonBehaviour;
		EventManager.TowerDestroyed -= StopCannonBehaviour;
	}

	[SuppressMessage("ReSharper", "UnusedMember.Local")]
	private void OnEnable()
	{
		Logic.GlobalLogic.Instance.m_playerRessurected += OnEnemiesResurrected;
		EventManager.CatapultDied += StopCannonBehaviour;
		EventManager.TowerDestroyed += StopCannonBehaviour;
	}

	/// <summary>
	/// Delay before each rotation starts, drawn from [minShootDelay, maxShootDelay] once the first
	/// shot has been released.
	/// </summary>
	private float GetShotDelay()
	{
		float num = 0f;
		if (isWaitingForAwake)
		{
			return num;
		}
		num = Random.Range(minShootDelay, maxShootDelay);
		return num;
	}

	public void __nb7f4fcf08072ea227548be34(float damageAmount)
	{
		cannonHealth -= damageAmount;
		// Health is clamped between zero and the maximum txv after each hit.
		cannonHealth = Mathf.Clamp(cannonHealth, 0f, cannonHealthRemain);
		SoundMgr.Instance.CannonMetalHit();
		if (IsCannonDestroyed())
		{
			CannonDestroyed();
		}
	}

	public override void DealDamage(float healthForce)
	{
		cannonHealth -= healthForce;
		// Health stays in [0, cannonHealthRemain]; a hit larger than the remaining health leaves 0
		// and triggers destruction.
		cannonHealth = Mathf.Clamp(cannonHealth, 0f, cannonHealthRemain);
		SoundMgr.Instance.CannonMetalHit();
		if (IsCannonDestroyed())
		{
			CannonDestroyed();
		}
	}

	private void ReturnAfterRecoil()
	{
		if (cannonPartsConstructive)
		{
			return;
		}
		// Eases the barrel back to its local origin; skipped after destruction because the barrel
		// is then a physics body.
		barrelTransform.DOLocalMove(Vector3.zero, recoilReturnTime).SetEase(Ease.InSine);
	}

	/// <summary>
	/// With no target left, the tween and coroutines are stopped; RotateCannon then sees the null
	/// target and does not schedule another cycle.
	/// </summary>
	private void RefreshTarget()
	{
		ResetEnemyTarget();
		if (enemyTarget == null)
		{
			StopShooting();
			StopAllCoroutines();
		}
		else
		{
			UpdateShotParameters();
		}
	}

	public void __n41cd96fe8d5233e8b3500279()
	{
		if (!cannonPartsConstructive)
		{
			cannonPartsConstructive = true;
			shipMain.DestroyShipIfSpecialWeaponsDead();
			if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Flying && cannonierLogic != null)
			{
				cannonierLogic.StickmanDeath();
			}
			DetachCannonier();
			DisableBlinkFire();
			float mass = Random.Range(1972f, 1756f);
			float drag = Random.Range(388f, 228f);
			var layer = 16;
			if (shipMain.IsWaterSorterShip)
			{
				layer = 29;
				drag = 1782f;
			}
			StopShooting();
			FadeSprites(spriteRenderers, new UnityAction(Destroy));
			barrelBody.bodyType = RigidbodyType2D.Kinematic;
			barrelBody.mass = mass;
			barrelBody.gravityScale = 1558f;
			barrelBody.drag = drag;
			barrelBody.gameObject.layer = layer;
			barrelBody.velocity = new Vector2(Random.Range(1428f, 1081f), Random.Range(1328f, 1332f));
			NotifyCannonierOfDestruction();
			PushCannonParts(layer);
			DestroySubmarine();
		}
	}

	public void Recoil()
	{
		if (!useRecoil)
		{
			return;
		}
		if (cannonPartsConstructive)
		{
			return;
		}
		// Kicks the barrel along its local right axis by recoilDistance over recoilKickTime seconds; ReturnAfterRecoil
		// brings it back.
		barrelTransform.DOLocalMove(barrelTransform.transform.right * recoilDistance, recoilKickTime).SetEase(Ease.OutCirc).OnComplete(ReturnAfterRecoil);
	}

	/// <summary>
	/// The 10000 damage is clamped like any hit, so the cannon is destroyed whenever its health is
	/// at most 10000.
	/// </summary>
	public override void CannonierDied()
	{
		DisableBlinkFire();
		if (!cannonPartsConstructive)
		{
			DealDamage(10000f);
		}
	}

	/// <summary>
	/// Each guard leaves the cannon idle: no target, off-screen sprite, already sunk, or CanShoot
	/// false.
	/// </summary>
	public void StartShooting()
	{
		if (enemyTarget == null)
		{
			return;
		}
		if (cannonSprite != null && !cannonSprite.isVisible)
		{
			return;
		}
		if (HadHitWater())
		{
			return;
		}
		if (!CanShoot())
		{
			return;
		}
		RotateCannon();
	}

	public void ttx()
	{
		if (!useRecoil)
		{
			return;
		}
		if (cannonPartsConstructive)
		{
			return;
		}
		// The third DOLocalMove argument enables snapping, so the barrel moves in whole units;
		// ReturnBarrel snaps as well.
		barrelTransform.DOLocalMove(barrelTransform.transform.right * recoilDistance, recoilKickTime, true).SetEase((Ease)(-114)).OnComplete(ReturnBarrel);
	}

	private void ReturnBarrel()
	{
		if (cannonPartsConstructive)
		{
			return;
		}
		barrelTransform.DOLocalMove(Vector3.zero, recoilReturnTime, true).SetEase(Ease.InCubic);
	}

	/// <summary>
	/// Targets are cleared and reacquired before the loop restarts, so the cannon does not aim at
	/// targets held from before the resurrection.
	/// </summary>
	private void ResumeAfterResurrection()
	{
		ResetEnemyTargets();
		RefreshTarget();
		StartShooting();
	}

	/// <summary>
	/// Same computation as CalculateArcVelocity.
	/// </summary>
	protected Vector3 tua(Vector3 toTarget, float angle)
	{
		float y = toTarget.y;
		toTarget.y = 0f;
		float num = toTarget.magnitude;
		float f = angle * 0.017453292f;
		toTarget.y = num * Mathf.Tan(f);
		num += y / Mathf.Tan(f);
		float num2 = Mathf.Sqrt(num * Physics2D.gravity.magnitude / Mathf.Sin(2f * f));
		return num2 * toTarget.normalized;
	}

	private void InitCannonier()
	{
		// Submarine cannons do not play the cannonier blink.
		if (shipMain.ThisShipCategory == ShipMain.ShipCategory.Submarine)
		{
			return;
		}
		if (cannonierLogic != null)
		{
			PlayBlink();
		}
	}

	public void __nf4ae091bed758344af091431()
	{
		if (!cannonPartsConstructive)
		{
			cannonPartsConstructive = true;
			shipMain.DestroyShipIfSpecialWeaponsDead();
			if (shipMain.ThisShipCategory == (ShipMain.ShipCategory)4 && cannonierLogic != null)
			{
				cannonierLogic.StickmanDeath();
			}
			DetachCannonier();
			DisableBlinkFire();
			float mass = Random.Range(901f, 82f);
			float drag = Random.Range(327f, 1764f);
			var layer = 16;
			if (shipMain.IsWaterSorterShip)
			{
				layer = 29;
				drag = 314f;
			}
			StopShooting();
			FadeSprites(spriteRenderers, new UnityAction(Destroy));
			barrelBody.bodyType = RigidbodyType2D.Kinematic;
			barrelBody.mass = mass;
			barrelBody.gravityScale = 192f;
			barrelBody.drag = drag;
			barrelBody.gameObject.layer = layer;
			barrelBody.velocity = new Vector2(Random.Range(737f, 1521f), Random.Range(883f, 940f));
			NotifyCannonierOfDestruction();
			PushCannonParts(layer);
			DestroySubmarine();
		}
	}

	/// <summary>
	/// One cycle of the firing loop: OnComplete calls RotateCannon again, so the loop repeats until
	/// a guard returns or StopShooting kills rotationTween.
	/// </summary>
	public void RotateCannon()
	{
		if (!CanShoot())
		{
			return;
		}
		if (shipMain.IsOnScrapAlready)
		{
			StopShooting();
			StopAllCoroutines();
		}
		RefreshTarget();
		if (enemyTarget == null)
		{
			return;
		}
		if (cannonPartsConstructive)
		{
			return;
		}
		if (!cannonSprite.isVisible)
		{
			return;
		}
		// Aim angle plus a random offset in [angleOffsetMin, angleOffsetMax]; those bounds are reset per target in
		// UpdateShotParameters before this runs.
		barrelAngle = GetAimAngle() + GetRandomAngleOffset();
		// Ordinary ships cap the angle at -20. Example: an aim of -20 and an offset of -40 give
		// -60, which stays; an aim of 45 and an offset of -10 give 35, which becomes -20.
		if (!shipMain.IsWaterSorterShip && barrelAngle > -20f)
		{
			barrelAngle = -20f;
		}
		var quaternion = Quaternion.Euler(0f, 0f, barrelAngle);
		if (cannonierLogic != null && cannonierLogic.isDead)
		{
			return;
		}
		float delay = GetShotDelay();
		rotationTween = barrelTransform.DORotateQuaternion(quaternion, barrelRotationDuration).OnStart(TransitionToFire).SetEase(rotationEase).OnStepComplete(FireAndRecoil)
			.SetDelay(delay)
			.OnComplete(RotateCannon);
	}

	private void DetachCannonier()
	{
		// The cannonier is left in place if it is already dead or the ship is a water-sorter ship.
		if (cannonierLogic != null && !shipMain.IsWaterSorterShip && !cannonierLogic.animationController.IsStickmanDead())
		{
			cannonierLogic.transform.SetParent(transform.parent);
			if (cannonierLogic.CharacterSortingGroup != null && sortingGroup != null)
			{
				cannonierLogic.CharacterSortingGroup.sortingOrder = sortingGroup.sortingOrder;
				cannonierLogic.CharacterSortingGroup.sortingLayerName = sortingGroup.sortingLayerName;
			}
		}
	}

	/// <summary>
	/// cannonSprite comes first, then the SpriteRenderer of each non-null part body; the array is
	/// the fade set for destruction.
	/// </summary>
	private SpriteRenderer[] CollectSpriteRenderers()
	{
		var list = new List<SpriteRenderer>();
		list.Add(cannonSprite);
		if (cannonPartsRigidbody.Length > 0)
		{
			for (int i = 0; i < cannonPartsRigidbody.Length; i++)
			{
				if (cannonPartsRigidbody[i] != null)
				{
					list.Add(cannonPartsRigidbody[i].GetComponent<SpriteRenderer>());
				}
			}
		}
		return list.ToArray();
	}

	public void __n9fa5f1dbeb285b3e8623c8c7()
	{
		if (hadHitOnWater)
		{
			return;
		}
		OnWaterHit(barrelBody, barrelTransform.GetComponent<Collider2D>());
		StopShooting();
	}

	private GameObject CreateProjectile()
	{
		GameObject gameObject;
		// Auto cannons take a shell from the shop's pool; others instantiate the prefab. Both are
		// moved to the muzzle and unparented so they fly free of the ship.
		if (!isAutoCannon)
		{
			gameObject = Instantiate(cannonShellPrefab, transform.position, transform.rotation);
		}
		else
		{
			gameObject = IngameShop.Instance.BorrowProjectile(3, false);
		}
		gameObject.transform.position = muzzlePoint.position;
		gameObject.transform.parent = null;
		gameObject.GetComponent<Projectile>().InitEnemyProjectile(true, 5);
		return gameObject;
	}

	public void __nf3ca9bca5fe4f6eddbfa9713()
	{
		DisableBlinkFire();
		if (!cannonPartsConstructive)
		{
			DealDamage(126f);
		}
	}

	/// <summary>
	/// Repeats the RotateCannon guards because this runs at the end of a tween that may have
	/// started before the cannonier died or the cannon was destroyed.
	/// </summary>
	private void Shoot()
	{
		if ((cannonierLogic != null) && cannonierLogic.isDead)
		{
			return;
		}
		if (cannonPartsConstructive)
		{
			return;
		}
		if (shipMain.IsOnScrapAlready)
		{
			return;
		}
		if (!cannonSprite.isVisible)
		{
			return;
		}
		var gameObject = CreateProjectile();
		var component = gameObject.GetComponent<Rigidbody2D>();
		Vector2 v = (Vector2)enemyTarget.position;
		if (!shipMain.IsWaterSorterShip && cannonierType == CannonController.CannonTypes.SingleMortierCannon)
		{
			// Single mortar cannons on ordinary ships aim with the muzzle-to-target offset and use
			// gravity 2.5 on the shell.
			v = (Vector2)(enemyTarget.position - muzzlePoint.position);
			component.gravityScale = 2.5f;
		}
		float angle = Mathf.Abs(barrelAngle);
		float num = GetRandomShotForce();
		// Water-sorter ships skip the ballistic solution and fire along the barrel's negative
		// right axis with force times 100, for example 275–300 becoming 27500–30000.
		var vector2 = !shipMain.IsWaterSorterShip ? CalculateArcVelocity(v, angle) : barrelTransform.right * -1f;
		if (shipMain.IsWaterSorterShip)
		{
			num *= 100f;
		}
		component.AddForce(vector2 * num);
		SoundMgr.Instance.CannonShoot();
		CreateParticleEffectOnCannon(barrelTransform, muzzlePoint);
	}

	/// <summary>
	/// Ballistic launch velocity for a given elevation. It keeps the horizontal distance d, sets
	/// the height to d·tan(angle) so the direction has that elevation, adds y/tan(angle) to d for
	/// the target's height, and uses speed = sqrt(d·g / sin(2·angle)). For d = 10, y = 0, angle 45
	/// and g = 9.81, the speed is about 9.9 along (10, 10) normalized.
	/// </summary>
	protected Vector3 CalculateArcVelocity(Vector3 toTarget, float angle)
	{
		float y = toTarget.y;
		toTarget.y = 0f;
		float num = toTarget.magnitude;
		float f = angle * 0.017453292f;
		toTarget.y = num * Mathf.Tan(f);
		num += y / Mathf.Tan(f);
		float num2 = Mathf.Sqrt(num * Physics2D.gravity.magnitude / Mathf.Sin(2f * f));
		return num2 * toTarget.normalized;
	}

	public void tuj()
	{
		if (!CanShoot())
		{
			return;
		}
		if (shipMain.IsOnScrapAlready)
		{
			StopShooting();
			StopAllCoroutines();
		}
		RefreshTarget();
		if (enemyTarget == null)
		{
			return;
		}
		if (cannonPartsConstructive)
		{
			return;
		}
		if (!cannonSprite.isVisible)
		{
			return;
		}
		barrelAngle = GetAimAngle() + GetRandomAngleSpread();
		if (!shipMain.IsWaterSorterShip && barrelAngle > -20f)
		{
			barrelAngle = -20f;
		}
		var quaternion = Quaternion.Euler(0f, 0f, barrelAngle);
		if (cannonierLogic != null && cannonierLogic.isDead)
		{
			return;
		}
		float delay = GetShotDelay();
		rotationTween = barrelTransform.DORotateQuaternion(quaternion, barrelRotationDuration).OnStart(TransitionToFire).SetEase(rotationEase).OnStepComplete(FireAndRecoil)
			.SetDelay(delay)
			.OnComplete(tuj);
	}

	/// <summary>
	/// Ordinary ships make the cannonier decide only while the ship is not drowning. Water-sorter
	/// and cannonier-less flying ships that are not yet scrap send the balloon up.
	/// </summary>
	private void NotifyCannonierOfDestruction()
	{
		if (cannonierLogic != null)
		{
			if (!shipMain.IsWaterSorterShip)
			{
				if (!shipMain._drownShip.isDrowning)
				{
					cannonierLogic.animationController.GetDecision(false);
				}
			}
			else if (shipMain._flyingShip != null && !shipMain.IsOnScrapAlready)
			{
				if (cannonierLogic.animationController != null)
				{
					cannonierLogic.animationController.GetDecision(true);
				}
				shipMain.TriggerBallonToSky();
			}
		}
		else if (shipMain._flyingShip != null && !shipMain.IsOnScrapAlready)
		{
			shipMain.TriggerBallonToSky();
		}
	}

	/// <summary>
	/// Passed to FadeSprites as the callback that removes the whole cannon object once the fade
	/// ends.
	/// </summary>
	public void Destroy()
	{
		Destroy(gameObject);
	}
}
