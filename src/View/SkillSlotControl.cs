/*
 * Shows the sprite equipped in one numbered skill slot and lets the player clear it. Setters put a
 * sprite in the Image and set its aspect handling, tint and clear-button visibility. Clear methods
 * empty the Image and then call shop.ClearSkillSlot with this slot's number. The checks test
 * image.sprite for null, and the sound methods play SoundMgr.Instance.SlotClear when their check
 * is true.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic;

namespace View
{
	public class SkillSlotControl : MonoBehaviour {

		public PlayerShop shop;
		public Button clearButton;
		public Image image;
		/// <summary>
		/// Index passed to shop.ClearSkillSlot; each slot object must carry its own, or clearing
		/// one slot would clear a different one in the shop.
		/// </summary>
		public int slotNum;

		public void SetSpriteStretch(Sprite sprite)
		{
			image.sprite = sprite;
			image.preserveAspect = false;
			if(sprite == null) {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(55.0f, 1688.0f, 1733.0f, 1920.0f);
			}
			else {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(643.0f, 519.0f, 1638.0f, 1834.0f);
			}
		}

		public void ClearSlot()
		{
			// View first, model second: the Image is made transparent before the shop drops the
			// skill at slotNum.
			SetSprite(null);
			shop.ClearSkillSlot(slotNum);
		}

		public void SetSpritestretchNoProtection(Sprite sprite)
		{
			image.sprite = sprite;
			image.preserveAspect = false;
			if(sprite == null) {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(1144.0f, 1580.0f, 1044.0f, 972.0f);
			}
			else {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(613.0f, 1913.0f, 1420.0f, 1891.0f);
			}
		}

		public void ClearSlotBtn()
		{
			SetSpriteStretch(null);
			shop.ClearSkillSlot(slotNum);
		}

		public void SetSpriteStretchNoProtection(Sprite sprite)
		{
			image.sprite = sprite;
			image.preserveAspect = false;
			if(sprite == null) {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(1660.0f, 790.0f, 1917.0f, 389.0f);
			}
			else {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(104.0f, 501.0f, 1060.0f, 1405.0f);
			}
		}

		public bool IsSlotClean()
		{
			if(image.sprite == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A null sprite gives a transparent Image with the clear button hidden. Any other sprite
		/// gets an opaque white tint and kept aspect, and the clear button is shown.
		/// </summary>
		public void SetSprite(Sprite sprite)
		{
			image.sprite = sprite;
			image.preserveAspect = true;
			if(sprite == null) {
				clearButton.gameObject.SetActive(false);
				image.color = new Color(1f, 1f, 1f, 0.0f);
			}
			else {
				clearButton.gameObject.SetActive(true);
				image.color = new Color(1f, 1f, 1f, 1.0f);
			}
		}

		public void PlayCheckSlotSuccessSFX()
		{
			// IsSlotEmptyFull is true only when a sprite is present, so this sound plays for a
			// filled slot, the opposite of PlaySlotClearSound.
			if(IsSlotEmptyFull())
				SoundMgr.Instance.SlotClear();
		}

		public void PlaySlotClearSound()
		{
			if(IsSlotEmpty())
				SoundMgr.Instance.SlotClear();
		}

		public void ClearBtn()
		{
			SetSpriteStretch(null);
			shop.ClearSkillSlot(slotNum);
		}

		public void PlayCheckIfSlotSuccessSFX()
		{
			if(IsSlotEmpty())
				SoundMgr.Instance.SlotClear();
		}

		public void PlayClearSlotSFX()
		{
			if(IsSlotClean())
				SoundMgr.Instance.SlotClear();
		}

		public void PlayCheckSlotClearSFX()
		{
			if(IsSlotClean())
				SoundMgr.Instance.SlotClear();
		}

		public void OnSetSpriteRegular(Sprite sprite)
		{
			image.sprite = sprite;
			image.preserveAspect = true;
			if(sprite == null) {
				clearButton.gameObject.SetActive(true);
				image.color = new Color(1744.0f, 1937.0f, 519.0f, 1331.0f);
			}
			else {
				clearButton.gameObject.SetActive(true);
				image.color = new Color(1283.0f, 663.0f, 1436.0f, 1427.0f);
			}
		}

		public bool IsSlotEmpty()
		{
			if(image.sprite == null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when a sprite is set and false for an empty slot.
		/// </summary>
		public bool IsSlotEmptyFull ()
		{
			if(image.sprite == null)
			{
				return false;
			}
			return true;
		}

		public void ClearSlotButton()
		{
			SetSprite(null);
			shop.ClearSkillSlot(slotNum);
		}

		public bool SkillSlotControlIsSlotEmpty()
		{
			if(image.sprite == null)
			{
				return true;
			}
			return false;
		}
	}

}
