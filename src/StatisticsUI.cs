/*
 * Shows career and single-game statistics in a panel of StatisticsUI_Item rows, slides that panel
 * in and out with DOTween anchored-position tweens, and starts share coroutines. Awake caches
 * StatisticsManager.instance, parks the panel off-screen at closedAnchoredPos, and fills the rows
 * at once in the menu scene. Opening sets processing, and the open tween's OnComplete clears it;
 * ClosePanel does nothing while it is set. Each share method plays a button sound, shows the
 * copied popup, which RunDelayed or OnDisable hides, and then starts a coroutine from
 * ShareSecurityProtocol.
 */
using UnityEngine;
using UnityEngine.UI;
using Logic;
using DG.Tweening;
using View;

public class StatisticsUI : MonoBehaviour
{
    /// <summary>
    /// Its anchored position is the slide state: zero when open and closedAnchoredPos when closed.
    /// Awake checks it for null, but OpenStatisticsPanel, OpenPanel and ClosePanel use it without a
    /// check.
    /// </summary>
    public RectTransform statUI_RectTransform;
    public StatisticsUI_Item killedShipsText;
    public StatisticsUI_Item playerDeathCount_Text;
    public StatisticsUI_Item towerDestroyedCount_Text;
    public StatisticsUI_Item crowKillsCount_Text;
    public StatisticsUI_Item shotsFired_Text;
    public StatisticsUI_Item accuracyText;
    public StatisticsUI_Item moneyEarned_text;
    public StatisticsUI_Item moneySpent_Text;

    [Space(5)]
    public GameObject faceBookSharePanel;

    public GameObject copiedSuccesfullyPanel;

    /// <summary>
    /// Set in Awake. UpdateStatistics and the single-game methods read savedStatistics and
    /// currentGameStats through it without a null check.
    /// </summary>
    private StatisticsManager statManager;
    /// <summary>
    /// The closed position sits 1300 units below the anchor on y, so the open tween slides the
    /// panel up to zero.
    /// </summary>
    private Vector3 closedAnchoredPos = new Vector3(0f, -1300f, 0f);
    private string sharingText = "My Statistics";
    /// <summary>
    /// Set to true when an opening starts and cleared by FinishOpeningProcess. A ClosePanel call
    /// during the 0.2 second opening tween is dropped, not queued.
    /// </summary>
    private bool processing = false;

    public void ShareStatistics()
    {
        SoundMgr.Instance.ButtonPress();
        SetActiveSharePopUp();
        // The coroutine runs on this MonoBehaviour, so Unity stops it if this GameObject is
        // deactivated before it ends.
        StartCoroutine(ShareSecurityProtocol.instance.ShareImageWithSecurityProtocol(sharingText));
    }

    private void SetActiveSharePopUp()
    {
        // When the popup is unassigned, only the popup step is skipped and the share coroutine
        // still starts.
        if (copiedSuccesfullyPanel == null)
        {
            return;
        }

        copiedSuccesfullyPanel.SetActive(true);
        // OnDisable also hides the popup, so closing the panel before the 5 second delay removes
        // it as well.
        this.RunDelayed(HideCopiedSuccesfullyPopUp, 5f);
    }

    private void Awake()
    {
        statManager = StatisticsManager.instance;

        if (statUI_RectTransform != null)
        {
            // The panel is forced to the closed position whatever the scene layout, so the first
            // open tween always starts from below.
            statUI_RectTransform.anchoredPosition3D = closedAnchoredPos;
        }
        
        // The rows are filled here only in the menu scene. Elsewhere they keep their authored text
        // until an open call or a single-game method fills them.
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            UpdateStatistics();
        }
    }

    public void OpenStatisticsPanel()
    {
        // The object is activated before the rows are filled and the tween starts, so the content
        // is visible while it slides in.
        gameObject.SetActive(true);
        processing = true;
        UpdateStatistics();

        // Same flow and 0.2 second linear tween as OpenPanel; ClosePanel stays blocked
        // until it completes.
        statUI_RectTransform.DOAnchorPos3D(Vector3.zero, 0.2f).SetEase(Ease.Linear)
            .OnComplete(FinishOpeningProcess);
    }

    private void OnDisable()
    {
        // Hiding the popup here means it is not still showing when the panel is next opened.
        HideCopiedSuccesfullyPopUp();
    }

    /// <summary>
    /// Career totals from savedStatistics. Accuracy is recomputed just before it is read, so this call
    /// must stay ahead of the accuracy row.
    /// </summary>
    private void UpdateStatistics()
    {
        killedShipsText.SetItemData("Ships killed:", statManager.savedStatistics.killedShips.ToString());
        playerDeathCount_Text.SetItemData("Deaths:", statManager.savedStatistics.playerDeathsCount.ToString());
        towerDestroyedCount_Text.SetItemData("Tower destroyed:", statManager.savedStatistics.towerDestroyedCount.ToString());
        crowKillsCount_Text.SetItemData("Crows killed:", statManager.savedStatistics.crowKillsCount.ToString());
        shotsFired_Text.SetItemData("Total shots:", statManager.savedStatistics.totalShots.ToString());
        statManager.CalculateGlobalAccuracy();
        // The "%" is appended to the value's string form, so an accuracy of 75 shows as "75%".
        accuracyText.SetItemData("Accuracy:", statManager.savedStatistics.accuracy + "%");
        moneyEarned_text.SetItemData("Money earned:", statManager.savedStatistics.earnedMoney.ToString());
        moneySpent_Text.SetItemData("Money spent:", statManager.savedStatistics.spendedMoney.ToString());
    }

    public void DisplayStatOneGame()
    {
        // Only the shots, kills and accuracy rows get current-game values. The other five rows
        // keep whatever they last showed.
        shotsFired_Text.DeflateDisplayedReset("Enemy", statManager.currentGameStats.totalShots.ToString());
        killedShipsText.ShowDisplayedSetup("InitAds", statManager.currentGameStats.kills.ToString());
        accuracyText.LoadDisplayedNextButton("EnablingCollider", statManager.currentGameStats.accuracy.ToString() + "EndRecharge");
    }

    private void HideCopiedSuccesfullyPopUp()
    {
        if (copiedSuccesfullyPanel == null)
        {
            return;
        }

        if (copiedSuccesfullyPanel.activeSelf)
        {
            copiedSuccesfullyPanel.SetActive(false);
        }
    }

    public void ShareCannonStatistics()
    {
        SoundMgr.Instance.ButtonPress();
        SetActiveSharePopUp();
        // Unlike ShareStatistics, this builds a sharer through a static factory on every call
        // instead of using the shared instance.
        StartCoroutine(ShareSecurityProtocol.CreateTextSharer().ShareWithSecurityProtocol("Cannon"));
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        processing = true;
        UpdateStatistics();

        statUI_RectTransform.DOAnchorPos3D(Vector3.zero, 0.2f).SetEase(Ease.Linear)
            .OnComplete(FinishOpeningProcess);
    }

    public void ShareTutorialStatistics()
    {
        SoundMgr.Instance.ButtonPress();
        SetActiveSharePopUp();
        StartCoroutine(ShareSecurityProtocol.CreateImageSharer().ShareWithSecurityProtocol("Tutorial"));
    }

    public void SetOneGameStatisticsData()
    {
        // Fills the same three rows as DisplayStatOneGame from currentGameStats. An accuracy of 40
        // shows as "40%".
        shotsFired_Text.SetItemData("Shots", statManager.currentGameStats.totalShots.ToString());
        killedShipsText.SetItemData("Kills", statManager.currentGameStats.kills.ToString());
        accuracyText.SetItemData("Accuracy", statManager.currentGameStats.accuracy.ToString() + "%");
    }

    public void ClosePanel()
    {
        if (processing)
        {
            return;
        }

        // The close tween takes 0.3 seconds with InSine easing. Its OnComplete also calls
        // FinishOpeningProcess, which only resets processing, so the GameObject stays active.
        statUI_RectTransform.DOAnchorPos3D(closedAnchoredPos, 0.3f).SetEase(Ease.InSine)
            .OnComplete(FinishOpeningProcess);
    }

    public void ShareSpikesToDoorStatistics()
    {
        SoundMgr.Instance.ButtonPress();
        SetActiveSharePopUp();
        StartCoroutine(ShareSecurityProtocol.CreateLinkSharer().ShareLinkWithSecurityProtocol("SpikesToDoor"));
    }

    public void DisplayStatOneGameCompact()
    {
        shotsFired_Text.DecreaseDisplayedChangeViewStyle("Is", statManager.currentGameStats.totalShots.ToString());
        killedShipsText.DecreaseDisplayedChangeViewStyle("ScrapPart", statManager.currentGameStats.kills.ToString());
        // Unlike DisplayStatOneGame, both the shots and kills rows go through the same setter
        // here. The other rows are left unchanged.
        accuracyText.LoadDisplayedNextButton("visiblToggleGoogleAnl", statManager.currentGameStats.accuracy.ToString() + "AirPosition");
    }

    private void FinishOpeningProcess()
    {
        // Both the opening and the closing tweens call this when they finish.
        processing = false;
    }
}
