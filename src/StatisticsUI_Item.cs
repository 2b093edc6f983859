/*
 * Holds one statistics row: an Image that takes itemSprite, plus a title Text and a result Text.
 * Every public method makes the same three assignments: it reapplies itemSprite to itemImage and
 * overwrites both texts with the given strings. None of them formats, animates or keeps extra
 * state, so the row shows only the last pair it was given, whichever method set it. StatisticsUI
 * calls SetItemData, DeflateDisplayedReset, ShowDisplayedSetup, LoadDisplayedNextButton and
 * DecreaseDisplayedChangeViewStyle.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic;
using DG.Tweening;
using View;

public class StatisticsUI_Item : MonoBehaviour
{
    /// <summary>
    /// This sprite is written to itemImage on every call, so a sprite set on that Image from
    /// elsewhere is reverted by the next update.
    /// </summary>
    public Sprite itemSprite;
    /// <summary>
    /// None of the three references is null-checked, so an unassigned one throws on the first call
    /// to any setter.
    /// </summary>
    public Image itemImage;
    public Text titleText;
    public Text resultText;

    /// <summary>
    /// The strings are shown exactly as given. Callers build values such as "75%" themselves before
    /// passing them in.
    /// </summary>
    public void SetItemData(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void RemoveDisplayedSharp(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void ShowDisplayedCloseButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void InflateDisplayedConcise(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    /// <summary>
    /// StatisticsUI's compact single-game display uses this for both the shots and kills rows. Its
    /// result is the same as SetItemData's.
    /// </summary>
    public void DecreaseDisplayedChangeViewStyle(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void DecreaseDisplayedHidePreDissect(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    /// <summary>
    /// StatisticsUI sends the single-game shot count through here. Only the two texts and the
    /// sprite change.
    /// </summary>
    public void DeflateDisplayedReset(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void ShowDisplayedChangeViewStyle(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    /// <summary>
    /// Both single-game accuracy displays in StatisticsUI use this one. The result string is set
    /// exactly as passed.
    /// </summary>
    public void LoadDisplayedNextButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void InflateDisplayedNextButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void RemoveDisplayedInflate(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void LoadDisplayedCloseButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void DecreaseDisplayedDeflate(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    /// <summary>
    /// StatisticsUI's single-game kill count arrives here. It has the same effect as every other
    /// setter in this class.
    /// </summary>
    public void ShowDisplayedSetup(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void SwitchDisplayedAdvanceAnimation(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void LoadDisplayedOffButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void ShowDisplayedReset(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void InflateDisplayedReset(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void RemoveDisplayedSetup(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void SwitchDisplayedConcise(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void LoadDisplayedSetup(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void DecreaseDisplayedInflate(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    public void ShowDisplayedOffButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }

    /// <summary>
    /// None of these setters calls another, so a change to how a row is filled has to be repeated
    /// in each method.
    /// </summary>
    public void SwitchDisplayedNextButton(string title, string result)
    {
        itemImage.sprite = itemSprite;
        titleText.text = title;
        resultText.text = result;
    }
}
