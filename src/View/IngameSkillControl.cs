/*
 * Runs a skill slot through two timed phases. Activate drains fillImage over activeTime and
 * schedules Recharge, which refills it over rechargeTime; EndRecharge then re-enables the button.
 * MouseDown and MouseUp record or clear the touching finger and block other input through
 * InitController. ParticleDestroyer destroys its object after two seconds, or on disable, unless
 * it carries a CharacterPart.
 */
using Logic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DG.Tweening;

namespace View
{
	public class IngameSkillControl : MonoBehaviour
	{
        [FormerlySerializedAs("nuo")]
        public Image fillImage;
        [FormerlySerializedAs("nup")]
        public Image iconImage;
        private float rechargeTime;

        private float activeTime;

        private bool isRecharging, isActive;

       public bool SkillSlotClick ()
        {
            return Activate();
        } 

		public void Recharge()
		{
			isActive = false;
			isRecharging = true;
			fillImage.fillAmount = 0;
            IngameShop.Instance.DisableShield();
            fillImage.DOFillAmount(1f,rechargeTime).SetEase(Ease.Linear);
            // The delay matches the tween length, so EndRecharge snaps the fill to exactly 1 as
            // the tween ends.
            Invoke("EndRecharge",rechargeTime);
		}

		public void EndRecharge()
		{
			fillImage.fillAmount = 1;
			GetComponent<Button>().interactable = true;
			isRecharging = false;
		}

		public void InitSlot(Sprite icon, float activeDuration, float rechargeDuration)
		{
			iconImage.sprite = icon;
			activeTime = activeDuration;
			rechargeTime = rechargeDuration;
		}

		public void MouseDown()
		{
			// Only the first touch that began this frame is recorded; uiFingerId keeps its old value if
			// none began.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					InitController.Instance.uiFingerId = Input.GetTouch(i).fingerId;
					break;
				}
			}

			InitController.Instance.isInputBlocked = true;
		}

		public void MouseUp()
		{
			InitController.Instance.uiFingerId = -1;
			InitController.Instance.isInputBlocked = false;
		}

		public bool Activate()
		{
			// Refuses while a phase is running or when the catapult is missing or dead; the caller
			// learns the outcome from the return value.
			if (!isActive &&  !isRecharging && GlobalLogic.Instance.m_catapult.catapult != null && !GlobalLogic.Instance.m_catapult.m_catapultDead)
			{
				Invoke("Recharge", activeTime);
				isActive = true;
				GetComponent<Button>().interactable = false;
				fillImage.fillAmount = 1;
				fillImage.DOFillAmount(0, activeTime).SetEase(Ease.Linear);
				return true;
			}
			return false;
		}

		private void Awake()
		{
			isRecharging = false;
			isActive = false;
		}
	}

	internal class ParticleDestroyer : MonoBehaviour
	{
		private void Update()
		{
			if (lifetime > 0)
			{
				lifetime -= Time.deltaTime;
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private void Start()
		{
			if (gameObject.GetComponent<CharacterPart>() != null)
			{
				// Destroying this component triggers its OnDisable, so keepObject must be set
				// first or the object would be destroyed too.
				keepObject = true;
				Destroy(this);
			}
		}

		private float lifetime = 2;

		private bool keepObject;

		private void OnDisable()
		{
			if (!keepObject)
				Destroy(gameObject);
		}
	}
}
