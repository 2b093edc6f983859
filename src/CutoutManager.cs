/*
 * Drives tutorial highlights. Each public Cutout or Point method shows a circular cutout over one
 * button or map level and plays a pointing hand there. Button cutouts attach a one-shot click
 * listener that may advance the tutorial step, then hide the hand and the cutout. Map cutouts
 * instead move a shared button onto the level and forward its click. CutoutBuySkillButton zeroes
 * the tutorial slot's price and keeps the old one in savedSkillPrice, which CutoutBackToShopButton
 * restores, so the buy step must come first.
 */
using System;
using Logic;
using UnityEngine;
using UnityEngine.UI;

public class CutoutManager : MonoBehaviour
{
    public static CutoutManager Instance;

    public UICutoutImage buttonCutoutImage;

    public UICutoutImage mapCutoutImage;

    public TutorialHandMove buttonHand;

    public TutorialHandMove mapHand;

    public GameObject campaignBlocker;

    public Transform skillsTab;

    public Transform buySkillButton;

    public Transform shopBackButton;

    public ShopSlot tutorialSkillSlot;

    public GameObject freeSkillText;

    public Transform mapLevel2;

    public Transform mapLevel3;

    public Transform mapCutoutButton;

    public Transform nextLevelHandPoint;

    public Transform shopHandPoint;

    public Transform replayHandPoint;

    public Transform skillsTabHandPoint;

    public Transform buySkillHandPoint;

    public Transform shopBackHandPoint;

    public Transform mapLevelHandPoint;

    public RectTransform ingameShopBar;

    public Transform skillDropPoint;

    /// <summary>
    /// Marks the first kamikaze of the skill tutorial; set by the ship spawner.
    /// </summary>
    public Transform kamikadzeIndicator;

    private Vector2 buttonOffset = new Vector2(0.01f, 0f);

    private Vector2 slotOffset = new Vector2(0.02f, 0f);

    private Vector2 cutoutSize = new Vector2(0.85f, 0f);

    /// <summary>
    /// Holds the slot's real price between CutoutBuySkillButton and CutoutBackToShopButton; it
    /// stays 0 until the buy step has run once.
    /// </summary>
    private float savedSkillPrice;

    public void CutoutShopButton()
    {
        this.buttonCutoutImage.Show(GameMenuControl.Instance.endPanelShopButton.transform, true, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.AddHideOnClick(GameMenuControl.Instance.endPanelShopButton, null);
        this.ShowHand(this.shopHandPoint.position);
    }

    public void PointMapLevel3()
    {
        this.CutoutLevelOnMap(this.mapLevel3, this.mapCutoutButton, this.mapLevelHandPoint);
    }

    private void ShowMapHand(Vector3 position)
    {
        // Moving the hand to the last sibling makes the UI draw it above the other children of its
        // parent.
        this.mapHand.transform.SetAsLastSibling();
        this.mapHand.HandClick(position);
    }

    private void SetBackToLevelsStep()
    {
        TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.BackToLevels);
    }

    private void ShowHand(Vector3 position)
    {
        this.buttonHand.transform.SetAsLastSibling();
        this.buttonHand.HandClick(position);
    }

    public void EnableFreeText()
    {
        // Hides every Text under the slot's price labels and shows the free label instead,
        // matching the zero price set in CutoutBuySkillButton.
        Text[] componentsInChildren = this.tutorialSkillSlot.priceLabels.GetComponentsInChildren<Text>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].gameObject.SetActive(false);
        }
        this.freeSkillText.gameObject.SetActive(true);
    }

    public void CutoutBuySkillButton()
    {
        this.buttonCutoutImage.Show(this.buySkillButton.transform, false, UICutoutImage.CutoutType.Circular, Vector2.zero, this.cutoutSize, 0.5f);
        // Keep the real price so the back-to-shop step can put it back; while this step is active
        // the purchase costs nothing.
        this.savedSkillPrice = this.tutorialSkillSlot.buyPrice;
        this.tutorialSkillSlot.buyPrice = 0f;
        SkillsControl.Instance.skillCounts[this.tutorialSkillSlot.itemIndex] = 4;
        // Clicking buy moves the tutorial to BackToLevels before the cutout hides.
        this.AddHideOnClick(this.buySkillButton.gameObject, new Action(this.SetBackToLevelsStep));
        this.ShowHand(this.buySkillHandPoint.position);
    }

    private void Start()
    {
        this.AssignGameHand();
    }

    public void CutoutBackToShopButton()
    {
        this.buttonCutoutImage.Show(this.shopBackButton.transform, false, UICutoutImage.CutoutType.Circular, this.slotOffset, this.cutoutSize, 1f);
        // Restores the price saved by CutoutBuySkillButton; if that step never ran, this writes 0.
        this.tutorialSkillSlot.buyPrice = this.savedSkillPrice;
        GameObject shopButton = this.shopBackButton.gameObject;
        // Clicking back re-enables the buttons through TutorialManager.
        this.AddHideOnClick(shopButton, new Action(CutoutManager.EnableButtons));
        this.ShowHand(this.shopBackHandPoint.position);
    }

    public void CutoutSkillsTab()
    {
        this.buttonCutoutImage.Show(this.skillsTab.transform, false, UICutoutImage.CutoutType.Circular, Vector2.zero, this.cutoutSize, 0.6f);
        // Clicking the tab moves the tutorial to BuySkill.
        this.AddHideOnClick(this.skillsTab.gameObject, new Action(this.SetBuySkillStep));
        this.ShowHand(this.skillsTabHandPoint.position);
    }

    private void AssignGameHand()
    {
        // In the game scene, the hand from GameMenuControl replaces the one set in the inspector,
        // so ShowHand and HideCutout act on it.
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            this.buttonHand = GameMenuControl.Instance.cutoutHand;
        }
    }

    private void Awake()
    {
        CutoutManager.Instance = this;
        // Outside the tutorial the component is disabled, so Start and AssignGameHand do not run.
        // Instance is still set and the public methods stay callable.
        if (!TutorialManager.Instance.IsTutorial)
        {
            base.enabled = false;
        }
    }

    public void CutoutReplayButton()
    {
        this.buttonCutoutImage.Show(GameMenuControl.Instance.replayButton.transform, true, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.AddHideOnClick(GameMenuControl.Instance.replayButton, null);
        this.ShowHand(this.replayHandPoint.position);
    }

    public void CutoutNextLevelButton()
    {
        this.buttonCutoutImage.Show(GameMenuControl.Instance.nextLevelButton.transform, false, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.AddHideOnClick(GameMenuControl.Instance.nextLevelButton, null);
        this.ShowHand(this.nextLevelHandPoint.position);
    }

    /// <summary>
    /// Each call adds a listener that removes itself after its first click.
    /// </summary>
    private void AddHideOnClick(GameObject target, Action onClick = null)
    {
        Button button = target.GetComponent<Button>();
        // The handler is declared before it is assigned so the delegate can refer to itself and
        // unsubscribe. On click it removes itself first, then runs onClick, then hides.
        UnityEngine.Events.UnityAction handler = null;
        handler = delegate
        {
            button.onClick.RemoveListener(handler);
            if (onClick != null)
            {
                onClick();
            }
            // The clicked button is passed to Hide, so the cutout image closes around the element
            // the listener was attached to.
            this.HideCutout(button);
        };
        button.onClick.AddListener(handler);
    }

    private static void EnableButtons()
    {
        TutorialManager.Instance.ToggleDisableButtons(false);
    }

    /// <summary>
    /// Moves the shared cutout button onto the level and forwards its click to that level;
    /// listeners added by earlier calls are cleared first.
    /// </summary>
    public void CutoutLevelOnMap(Transform level, Transform cutoutButton, Transform handTarget)
    {
        cutoutButton.gameObject.SetActive(true);
        MapLevel component = level.GetComponent<MapLevel>();
        // The button is placed at the level's world position, so the cutout shown around the
        // button lands on the level.
        cutoutButton.transform.position = level.transform.position;
        cutoutButton.gameObject.GetComponent<Button>().interactable = true;
        cutoutButton.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        cutoutButton.gameObject.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(component.ClickOnLevel));
        // The map uses its own cutout image and hand, which HideCutout never touches.
        this.mapCutoutImage.Show(cutoutButton.transform, false, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.ShowMapHand(handTarget.position);
    }

    private void SetBuySkillStep()
    {
        TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.BuySkill);
    }

    public void PointMapLevel2()
    {
        this.CutoutLevelOnMap(this.mapLevel2, this.mapCutoutButton, this.mapLevelHandPoint);
    }

    private void HideCutout(Button button)
    {
        // Only the button hand is hidden, and only if it is active. The map hand is left as is.
        if (this.buttonHand.gameObject.activeSelf)
        {
            this.buttonHand.gameObject.SetActive(false);
        }
        this.buttonCutoutImage.Hide(button);
    }
}
