using System;
using Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives each tutorial step by cutting a circular hole over one element, pointing a hand at it and
/// hooking the element's click to close the step.
/// </summary>
public class CutoutManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach it only after this object has awoken.
    /// </summary>
    public static CutoutManager ksp;

    public UICutoutImage ksq;

    public UICutoutImage ksr;

    public TutorialHandMove kss;

    public TutorialHandMove kst;

    public GameObject ksu;

    public Transform ksv;

    public Transform ksw;

    public Transform ksx;

    public ShopSlot ksy;

    public GameObject ksz;

    public Transform kta;

    public Transform ktb;

    public Transform ktc;

    public Transform ʾʿˏʿˮˊˠ;

    public Transform ktd;

    public Transform kte;

    public Transform ktf;

    public Transform ktg;

    public Transform kth;

    public Transform kti;

    public RectTransform ktj;

    public Transform ktk;

    /// <summary>
    /// Marks the first kamikaze of the skill tutorial; set by the ship spawner.
    /// </summary>
    public Transform kamikadzeIndicator;

    private Vector2 buttonOffset = new Vector2(0.01f, 0f);

    private Vector2 slotOffset = new Vector2(0.02f, 0f);

    private Vector2 cutoutSize = new Vector2(0.85f, 0f);

    /// <summary>
    /// Holds the slot price while the tutorial makes the skill free, restored by the back-to-shop
    /// step.
    /// </summary>
    private float savedSkillPrice;

    public void CutoutShopButton()
    {
        this.ksq.Show(GameMenuControl.Instance.kyo.transform, true, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.AddHideOnClick(GameMenuControl.Instance.kyo, null);
        this.ShowHand(this.ktd.position);
    }

    public void PointMapLevel3()
    {
        this.CutoutLevelOnMap(this.ktb, this.ktc, this.kti);
    }

    private void ShowMapHand(Vector3 position)
    {
        this.kst.transform.SetAsLastSibling();
        this.kst.HandClick(position);
    }

    private void SetBackToLevelsStep()
    {
        TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.BackToLevels);
    }

    private void ShowHand(Vector3 position)
    {
        this.kss.transform.SetAsLastSibling();
        this.kss.HandClick(position);
    }

    public void EnableFreeText()
    {
        Text[] componentsInChildren = this.ksy.priceLabels.GetComponentsInChildren<Text>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].gameObject.SetActive(false);
        }
        this.ksz.gameObject.SetActive(true);
    }

    public void CutoutBuySkillButton()
    {
        this.ksq.Show(this.ksw.transform, false, UICutoutImage.CutoutType.Circular, Vector2.zero, this.cutoutSize, 0.5f);
        // Order matters: the real price must be saved before it is zeroed, or the later restore
        // writes back zero.
        this.savedSkillPrice = this.ksy.buyPrice;
        this.ksy.buyPrice = 0f;
        SkillsControl.jui.jul[this.ksy.itemIndex] = 4;
        // Clicking the buy button moves the tutorial to BackToLevels before the cutout hides.
        this.AddHideOnClick(this.ksw.gameObject, new Action(this.SetBackToLevelsStep));
        this.ShowHand(this.ktg.position);
    }

    private void Start()
    {
        this.AssignGameHand();
    }

    public void CutoutBackToShopButton()
    {
        this.ksq.Show(this.ksx.transform, false, UICutoutImage.CutoutType.Circular, this.slotOffset, this.cutoutSize, 1f);
        // Restores the price zeroed in CutoutBuySkillButton; if that step never ran, this writes
        // the default zero.
        this.ksy.buyPrice = this.savedSkillPrice;
        GameObject shopButton = this.ksx.gameObject;
        this.AddHideOnClick(shopButton, new Action(CutoutManager.EnableButtons));
        this.ShowHand(this.kth.position);
    }

    public void CutoutSkillsTab()
    {
        this.ksq.Show(this.ksv.transform, false, UICutoutImage.CutoutType.Circular, Vector2.zero, this.cutoutSize, 0.6f);
        this.AddHideOnClick(this.ksv.gameObject, new Action(this.SetBuySkillStep));
        this.ShowHand(this.ktf.position);
    }

    private void AssignGameHand()
    {
        // Only game scenes swap in the menu's own hand; other scenes keep the assigned one.
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            this.kss = GameMenuControl.Instance.lal;
        }
    }

    private void Awake()
    {
        CutoutManager.ksp = this;
        // With the tutorial off, Start never runs, so the game hand is not assigned.
        if (!TutorialManager.Instance.IsTutorial)
        {
            base.enabled = false;
        }
    }

    public void CutoutReplayButton()
    {
        this.ksq.Show(GameMenuControl.Instance.kyp.transform, true, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.AddHideOnClick(GameMenuControl.Instance.kyp, null);
        this.ShowHand(this.kte.position);
    }

    public void CutoutNextLevelButton()
    {
        this.ksq.Show(GameMenuControl.Instance.kzr.transform, false, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.AddHideOnClick(GameMenuControl.Instance.kzr, null);
        this.ShowHand(this.ʾʿˏʿˮˊˠ.position);
    }

    /// <summary>
    /// Each call adds a listener that removes itself after its first click.
    /// </summary>
    private void AddHideOnClick(GameObject target, Action onClick = null)
    {
        Button button = target.GetComponent<Button>();
        UnityEngine.Events.UnityAction handler = null;
        handler = delegate
        {
            button.onClick.RemoveListener(handler);
            if (onClick != null)
            {
                onClick();
            }
            // The step callback runs before the cutout hides.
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
        cutoutButton.transform.position = level.transform.position;
        cutoutButton.gameObject.GetComponent<Button>().interactable = true;
        cutoutButton.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        cutoutButton.gameObject.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(component.ClickOnLevel));
        this.ksr.Show(cutoutButton.transform, false, UICutoutImage.CutoutType.Circular, this.buttonOffset, this.cutoutSize, 1f);
        this.ShowMapHand(handTarget.position);
    }

    private void SetBuySkillStep()
    {
        TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.BuySkill);
    }

    public void PointMapLevel2()
    {
        this.CutoutLevelOnMap(this.kta, this.ktc, this.kti);
    }

    private void HideCutout(Button button)
    {
        // Hides only the game hand; the map hand stays visible.
        if (this.kss.gameObject.activeSelf)
        {
            this.kss.gameObject.SetActive(false);
        }
        this.ksq.Hide(button);
    }
}
