/*
 * A bonus bird flies sideways across the screen and pays a reward when the player hits it, either
 * during a game or by a tap on the main-menu shop. Awake caches the rigidbody, collider and reward
 * amounts, and Init then sets direction, facing and layers. Player projectiles, arrows or a shop
 * tap all lead to KilledByPlayer, which spawns particles, pays by game mode, saves the kill count
 * and destroys the bird. AI hits only switch the layer for a moment, and FixedUpdate restores it
 * while moving the bird each physics step.
 */
using UnityEngine;
using System;

namespace Logic
{
	public class BirdBonusLogic : MonoBehaviour
	{
		private Rigidbody2D m_rig;
		public GameObject m_actionParticlePrefab;
		private AudioSource m_audioSource;
		public Transform my_transform;
		private CapsuleCollider2D m_boxCollider;
		// if the crow is taken from the shop in main menu
		private MenuControl m_menuControl;
		private float horizontalSpeed;
		private float m_coins, m_moneyPrize;
		private bool isRigiddbodyDynamic;
		private float m_destroyTimer;
		private bool m_shopTouchEnabled, m_shopTouched, isHitted;
		private View.LoadingScreen m_LoadingScreen;

		/// <summary>
		/// Scales the speed of 10 set in Awake by dirPower. For example, in right-hand mode with
		/// dirPower -1 the speed becomes -10 and the x scale keeps its sign. In left-hand mode both
		/// signs are reversed.
		/// </summary>
		public void Init(int dirPower, bool menuShop = false, MenuControl menuLogic = null)
		{
			if (NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
			{
				horizontalSpeed *= dirPower;
				transform.localScale = new Vector3(transform.localScale.x * -1 * dirPower, transform.localScale.y);
			}
			else
			{
				horizontalSpeed *= dirPower * -1;
				transform.localScale = new Vector3(transform.localScale.x * dirPower, transform.localScale.y);
			}
			SoundMgr.Instance.CrowScream();
			m_shopTouchEnabled = menuShop;
			// A shop bird goes to layer 5 and UI sorting order 25 so it draws over the menu. An
			// in-game bird instead gets a fixed collider offset and size.
			if (menuShop)
			{
				m_menuControl = menuLogic;
				gameObject.layer = 5;
				GameExtensions.SetSortingLayer(GetComponent<SpriteRenderer>(), GameExtensions.Layers.UI, 25);
			}
			else
			{
				m_boxCollider.offset = new Vector2(0.3f, 0.1f);
				m_boxCollider.size = new Vector2(4, 1.5f);
			}
		}

		private void Awake()
		{
			m_rig = GetComponent<Rigidbody2D>();
			m_boxCollider = GetComponent<CapsuleCollider2D>();
			// get the amount of coins by the parameter, which is decided in game balance table
			m_coins = GameBalance.data.INGAME_BIRD_BONUS_COINS;
			m_moneyPrize = GameBalance.data.MENU_BIRD_BONUS_COINS;
			m_LoadingScreen = Singleton<ReferencesHolder>.instance.loadingScreen;
			horizontalSpeed = 10f;
			m_shopTouched = false;
		}

		/// <summary>
		/// Returns early if the bird is off screen, if it is a shop bird that has not been tapped
		/// yet, or if it was already hit. The repeat-hit guard is set only in the Single and None
		/// modes.
		/// </summary>
		public void KilledByPlayer(Side owner, bool fromShop = false)
		{
			if (!gameObject.GetComponent<Renderer>().isVisible)
			{
				return;
			}

			if (m_shopTouchEnabled && !m_shopTouched)
			{
				return;
			}
			if (isHitted)
			{
				return;
			}

			gameObject.layer = 0;
			// play sounds
			SoundMgr.Instance.CrowHit();
			// particles
			GameObject particle = Instantiate(m_actionParticlePrefab, my_transform.position - new Vector3(0.0f, 0.5f, 0.0f), Quaternion.identity);

			// Shop kills move the particle object and its direct children to the same UI layer and
			// sorting order as the bird, so the effect stays visible over the menu.
			if (fromShop)
			{
				particle.gameObject.layer = 5;
				particle.GetComponent<ParticleSystemRenderer>().sortingLayerName = "UI";
				particle.GetComponent<ParticleSystemRenderer>().sortingOrder = 25;

				foreach (Transform t in particle.transform)
				{
					t.gameObject.layer = 5;
					t.GetComponent<ParticleSystemRenderer>().sortingLayerName = "UI";
					t.GetComponent<ParticleSystemRenderer>().sortingOrder = 25;
				}
			}


			// A single-player game adds the in-game coin amount. The menu mode (None) adds the
			// menu money prize and refreshes the shop's money display.
			if (NewDataController.Instance.GetGameMode() == GameMode.Single)
			{
				GlobalLogic.Instance.AddCoins(m_coins);
				isHitted = true;
				if (LevelManager.Instance.levelModeActive)
				{
					GlobalLogic.Instance.CheckForBirdInLevelMode();
				}
			}
			else if (NewDataController.Instance.GetGameMode() == GameMode.None)
			{
				NewDataController.Instance.AddMoney(m_moneyPrize);
				isHitted = true;
				if (m_shopTouchEnabled)
				{
					m_menuControl.GetShopControl().RefreshMoney();
				}
			}


			StatisticsManager.instance.SaveCrowKillsCount();
			Destroy(gameObject);
		}

		private void OnTriggerEnter2D(Collider2D other) {
			// After any contact with a collider, the pair is ignored, so the same object cannot
			// trigger the bird twice.
			Physics2D.IgnoreCollision(other, GetComponent<Collider2D>());
			if (other.gameObject.CompareTag("Projectile")) {
				// Through the trigger, non-AI projectiles that are not bombs kill the bird. An AI
				// projectile sets layer 1 for 0.2 seconds instead.
				if (other.gameObject.GetComponent<Projectile>().projectileSide != Side.AI && other.gameObject.GetComponent<Projectile>().bonusType != TargetType.Bomb) {
					KilledByPlayer(other.gameObject.GetComponent<Projectile>().projectileSide, false);
				}
				else if (other.gameObject.GetComponent<Projectile>().projectileSide == Side.AI) {
					gameObject.layer = 1;
					isRigiddbodyDynamic = true;
					m_destroyTimer = 0.2f;
				}
			}
			if (other.gameObject.CompareTag("e_arrow")) {
				var op = other.gameObject.GetComponentInChildren<ArrowLogic>().owner_p;
				if (op != Side.AI)
				{
					KilledByPlayer(op, false);
				}
				else
				{
					gameObject.layer = 1;
					isRigiddbodyDynamic = true;
					m_destroyTimer = 0.2f;
				}
			}
		}

		/// <summary>
		/// Through a solid collision, only a bomb that is not from the AI kills the bird.
		/// </summary>
		private void OnCollisionEnter2D(Collision2D other)
		{
			Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>());
			if (other.gameObject.CompareTag("Projectile"))
			{
				if (other.gameObject.GetComponent<Projectile>().projectileSide != Side.AI && other.gameObject.GetComponent<Projectile>().bonusType == TargetType.Bomb)
				{
					KilledByPlayer(other.gameObject.GetComponent<Projectile>().projectileSide, false);
				}
				else
				{
					Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>());
				}
			}
			if (other.gameObject.CompareTag("e_arrow"))
			{
				if (other.gameObject.GetComponent<ArrowLogic>().owner_p != Side.AI)
				{
					KilledByPlayer(other.gameObject.GetComponent<ArrowLogic>().owner_p, false);
				}
				else
				{
					Physics2D.IgnoreCollision(other.collider, GetComponent<Collider2D>());
				}
			}
		}

		void FixedUpdate()
		{
			if (isRigiddbodyDynamic)
			{
				// The timer counts down by Time.deltaTime. When it ends, the layer goes back to 16
				// in game or 5 in the shop.
				if (m_destroyTimer > 0)
				{
					m_destroyTimer -= Time.deltaTime;
				}
				else
				{
					isRigiddbodyDynamic = false;
					if (!m_shopTouchEnabled)
					{
						gameObject.layer = 16;
					}
					else
					{
						gameObject.layer = 5;
					}
				}
			}

			// The bird holds still while the loading screen shows. Otherwise it moves along
			// -transform.right at horizontalSpeed units per second.
			if (!m_LoadingScreen.isLoading)
			{
				m_rig.MovePosition(transform.position + -1 * transform.right * horizontalSpeed * Time.deltaTime);
			}
		}

		void OnMouseDown()
		{
			// This tap flag must be set before the call, because KilledByPlayer rejects shop birds
			// that have not been touched.
			if(m_shopTouchEnabled)
			{
				m_shopTouched = true;
				KilledByPlayer(Side.Player1, true);
			}
		}
	}
}
