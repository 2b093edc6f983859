/*
 * Switches one shop slot's UI between display presets. Each call sets the background color, the
 * enabled flags of the MainShopSlotComponents texts, the visibility of Title and of a description
 * text passed in, and the sprite of a button passed in. No preset reads the current state, so the
 * last call wins and calls may come in any order. Every preset that applies LockedSlotColor also
 * shows buttonPushedImage and copies the description's text into Title. Every preset that sets
 * white shows buttonUnpushedImage and leaves Title.text as it was.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// visual part of catapult locked shop slot
/// </summary>
public class CatapultLockShopSlot : MonoBehaviour
{
    /// <summary>
    /// Tinted LockedSlotColor in the locked presets and plain white in all others.
    /// </summary>
    public Image BackgroundImage;
    public Color LockedSlotColor;
    public Text Title;
    /// <summary>
    /// Texts toggled as a group. Presets whose loop starts at index 1 leave element 0 as the
    /// previous call left it: with three texts, UIStateHiddenLocked disables elements 1 and 2 only.
    /// With an empty array, every loop does nothing.
    /// </summary>
    public Text[] MainShopSlotComponents;
    /// <summary>
    /// The pushed sprite always goes with the locked color and the unpushed one with white. Both
    /// are assigned to combatButton.image, so the button must carry an Image.
    /// </summary>
    public Sprite buttonPushedImage;
    public Sprite buttonUnpushedImage;

    /// <summary>
    /// Locked tint, with components from index 1 and both texts hidden. The description's text is
    /// still copied into Title, so a later preset that enables Title without copying shows that
    /// text. combatButton and description are dereferenced without checks here, as in every preset.
    /// </summary>
    public void UIStateHiddenOtherLocked(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = false;
        Title.enabled = false;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }

    /// <summary>
    /// The only locked preset that also hides element 0. This leaves Title, carrying the
    /// description's text, as the sole visible text.
    /// </summary>
    public void Lock(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 0; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = false;
        Title.enabled = true;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }

    /// <summary>
    /// Hides every component and the description. Title is shown with whatever text it last
    /// received, since white presets never set it.
    /// </summary>
    public void UIStateOpenedToBuyButton(Button combatButton, Text description)
    {
        this.BackgroundImage.color = Color.white;
        for (int i = 0; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = false;
        Title.enabled = true;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    /// <summary>
    /// Locked tint with details: components from index 1, the description and Title are all shown.
    /// </summary>
    public void UIStateLockedShowDetails(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=true;
        }
        description.enabled = true;
        Title.enabled = true;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }

    /// <summary>
    /// Gives the same result as UIState2 and Unlock: everything except Title is visible on white.
    /// </summary>
    public void UIStateUnlockedButtonIsPushedBuy(Button combatButton, Text description)
    {
        BackgroundImage.color = Color.white;
        for (int i = 0; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=true;
        }
        description.enabled = true;
        Title.enabled = false;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    public void UIState2(Button combatButton, Text description)
    {
      this.BackgroundImage.color = Color.white;
      for (int i=0; i < this.MainShopSlotComponents.Length; i++)
      {
        this.MainShopSlotComponents[i].enabled = true;
      }
      description.enabled = true;
      this.Title.enabled = false;
      combatButton.image.sprite = this.buttonUnpushedImage;
    }

    /// <summary>
    /// Gives the same result as State2C: all components, the description and Title are visible on
    /// white.
    /// </summary>
    public void UIState2B(Button combatButton, Text description)
    {
      this.BackgroundImage.color = Color.white;
      for (int i=0; i < this.MainShopSlotComponents.Length; i++)
      {
        this.MainShopSlotComponents[i].enabled = true;
      }
      description.enabled = true;
      this.Title.enabled = true;
      combatButton.image.sprite = this.buttonUnpushedImage;
    }

    public void State2C(Button combatButton, Text description)
    {
      this.BackgroundImage.color = Color.white;
      for (int i=0; i < this.MainShopSlotComponents.Length; i++)
      {
        this.MainShopSlotComponents[i].enabled = true;
      }
      description.enabled = true;
      this.Title.enabled = true;
      combatButton.image.sprite = this.buttonUnpushedImage;
    }

    /// <summary>
    /// Differs from Unlock only in hiding all components, which leaves the description as the only
    /// visible text.
    /// </summary>
    public void buttonIsPushedBuy(Button combatButton, Text description)
    {
        BackgroundImage.color = Color.white;
        for (int i = 0; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = true;
        Title.enabled = false;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    public void Unlock(Button combatButton, Text description)
    {
        BackgroundImage.color = Color.white;
        for (int i = 0; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=true;
        }
        description.enabled = true;
        Title.enabled = false;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    /// <summary>
    /// Gives the same result as UIStateHiddenOtherLocked.
    /// </summary>
    public void UIStateHiddenLocked(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = false;
        Title.enabled = false;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }

    /// <summary>
    /// Locked tint with only the description shown; element 0 keeps its previous state.
    /// </summary>
    public void UIStateLockedDescription(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = true;
        Title.enabled = false;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }

    /// <summary>
    /// White counterpart of UIStateLockedDescription, without copying text into Title.
    /// </summary>
    public void UIStateDescriptionOnly(Button combatButton, Text description)
    {
        BackgroundImage.color = Color.white;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = true;
        Title.enabled = false;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    /// <summary>
    /// Locked tint with all components and the description shown. Title is hidden, though its text
    /// is still refreshed.
    /// </summary>
    public void UIStateLockedAllVisible(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 0; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=true;
        }
        description.enabled = true;
        Title.enabled = false;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }

    /// <summary>
    /// Shows Title over white, with components from index 1 and the description hidden.
    /// </summary>
    public void UIStateTitleOnly(Button combatButton, Text description)
    {
        BackgroundImage.color = Color.white;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=false;
        }
        description.enabled = false;
        Title.enabled = true;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    /// <summary>
    /// Shows components from index 1 only; the description and Title are both hidden.
    /// </summary>
    public void UIStateComponentsOnly(Button combatButton, Text description)
    {
        BackgroundImage.color = Color.white;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=true;
        }
        description.enabled = false;
        Title.enabled = false;
        combatButton.image.sprite = buttonUnpushedImage;
    }

    /// <summary>
    /// Like UIStateLockedShowDetails, but with Title hidden.
    /// </summary>
    public void UIStateLockedComponents(Button combatButton, Text description)
    {
        BackgroundImage.color = LockedSlotColor;
        for (int i = 1; i < this.MainShopSlotComponents.Length; i++)
        {
          this.MainShopSlotComponents[i].enabled=true;
        }
        description.enabled = true;
        Title.enabled = false;
        Title.text = description.text;
        combatButton.image.sprite = buttonPushedImage;
    }
}
