/*
 * Runs a pop-up shop panel that scales in, shows one pack offer chosen from what the player has
 * bought or let expire, and scales out and destroys itself on Escape or ExitPanel. Top-bar toggles
 * and allPacksInPanel share one index, so ToggleInnerPanel(id) turns on that pack's Tab and makes
 * that toggle current. CheckStartingPack walks an offer chain: first the drink packs, then the
 * squad pack, then the best-offer bundle, and finally a reset of the cycle packs back to the squad
 * pack. OpenPanel must run CheckStartingPack before SetCurrentTab so that currentToggle already
 * points at the chosen pack.
 */
using System.Linq;
using DG.Tweening;
using Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class BuyPacksPanelUI : MonoBehaviour
{
    /// <summary>
    /// Set when the close tween starts and never cleared, because the panel is destroyed when that
    /// tween ends; while set, Escape, ExitPanel and tab switches do nothing.
    /// </summary>
    private bool isCoolDownToClose;

    public Transform packPanel;

    public Toggle[] topBarToggles;
    public Toggle[] innerTopBarToggles;
    public Toggle[] innerTopBarTogglesSquad;
    public Toggle[] innerTopBarTogglesDrink;

    [Space(3f)]
    public Toggle currentToggle;

    public PackItem[] allPacksInPanel;
    public PackItem squadPack;
    public PackItem bundle2;
    public PackItem bundle1;
    public PackItem drink0;
    public PackItem drink1;
    public PackItem squad0;
    public PackItem squad1;

    /// <summary>
    /// Set by CheckFirstPack to drink0's PackNumberID, then passed to SetFirstGroupToggles as a
    /// group index, where 0, 1 and 2 select a toggle group.
    /// </summary>
    private int _panelToOpenIndex;

    /// <summary>
    /// Target scale for OpenPanel: 1 by default, or 0.575 in the game scene, giving a scale of
    /// (0.575, 0.575, 0.575).
    /// </summary>
    private float _modifier = 1f;

    #region Unity_Methods

    /// <summary>
    /// Forces currentToggle on and slides its content; OpenPanel passes false so that opening plays
    /// no button sound.
    /// </summary>
    public void SetCurrentTab(bool playSound = true)
    {
        if (playSound)
        {
            SoundMgr.Instance.ButtonPress();
        }

        currentToggle.isOn = true;
        TabAnimation(currentToggle);
    }

    private void Awake()
    {
        // Starts hidden at zero scale so that OpenPanel's tween grows the panel from nothing.
        packPanel.transform.localScale = Vector3.zero;
        GetModifier();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isCoolDownToClose)
            {
                ExitPanel();
            }
        }
    }

    #endregion

    public void ExitPanel()
    {
        if (isCoolDownToClose) return;

        SoundMgr.Instance.ButtonPress();
        // SetUpdate(true) runs the tween on unscaled time, so it still plays when timeScale is 0;
        // CoolDown locks input at the start and DestroyPanel runs at the end.
        packPanel.transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true)
            .SetEase(Ease.InBack).OnStart(CoolDown).OnComplete(DestroyPanel);
    }

    public void TabAnimation(Toggle toggle)
    {
        // Needs the toggle to have at least one child; the selected tab's child slides to x = -25
        // and a deselected one returns to x = 0.
        Transform child = toggle.transform.GetChild(0);
        if (toggle.isOn)
        {
            MoveBottomRight(child);
        }
        else
        {
            MoveTopLeft(child);
        }
    }

    #region PopUpAnimationMethods

    /// <summary>
    /// Stores the fingerId of the first touch that began this frame; if no touch began, the old
    /// fingerId stays, but isTouching is still set. MouseUp undoes both.
    /// </summary>
    public void MouseDown()
    {
        for (var i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                InitController.Instance.fingerId = Input.GetTouch(i).fingerId;
                break;
            }
        }

        InitController.Instance.isTouching = true;
    }

    void MoveBottomRight(Transform toMove)
    {
        toMove.transform.DOLocalMoveX(-25, 0.2f).SetEase(Ease.OutSine)
            .SetUpdate(true);
    }

    void MoveTopLeft(Transform toMove)
    {
        toMove.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.InSine)
            .SetUpdate(true);
    }

    #endregion

    /// <summary>
    /// Disables every pack's Tab, so at most one Tab is enabled after ToggleInnerPanel enables the
    /// chosen one.
    /// </summary>
    public void ResetPanels()
    {
        for (int i = 0; i < allPacksInPanel.Length; i++)
        {
            if (allPacksInPanel[i].Tab != null)
            {
                allPacksInPanel[i].Tab.enabled = false;
            }
        }
    }

    #region TokenOffer

    public void DisableStarterPackIfExpertIsBought(bool wasBought)
    {
        // A true argument skips the check; otherwise, owning ExpertPack_Ads hides drink0's toggle
        // and disables its Tab.
        if (wasBought) return;

        var expertBought = BuyPackManager.instance.HasBoughtPack(BuyPackManager.PackType.ExpertPack_Ads);
        if (expertBought)
        {
            var pack = drink0;
            if (pack != null)
            {
                pack.TogglePanelToggle(false);
                pack.Tab.enabled = false;
            }
        }
    }

    #endregion

    #region DownPanelLogic

    public void ClosePacksPanelIfOnlyNoPacksLeft(bool wasBought)
    {
        if (wasBought) return;

        // All returns true for an empty array too, so with no top toggles the panel also closes.
        var packTabs = topBarToggles.All(x => x.gameObject.activeSelf == false);

        if (packTabs)
        {
            ExitPanel();
        }
    }

    #endregion

    #region TopPanelLogic

    /// <summary>
    /// If all four drink and squad packs are bought while drink0 is live, this marks the first pack
    /// expired and reports false; if drink0 is merely live, it records drink0's ID and reports
    /// true; otherwise it reports false.
    /// </summary>
    private bool CheckFirstPack()
    {
        if (IsAllBought() && !drink0.isExpired)
        {
            allPacksInPanel[0].isExpired = true;
            return false;
        }

        if (!drink0.isExpired)
        {
            _panelToOpenIndex = drink0.PackNumberID;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resets every pack in groups 1 to 3 to unexpired, clearing its saved prefs, so the chain can
    /// start again from the squad pack.
    /// </summary>
    void ExpireCyclePacks()
    {
        for (int i = 0; i < allPacksInPanel.Length; i += 1)
        {
            if (allPacksInPanel[i].groupID == 1 || allPacksInPanel[i].groupID == 2 ||
                allPacksInPanel[i].groupID == 3)
            {
                allPacksInPanel[i].DeletePrefs();
                allPacksInPanel[i].isExpired = false;
                allPacksInPanel[i].SetExpiredOffer();
            }
        }
    }

    bool IsAllBought()
    {
        if (drink0.IsPackBought() && drink1.IsPackBought() && squad0.IsPackBought() &&
            squad1.IsPackBought())
        {
            return true;
        }

        return false;
    }

    #endregion

    #region PanelToggles

    /// <summary>
    /// id indexes both topBarToggles and allPacksInPanel. ResetPanels runs before the expiry test,
    /// so choosing an expired pack leaves every Tab disabled and currentToggle unchanged.
    /// </summary>
    public void ToggleInnerPanel(int id)
    {
        //if the curerntToggle gets clicked we do nothing
        if (isCoolDownToClose) return;

        bool isSameToggle;
        isSameToggle = currentToggle == topBarToggles[id];

        if (isSameToggle) return;

        ResetPanels();

        //PackID
        if (!allPacksInPanel[id].isExpired)
        {
            allPacksInPanel[id].Tab.enabled = true;
            currentToggle = topBarToggles[id];
            SetCurrentTab();
        }
    }

    public void SetFirstPanelActive()
    {
        for (int i = 0; i < topBarToggles.Length; i++)
        {
            if (topBarToggles[i].gameObject.activeSelf)
            {
                // Opens by the pack's PackNumberID, not by the loop index i, so IDs must match
                // positions in topBarToggles.
                var pack = topBarToggles[i].gameObject.GetComponent<PackTab>();
                var ID = pack.Item.PackNumberID;

                ToggleInnerPanel(ID);
                return;
            }
        }
    }

    /// <summary>
    /// Any index other than 0, 1 or 2 yields null, and callers then read group.Length on it.
    /// </summary>
    private Toggle[] GetToggleGroup(int groupIndex)
    {
        if (groupIndex == 0)
        {
            return innerTopBarToggles;
        }

        if (groupIndex == 1)
        {
            return innerTopBarTogglesSquad;
        }

        if (groupIndex == 2)
        {
            return innerTopBarTogglesDrink;
        }

        return null;
    }

    /// <summary>
    /// Hides top toggles whose pack is expired or bought, then shows the chosen group's toggles
    /// except those of group 3; it never re-shows a toggle it hid.
    /// </summary>
    public void SetToggles(int groupIndex)
    {
        for (int i = 0; i < topBarToggles.Length; i++)
        {
            var pack = topBarToggles[i].GetComponent<PackTab>();

            if (pack.Item.isExpired)
            {
                topBarToggles[i].gameObject.SetActive(false);
            }

            if (pack.Item.IsPackBought())
            {
                topBarToggles[i].gameObject.SetActive(false);
            }
        }

        var group = GetToggleGroup(groupIndex);

        for (int i = 0; i < group.Length; i++)
        {
            var pack = group[i].GetComponent<PackTab>();

            if (pack.Item.groupID != 3)
            {
                group[i].gameObject.SetActive(true);
            }
        }
    }

    private void SetFirstGroupToggles(int groupIndex)
    {
        for (int i = 0; i < topBarToggles.Length; i++)
        {
            var pack = topBarToggles[i].GetComponent<PackTab>();

            if (pack.Item.isExpired)
            {
                topBarToggles[i].gameObject.SetActive(false);
            }

            if (pack.Item.IsPackBought())
            {
                topBarToggles[i].gameObject.SetActive(false);
            }
        }

        var group = GetToggleGroup(groupIndex);

        for (int i = 0; i < group.Length; i++)
        {
            group[i].gameObject.SetActive(true);
        }

        // Owning drink1 hides drink0's toggle as well, even when drink0 itself is not marked
        // bought.
        if (drink0.IsPackBought())
        {
            drink0.TogglePanelToggle(false);
        }

        if (drink1.IsPackBought())
        {
            drink0.TogglePanelToggle(false);
            drink1.TogglePanelToggle(false);
        }

        if (squad0.IsPackBought())
        {
            squad0.TogglePanelToggle(false);
        }
    }

    public void OpenPanel()
    {
        CheckStartingPack();
        SetCurrentTab(false);

        // Marks the panel as open; DestroyPanel clears this flag when the panel closes.
        BuyPackManager.instance.isPacksPanelOpen = true;

        packPanel.transform.DOScale(Vector3.one * _modifier, 0.5f).SetUpdate(true).SetEase(Ease.OutBack);
    }

    #endregion

    #region Generic_Private_Methods

    private void CoolDown()
    {
        isCoolDownToClose = true;
    }

    #endregion

    #region CyclePacks

    /// <summary>
    /// Calls InitCyclePack only on unexpired packs of the given group.
    /// </summary>
    public void InitCyclePack(int id)
    {
        for (int i = 0; i < allPacksInPanel.Length; i++)
        {
            if (allPacksInPanel[i].groupID == id && !allPacksInPanel[i].isExpired)
            {
                allPacksInPanel[i].InitCyclePack();
            }
        }
    }

    public void CheckStartingPack()
    {
        // bundle2 if any pack was ever bought, else bundle1.
        var bestOffer = GetBestOffer();

        if (CheckFirstPack())
        {
            // Picks a pack by purchase progress: with no drink pack bought, 0; with only drink0,
            // 1; with squad0 not bought, 2; otherwise 3.
            if (!drink0.IsPackBought() && !drink1.IsPackBought())
            {
                ToggleInnerPanel(0);
            }
            else if (drink0.IsPackBought() && !drink1.IsPackBought())
            {
                ToggleInnerPanel(1);
            }
            else if (!squad0.IsPackBought())
            {
                ToggleInnerPanel(2);
            }
            else if (squad0.IsPackBought())
            {
                ToggleInnerPanel(3);
            }

            SetFirstGroupToggles(_panelToOpenIndex);
        }
        else if (allPacksInPanel[0].isExpired && !squadPack.isExpired && !bestOffer.isExpired)
        {
            ToggleInnerPanel(squadPack.PackNumberID);
            InitCyclePack(1);
            SetToggles(1);
        }
        else if (allPacksInPanel[0].isExpired && squadPack.isExpired && !bestOffer.isExpired)
        {
            if (BuyPackManager.instance.HasBoughtAnyPack())
            {
                ToggleInnerPanel(bestOffer.PackNumberID);
                InitCyclePack(2);
                SetToggles(2);
                innerTopBarTogglesDrink[innerTopBarTogglesDrink.Length - 1].gameObject.SetActive(false); // SI HAS COMPRADO ALGO QUE SAQUE EL SEARCHING.
            }

            else
            {
                ToggleInnerPanel(bestOffer.PackNumberID);
                InitCyclePack(3);
                SetLastGroupToggles();
            }
        }
        else if (allPacksInPanel[0].isExpired && squadPack.isExpired && bestOffer.isExpired)
        {
            ExpireCyclePacks();
            ToggleInnerPanel(squadPack.PackNumberID);
            InitCyclePack(1);
            SetToggles(1);
        }
    }

    /// <summary>
    /// Unlike SetToggles, this hides only expired top toggles, not bought ones, and shows only the
    /// drink toggles whose pack is in group 3.
    /// </summary>
    public void SetLastGroupToggles()
    {
        for (int i = 0; i < topBarToggles.Length; i++)
        {
            var pack = topBarToggles[i].GetComponent<PackTab>();

            if (pack.Item.isExpired)
            {
                topBarToggles[i].gameObject.SetActive(false);
            }
        }

        var group = innerTopBarTogglesDrink;

        for (int i = 0; i < group.Length; i++)
        {
            var pack = group[i].GetComponent<PackTab>();

            if (pack.Item.groupID == 3)
            {
                group[i].gameObject.SetActive(true);
            }
        }
    }

    #endregion

    /// <summary>
    /// Checks bundle2 whatever the purchase history, while GetBestOffer can choose bundle1.
    /// </summary>
    public bool RestartCycle()
    {
        if (allPacksInPanel[0].isExpired && squadPack.isExpired && bundle2.isExpired)
        {
            return true;
        }

        return false;
    }

    void DestroyPanel()
    {
        BuyPackManager.instance.isPacksPanelOpen = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Stops every coroutine on the manager, not only those this panel started; returns early when
    /// no manager instance exists.
    /// </summary>
    private void OnDestroy()
    {
        if (BuyPackManager.instance == null) return;

        BuyPackManager.instance.StopAllCoroutines();
    }

    /// <summary>
    /// Clears touch state; -1 means no finger is being tracked.
    /// </summary>
    public void MouseUp()
    {
        InitController.Instance.fingerId = -1;
        InitController.Instance.isTouching = false;
    }


    PackItem GetBestOffer()
    {
        if (BuyPackManager.instance.HasBoughtAnyPack())
        {
            return bundle2;
        }
        else
        {
            return bundle1;
        }
    }

    #region ModifierByScene

    /// <summary>
    /// Runs once from Awake, so the scale depends on the scene that is active when the panel is
    /// created.
    /// </summary>
    private void GetModifier()
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            _modifier = 0.575f;
        }
    }

    #endregion

}
