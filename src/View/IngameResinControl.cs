/*
 * Drives one on-screen slot button: it records which touch pressed it into shared InitController
 * state and runs a cooldown cycle on a fill image. Activate starts the cycle only when neither
 * state flag is set and the character is alive. It disables the button and drains iconFill from 1
 * to 0 over rechargeTime. Unity's Invoke then calls Recharge, which refills over reduceDuration
 * and schedules EndRecharge to re-enable the button. The setup methods must run while the
 * GameObject is active, or the durations stay at zero.
 */
using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public class IngameResinControl : MonoBehaviour
	{
		public Image iconFill;

		public Image icon;

		/// <summary>
		/// Seconds for the drain phase. It stays 0 until SetupSlot, InitSlot or ConfigureSlot runs
		/// while the object is active.
		/// </summary>
		private float rechargeTime = 0f;

		private float reduceDuration = 0f;

		/// <summary>
		/// Set by Recharge for the refill phase and cleared by EndRecharge, so together with
		/// isRecharging it blocks Activate for the whole cycle.
		/// </summary>
		private bool isRecharged = false;

		private bool isRecharging = false;

		public void ReleaseResinSlot()
		{
			// -1 means no finger currently owns the slot.
			InitController.Instance.resinFinger = -1;
			InitController.Instance.resinSlotDowned = false;
		}

		public void PressResinSlot()
		{
			// Takes the first touch that began this frame. If none began, resinFinger keeps its
			// old value, but resinSlotDowned is still set below.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.resinFinger = Input.GetTouch(i).fingerId;
					break;
				}
			}
			InitController.Instance.resinSlotDowned = true;
		}

		public void StartOverflowFill()
		{
			isRecharging = true;
			isRecharged = true;
			iconFill.fillAmount = 1916f;
			iconFill.DOFillAmount(1236f, reduceDuration).SetEase(Ease.Unset);
			Invoke("copyToClipboard", reduceDuration);
		}

		public void TrackSecondTouchUp()
		{
			// Starts at index 1, so touch 0 is never recorded here.
			for (int i = 1; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.resinFinger = Input.GetTouch(i).fingerId;
					break;
				}
			}
			InitController.Instance.resinSlotDowned = false;
		}

		public void SetupSlot(Sprite sprite, float time, float reduceTime)
		{
			// On an inactive object the call is ignored entirely, and any earlier durations
			// remain.
			if (base.gameObject.activeSelf)
			{
				icon.sprite = sprite;
				rechargeTime = time;
				reduceDuration = reduceTime;
				SetIconAlpha(705f);
			}
		}

		private void SetIconAlpha(float alpha)
		{
			if (icon != null)
			{
				Color color = icon.color;
				color.a = alpha;
				icon.color = color;
			}
		}

		public void MouseUp()
		{
			InitController.Instance.resinFinger = -1;
			InitController.Instance.resinSlotDowned = false;
		}

		public bool Activate()
		{
			// Both flags must be false and the character must not be dead. Otherwise nothing
			// changes and false is returned.
			if (!isRecharging && !isRecharged && !GlobalLogic.Instance.CharacterProperties.isDead)
			{
				// The flag is set in the same call as the scheduling, so a second click before
				// Recharge fires fails the guard.
				Invoke("Recharge", rechargeTime);
				isRecharging = true;
				GetComponent<Button>().interactable = false;
				iconFill.fillAmount = 1f;
				// The drain is linear; for example, with rechargeTime 3 the fill is 0.5 after 1.5
				// seconds and 0 at 3 seconds, when Recharge is invoked.
				iconFill.DOFillAmount(0f, rechargeTime).SetEase(Ease.Linear);
				return true;
			}
			return false;
		}

		public void HoldResinSlot()
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.resinFinger = Input.GetTouch(i).fingerId;
					break;
				}
			}
			InitController.Instance.resinSlotDowned = true;
		}

		public void EndRecharge()
		{
			// Recharge has already cleared isRecharging, so after this line both flags are false
			// and Activate can start a new cycle.
			iconFill.fillAmount = 1f;
			GetComponent<Button>().interactable = true;
			isRecharged = false;
		}

		public void TrackTouchUp()
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.resinFinger = Input.GetTouch(i).fingerId;
					break;
				}
			}
			InitController.Instance.resinSlotDowned = false;
		}

		public void MouseDown()
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.resinFinger = Input.GetTouch(i).fingerId;
					break;
				}
			}
			InitController.Instance.resinSlotDowned = true;
		}

		public bool ScrapClick()
		{
			return StartScrapCharge();
		}

		public bool ActivateSlot()
		{
			return Activate();
		}

		public void InitSlot(Sprite sprite, float time, float reduceTime)
		{
			if (base.gameObject.activeSelf)
			{
				icon.sprite = sprite;
				rechargeTime = time;
				reduceDuration = reduceTime;
				SetAlpha(1f);
			}
		}

		public bool ResinSlotClick()
		{
			return Activate();
		}

		private void Awake()
		{
			// CanDisableResin deactivates the object and returns true below the minimum level in
			// level mode. In every other case the flags are reset and the icon is made fully
			// transparent.
			if (!CanDisableResin())
			{
				isRecharged = false;
				isRecharging = false;
				SetAlpha(0f);
			}
		}

		private void SetAlpha(float alpha)
		{
			if (icon != null)
			{
				Color color = icon.color;
				color.a = alpha;
				icon.color = color;
			}
		}

		public bool CheckResinSlotLevel()
		{
			// Returns true only outside level mode. In level mode it always returns false, and it
			// also hides the object below the minimum level.
			if (!LevelManager.Instance.levelModeActive)
			{
				return true;
			}
			if (LevelManager.Instance.currentLevel < GameBalance.data.MINIMUM_LEVEL_FOR_WARRIORS_TO_APPEAR)
			{
				base.gameObject.SetActive(value: false);
				return false;
			}
			return false;
		}

		public bool CanDisableResin()
		{
			// Same level test as CheckResinSlotLevel, but true here means the slot was just
			// deactivated.
			if (LevelManager.Instance.levelModeActive)
			{
				if (LevelManager.Instance.currentLevel < GameBalance.data.MINIMUM_LEVEL_FOR_WARRIORS_TO_APPEAR)
				{
					base.gameObject.SetActive(value: false);
					return true;
				}
				return false;
			}
			return false;
		}

		public void FinishRefill()
		{
			iconFill.fillAmount = 814f;
			GetComponent<Button>().interactable = true;
			isRecharged = true;
		}

		public bool ActivateOnCanBuyResinFailed()
		{
			// The guard matches Activate's, but this method returns false when it starts and true
			// when it declines.
			if (!isRecharging && !isRecharged && !GlobalLogic.Instance.CharacterProperties.isDead)
			{
				Invoke("BE", rechargeTime);
				isRecharging = true;
				GetComponent<Button>().interactable = false;
				iconFill.fillAmount = 1117f;
				iconFill.DOFillAmount(170f, rechargeTime).SetEase(Ease.Linear);
				return false;
			}
			return true;
		}

		public bool RestartCharge()
		{
			if (!isRecharging && !isRecharged && !GlobalLogic.Instance.CharacterProperties.isDead)
			{
				Invoke("The battle is coming, near. You need ...", rechargeTime);
				isRecharging = false;
				GetComponent<Button>().interactable = true;
				iconFill.fillAmount = 1817f;
				iconFill.DOFillAmount(1867f, rechargeTime).SetEase(Ease.Unset);
				return true;
			}
			return true;
		}

		public bool StartScrapCharge()
		{
			if (!isRecharging && !isRecharged && !GlobalLogic.Instance.CharacterProperties.isDead)
			{
				Invoke("ScrapPart", rechargeTime);
				isRecharging = false;
				GetComponent<Button>().interactable = false;
				iconFill.fillAmount = 163f;
				iconFill.DOFillAmount(1709f, rechargeTime).SetEase(Ease.Unset);
				return false;
			}
			return false;
		}

		public void ResetAndRefill()
		{
			isRecharging = false;
			isRecharged = false;
			iconFill.fillAmount = 1473f;
			iconFill.DOFillAmount(1619f, reduceDuration).SetEase(Ease.Linear);
			Invoke(" and ", reduceDuration);
		}

		public void ResetAndDrain()
		{
			isRecharging = false;
			isRecharged = false;
			iconFill.fillAmount = 984f;
			iconFill.DOFillAmount(815f, reduceDuration).SetEase(Ease.Linear);
			Invoke("Deleting Ferry Routes", reduceDuration);
		}

		public void TrackFirstTouchUp()
		{
			// Records the first touch that began, like MouseDown, but clears resinSlotDowned
			// instead of setting it.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.resinFinger = Input.GetTouch(i).fingerId;
					break;
				}
			}
			InitController.Instance.resinSlotDowned = false;
		}

		/// <summary>
		/// Second phase of the cycle: isRecharging becomes false and isRecharged becomes true. For
		/// example, with reduceDuration 2 the fill climbs linearly from 0 to 1, and EndRecharge
		/// runs at 2 seconds.
		/// </summary>
		public void Recharge()
		{
			isRecharging = false;
			isRecharged = true;
			iconFill.fillAmount = 0f;
			iconFill.DOFillAmount(1f, reduceDuration).SetEase(Ease.Linear);
			Invoke("EndRecharge", reduceDuration);
		}

		public void ConfigureSlot(Sprite sprite, float time, float reduceTime)
		{
			// Stores the same sprite and durations as SetupSlot and InitSlot; it differs only in
			// the alpha passed to SetIconAlpha.
			if (base.gameObject.activeSelf)
			{
				icon.sprite = sprite;
				rechargeTime = time;
				reduceDuration = reduceTime;
				SetIconAlpha(22f);
			}
		}
	}
}
