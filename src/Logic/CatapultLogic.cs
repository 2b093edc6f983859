using UnityEngine;

namespace Logic
{
	/// <summary>
	/// The player's catapult on the tower. A drag (or Aim/Fire calls) sets the throw power; the arm
	/// turns to ThrowCalculator's angle for it and the aiming dots show the path; on release the
	/// loaded shot (the catalogue entry chosen in battle, else the plain stone) is launched with
	/// ThrowCalculator's force for the catapult's side, and the next one is loaded after reloadTime.
	/// The parts (CatapultComponent) pass their hits here; at zero health the catapult blows up and
	/// the round is lost.
	/// </summary>
	public class CatapultLogic : MonoBehaviour
	{
		/// <summary>
		/// The catapult's body.
		/// </summary>
		public GameObject catapult;

		/// <summary>
		/// The throwing arm, turned to the aim angle.
		/// </summary>
		public Transform arm;

		/// <summary>
		/// Where the loaded shot sits until it is thrown.
		/// </summary>
		public Transform projectileHolder;

		public CharacterLogic[] m_charOnCatapult;
		public CatapultComponent[] catapultParts;

		public GameObject aimDotPrefab;
		public GameObject explosionPrefab;
		public GameObject goldenRain;

		public Side gfx = Side.Player1;
		public float health = 100f;
		public float reloadTime = 0.5f;
		public float explosionForce = 5f;

		/// <summary>
		/// The aiming helper (the holder of the aiming dots); it lives outside the catapult.
		/// </summary>
		internal GameObject m_user;
		public bool m_catapultDead;
		/// <summary>
		/// The catapult is only set up for show (menu and shop), not fighting; InitCatapultIngame
		/// makes it fight.
		/// </summary>
		internal bool isDisplayOnly = true;
		/// <summary>
		/// Frozen in the ice: it can no longer throw and the climbers stop.
		/// </summary>
		internal bool isIceMassiveRewarded;

		private const float WarriorHitDamage = 1f;

		private float m_health;
		private float m_swipeFactor = 1f;
		public float m_power = ThrowCalculator.MinPower;
		private bool m_aimingEnabled = true;
		private bool m_isAiming;
		private bool m_isDragging;
		private bool m_alternate;
		private Vector3 m_dragStart;
		public Projectile m_loadedProjectile;
		private int m_loadedIndex = -1;
		private Transform[] m_aimDots = new Transform[0];

		public Side m_playerNumber
		{
			get { return gfx == Side.AI ? Side.AI : Side.Player1; }
		}

		/// <summary>
		/// Sets up the catapult's crew, parts and health; it stays for show until InitCatapultIngame.
		/// </summary>
		public void InitCatapultInPool()
		{
			if (m_charOnCatapult == null || m_charOnCatapult.Length == 0)
			{
				m_charOnCatapult = GetComponentsInChildren<CharacterLogic>();
			}
			if (catapultParts == null || catapultParts.Length == 0)
			{
				catapultParts = GetComponentsInChildren<CatapultComponent>();
			}
			for (int i = 0; i < catapultParts.Length; i++)
			{
				catapultParts[i].SetCatapult(this);
			}
			if (catapult == null)
			{
				catapult = base.gameObject;
			}
			m_health = health;
			m_catapultDead = false;
			isIceMassiveRewarded = false;
			isDisplayOnly = true;
		}

		/// <summary>
		/// Makes the catapult fight: aiming on, aiming dots made, first shot loaded.
		/// </summary>
		public void InitCatapultIngame()
		{
			isDisplayOnly = false;
			m_aimingEnabled = true;
			CreateAimingDots();
			LoadProjectile();
		}

		private void Update()
		{
			if (!m_aimingEnabled || m_catapultDead || isDisplayOnly || isIceMassiveRewarded || Time.timeScale <= 0f)
			{
				return;
			}
			// A finger held on a battle button is not an aim.
			if (InitController.Instance.isInputBlocked)
			{
				return;
			}
			bool pressed;
			Vector3 pointer;
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				pressed = touch.phase != TouchPhase.Ended;
				pointer = touch.position;
			}
			else
			{
				pressed = Input.GetMouseButton(0);
				pointer = Input.mousePosition;
			}
			if (pressed && !m_isDragging)
			{
				m_isDragging = true;
				m_dragStart = pointer;
			}
			else if (pressed)
			{
				// A drag shorter than 2% of the screen height is a tap, not an aim.
				float distance = Vector3.Distance(pointer, m_dragStart);
				if (distance > Screen.height * 0.02f)
				{
					Aim(distance / (Screen.height * 0.5f) * ThrowCalculator.MaxPower * m_swipeFactor);
				}
			}
			else if (m_isDragging)
			{
				m_isDragging = false;
				Release();
			}
		}

		/// <summary>
		/// Aims with the given power (clamped to ThrowCalculator's 1..12); while reloading only the arm
		/// moves.
		/// </summary>
		public void Aim(float power)
		{
			if (m_catapultDead || isDisplayOnly || !m_aimingEnabled)
			{
				return;
			}
			m_power = Mathf.Clamp(power, ThrowCalculator.MinPower, ThrowCalculator.MaxPower);
			m_isAiming = true;
			if (arm != null)
			{
				arm.localRotation = Quaternion.Euler(0f, 0f, ThrowCalculator.GetPlayerAngle(m_power));
			}
			UpdateAimingDots();
		}

		/// <summary>
		/// Throws the loaded shot with the aimed power; the next one is loaded after reloadTime.
		/// </summary>
		public void Release()
		{
			if (!m_isAiming)
			{
				return;
			}
			m_isAiming = false;
			ShowAimingDots(false);
			if (arm != null)
			{
				arm.localRotation = Quaternion.identity;
			}
			if (m_loadedProjectile == null)
			{
				return;
			}
			Projectile projectile = m_loadedProjectile;
			m_loadedProjectile = null;
			projectile.Shoot(m_power, m_alternate);
			// The double catapult throws from its two arms in turn.
			m_alternate = !m_alternate;
			ProjectileControl.Instance.UseProjectile(m_loadedIndex);
			if (GlobalLogic.Instance != null)
			{
				GlobalLogic.Instance.m_isCatapultShoot = true;
			}
			StatisticsManager.instance.SaveTotalShots();
			Invoke("LoadProjectile", reloadTime);
		}

		/// <summary>
		/// Aims and throws at once (nothing is thrown while reloading).
		/// </summary>
		public void Fire(float power)
		{
			Aim(power);
			Release();
		}

		public void ChangeSwipeFactor(float factor)
		{
			m_swipeFactor = factor;
		}

		/// <summary>
		/// The projectile type was changed in battle: the loaded shot is swapped for the new one.
		/// </summary>
		public void ChangeProjectileTypeAtAiming()
		{
			if (m_loadedProjectile != null && m_loadedIndex != GetCurrentProjectileIndex())
			{
				Projectile old = m_loadedProjectile;
				m_loadedProjectile = null;
				old.ReturnToPool(false);
			}
			LoadProjectile();
		}

		/// <summary>
		/// The chosen catalogue entry while some are left, else the plain stone (and the choice is
		/// dropped).
		/// </summary>
		private int GetCurrentProjectileIndex()
		{
			int index = GlobalLogic.Instance != null ? GlobalLogic.Instance.m_changeBallType : -1;
			if (index < 0)
			{
				return 0;
			}
			if (!ProjectileControl.Instance.HasProjectile(index))
			{
				if (GlobalLogic.Instance != null)
				{
					GlobalLogic.Instance.m_changeBallType = -1;
				}
				return 0;
			}
			return index;
		}

		private void LoadProjectile()
		{
			if (m_catapultDead || isDisplayOnly || m_loadedProjectile != null)
			{
				return;
			}
			m_loadedIndex = GetCurrentProjectileIndex();
			m_loadedProjectile = ProjectileControl.Instance.GetProjectile(m_loadedIndex);
			m_loadedProjectile.Init(projectileHolder != null ? projectileHolder : base.transform, this);
		}

		/// <summary>
		/// Drops the loaded shot back into the pool.
		/// </summary>
		private void UnloadProjectile()
		{
			CancelInvoke("LoadProjectile");
			if (m_loadedProjectile != null)
			{
				Projectile projectile = m_loadedProjectile;
				m_loadedProjectile = null;
				projectile.ReturnToPool(false);
			}
		}

		public void ToggleAllAimings(bool aimingEnabled)
		{
			m_aimingEnabled = aimingEnabled;
			if (!aimingEnabled)
			{
				m_isAiming = false;
				m_isDragging = false;
				ShowAimingDots(false);
			}
		}

		/// <summary>
		/// The shop takes the catapult for show: no aiming, no shot held.
		/// </summary>
		public void FreeCatapult()
		{
			ToggleAllAimings(false);
			UnloadProjectile();
		}

		/// <summary>
		/// Back from the shop: aiming on and a shot loaded.
		/// </summary>
		public void ResumeCatapult()
		{
			ToggleAllAimings(true);
			LoadProjectile();
		}

		private void CreateAimingDots()
		{
			if (m_user != null)
			{
				return;
			}
			m_user = new GameObject("CatapultAiming");
			int count = GameBalance.data != null ? GameBalance.data.CATAPULT_AIMING_DOTS : 0;
			m_aimDots = new Transform[count];
			for (int i = 0; i < count; i++)
			{
				GameObject dot = aimDotPrefab != null ? Instantiate(aimDotPrefab) : new GameObject("AimDot");
				dot.transform.parent = m_user.transform;
				dot.SetActive(false);
				m_aimDots[i] = dot.transform;
			}
		}

		/// <summary>
		/// Puts the dots on the loaded shot's path: the path shown is GetAimFactor(power) *
		/// CATAPULT_AIMING_LENGTH / CATAPULT_AIMING_CONSISTENCY seconds long, so strong throws show a
		/// shorter stretch of their faster flight.
		/// </summary>
		private void UpdateAimingDots()
		{
			if (m_aimDots.Length == 0 || m_loadedProjectile == null || GameBalance.data == null)
			{
				return;
			}
			Rigidbody2D body = m_loadedProjectile.GetRigidbody();
			float mass = body != null && body.mass > 0f ? body.mass : 1f;
			Vector2 gravity = Physics2D.gravity * (body != null ? body.gravityScale : 1f);
			Vector2 velocity = ThrowCalculator.GetThrowForce(gfx, m_power, m_alternate) / mass;
			Vector2 start = m_loadedProjectile.transform.position;
			int consistency = Mathf.Max(1, GameBalance.data.CATAPULT_AIMING_CONSISTENCY);
			float duration = ThrowCalculator.GetAimFactor(m_power) * GameBalance.data.CATAPULT_AIMING_LENGTH / consistency;
			for (int i = 0; i < m_aimDots.Length; i++)
			{
				float t = duration * (i + 1) / m_aimDots.Length;
				m_aimDots[i].position = start + velocity * t + gravity * (0.5f * t * t);
				m_aimDots[i].gameObject.SetActive(true);
			}
		}

		private void ShowAimingDots(bool show)
		{
			for (int i = 0; i < m_aimDots.Length; i++)
			{
				if (m_aimDots[i] != null)
				{
					m_aimDots[i].gameObject.SetActive(show);
				}
			}
		}

		private bool IsGodMode()
		{
			return GameBalance.data != null && GameBalance.data.GOD_MODE == 1;
		}

		/// <summary>
		/// A part was hit; at zero health the catapult blows up with its crew. God mode ignores hits.
		/// </summary>
		public void CatapultHit(float damage, Vector3 point)
		{
			if (m_catapultDead || isDisplayOnly || IsGodMode())
			{
				return;
			}
			m_health -= damage;
			if (m_health <= 0f)
			{
				ExplodeCatapultAndDie(0, point, true);
			}
		}

		/// <summary>
		/// Blows the catapult apart (type 0 a blast, 1 a fall, which throws the parts less); the round
		/// is lost. withEffects shows the explosion; a zero point means the catapult's own position.
		/// </summary>
		public void ExplodeCatapult(int explosionType, Vector3 point, bool withEffects)
		{
			if (m_catapultDead || IsGodMode())
			{
				return;
			}
			m_catapultDead = true;
			ToggleAllAimings(false);
			UnloadProjectile();
			if (point == Vector3.zero)
			{
				point = base.transform.position;
			}
			if (withEffects && explosionPrefab != null)
			{
				Destroy(Instantiate(explosionPrefab, point, Quaternion.identity), 2f);
			}
			float force = explosionType == 0 ? explosionForce : explosionForce * 0.5f;
			for (int i = 0; i < catapultParts.Length; i++)
			{
				CatapultComponent part = catapultParts[i];
				if (part == null)
				{
					continue;
				}
				part.transform.parent = null;
				part.gameObject.tag = "CatapultParticle";
				DestroyedCatapultParticle piece = part.GetComponent<DestroyedCatapultParticle>();
				if (piece == null)
				{
					piece = part.gameObject.AddComponent<DestroyedCatapultParticle>();
				}
				piece.Launch(point, force);
			}
			if (GlobalLogic.Instance != null)
			{
				GlobalLogic.Instance.DestroyPlayer();
			}
		}

		public void ExplodeCatapultAndDie(int explosionType, Vector3 point, bool withEffects)
		{
			if (m_catapultDead || IsGodMode())
			{
				return;
			}
			KillStickmans();
			ExplodeCatapult(explosionType, point, withEffects);
		}

		/// <summary>
		/// The catapult froze in the ice: it stops for good and its crew dies; the round is lost.
		/// </summary>
		public void SetCatapultInIceState(int iceType, Vector3 point, bool withEffects)
		{
			if (m_catapultDead || IsGodMode())
			{
				return;
			}
			isIceMassiveRewarded = true;
			m_catapultDead = true;
			ToggleAllAimings(false);
			UnloadProjectile();
			KillStickmans();
			if (GlobalLogic.Instance != null)
			{
				GlobalLogic.Instance.DestroyPlayer();
			}
		}

		public void KillStickmans()
		{
			for (int i = 0; i < m_charOnCatapult.Length; i++)
			{
				if (m_charOnCatapult[i] != null && !m_charOnCatapult[i].isDead)
				{
					m_charOnCatapult[i].StickmanDeath();
				}
			}
		}

		/// <summary>
		/// An enemy warrior on the tower strikes the catapult's crew: the first one alive takes the
		/// blow.
		/// </summary>
		public void OnWarriorHitCatapultEnemies()
		{
			for (int i = 0; i < m_charOnCatapult.Length; i++)
			{
				if (m_charOnCatapult[i] != null && !m_charOnCatapult[i].isDead)
				{
					m_charOnCatapult[i].UnitHit(WarriorHitDamage);
					return;
				}
			}
		}

		/// <summary>
		/// Acid reached the catapult: the effect sits on it and its crew is poisoned.
		/// </summary>
		public void PosionCatapult(GameObject catapultEffect, GameObject stickmanEffect)
		{
			if (m_catapultDead)
			{
				return;
			}
			if (catapultEffect != null)
			{
				Instantiate(catapultEffect, base.transform.position, Quaternion.identity, base.transform);
			}
			for (int i = 0; i < m_charOnCatapult.Length; i++)
			{
				if (m_charOnCatapult[i] != null && !m_charOnCatapult[i].isDead)
				{
					m_charOnCatapult[i].PoisonStickman(stickmanEffect);
				}
			}
		}

		/// <summary>
		/// The tower under the catapult blew up: the catapult falls with it.
		/// </summary>
		public void SetMassOnExlpode()
		{
			ToggleAllAimings(false);
			foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
			{
				if (m_loadedProjectile != null && body.gameObject == m_loadedProjectile.gameObject)
				{
					continue;
				}
				body.bodyType = RigidbodyType2D.Dynamic;
				body.gravityScale = 1f;
				body.mass = 10f;
			}
		}

		/// <summary>
		/// The tower fell apart under the catapult: its parts no longer touch the tower's.
		/// </summary>
		public void IgnoreCollisionWithTower()
		{
			TowerComponent[] towerParts = FindObjectsOfType<TowerComponent>();
			for (int i = 0; i < catapultParts.Length; i++)
			{
				Collider2D partCollider = catapultParts[i] != null ? catapultParts[i].GetComponent<Collider2D>() : null;
				if (partCollider == null)
				{
					continue;
				}
				for (int j = 0; j < towerParts.Length; j++)
				{
					Collider2D towerCollider = towerParts[j].GetComponent<Collider2D>();
					if (towerCollider != null)
					{
						Physics2D.IgnoreCollision(partCollider, towerCollider);
					}
				}
			}
		}

		public void EnableGoldenRainFromVideoAd()
		{
			if (goldenRain != null)
			{
				goldenRain.SetActive(true);
			}
		}

		/// <summary>
		/// The level is won: the catapult stops and puts its shot away, and its crew still alive cheers.
		/// </summary>
		public void WinAnimation()
		{
			ToggleAllAimings(false);
			UnloadProjectile();
			if (arm != null)
			{
				arm.localRotation = Quaternion.identity;
			}
			for (int i = 0; i < m_charOnCatapult.Length; i++)
			{
				if (m_charOnCatapult[i] != null && !m_charOnCatapult[i].isDead && m_charOnCatapult[i].animationController != null)
				{
					m_charOnCatapult[i].animationController.mAnimator.SetTrigger(AnimationsNames.Win);
				}
			}
		}

		private void OnDestroy()
		{
			if (m_user != null)
			{
				Destroy(m_user);
			}
		}
	}
}
