/*
 * Makes a character react to incoming hostile projectiles. After one frame, Start finds the parent
 * CharacterLogic and its animation controller, and turns the trigger off if the character cannot
 * be scared. A qualifying projectile entering the trigger asks the controller, and any linked
 * stickman, for a decision. The remaining public methods only switch the GameObject or the
 * collider on or off.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class ScareTrigger : MonoBehaviour
{
	public CharacterLogic characterLogic;

	public bool isIgnoringProjectiles;

	public bool tutorialMode;

	private StickmanAnimationController animationController;

	private Collider2D triggerCollider;

	private IEnumerator Start()
	{
		// Until the end of the first frame, characterLogic holds only its serialized value and
		// animationController is unset.
		yield return new WaitForEndOfFrame();
		this.characterLogic = GetComponentInParent<CharacterLogic>();
		if (this.characterLogic != null)
		{
			this.animationController = characterLogic.animationController;
		}
		triggerCollider = GetComponent<Collider2D>();
		// With canBeScared false, the trigger stays off until EnableCollider or a similar method
		// turns it back on.
		if (!animationController.mStMainLogic.characterData.canBeScared)
		{
			triggerCollider.enabled = false;
		}
	}

	public void ActivateObject()
	{
		base.gameObject.SetActive(true);
	}

	public void DeactivateObject()
	{
		base.gameObject.SetActive(false);
	}

	public void HideObject()
	{
		base.gameObject.SetActive(false);
	}

	private void OnTriggerEnter2D(Collider2D col2D)
	{
		// The ignore flag, a dead character and a tag other than Projectile all return before any
		// component lookup.
		if (isIgnoringProjectiles)
		{
			return;
		}
		if (!this.characterLogic.IsAlive)
		{
			return;
		}
		if (!col2D.gameObject.CompareTag("Projectile"))
		{
			return;
		}
		Projectile component = col2D.gameObject.GetComponent<Projectile>();
		if (component != null)
		{
			// Exploded, harmless, water-mine, shoot-part and AI-targeted projectiles cause no
			// reaction.
			if (component.isExploded)
			{
				return;
			}
			if (component.isHarmless)
			{
				return;
			}
			if (component.projectileType == ProjectileType.WaterMine)
			{
				return;
			}
			if (component.projectileType == ProjectileType.ShootPart)
			{
				return;
			}
			if (component.targetType == TargetType.AI)
			{
				return;
			}
			// The linked stickman gets the same call, so both react together; without a link, only
			// this controller decides.
			animationController.GetDecision(false);
			if (animationController.mLinkedStickman == null)
			{
				return;
			}
			animationController.mLinkedStickman.GetDecision(false);
		}
	}

	public void ShowObject()
	{
		base.gameObject.SetActive(true);
	}

	public void EnableCollider()
	{
		triggerCollider.enabled = true;
	}

	public void EnableObject()
	{
		base.gameObject.SetActive(true);
	}

	public void RevealObject()
	{
		base.gameObject.SetActive(true);
	}

	public void TurnOnCollider()
	{
		triggerCollider.enabled = true;
	}

	public void TurnOffCollider()
	{
		triggerCollider.enabled = false;
	}

	public void ActivateSelf()
	{
		base.gameObject.SetActive(true);
	}

	public void DeactivateSelf()
	{
		base.gameObject.SetActive(false);
	}

	public void ShowSelf()
	{
		base.gameObject.SetActive(true);
	}

	public void DisableCollider()
	{
		triggerCollider.enabled = false;
	}

	public void EnableSelf()
	{
		base.gameObject.SetActive(true);
	}

	public void DisableObject()
	{
		base.gameObject.SetActive(false);
	}

	public void Reactivate()
	{
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Collider toggles leave the GameObject active, while the deactivate and hide methods switch
	/// off the whole object.
	/// </summary>
	public void SwitchOffCollider()
	{
		triggerCollider.enabled = false;
	}

	public void HideSelf()
	{
		base.gameObject.SetActive(false);
	}
}
