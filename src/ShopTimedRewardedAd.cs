/*
 * Shop button that pays a fixed money reward and then locks for a cooldown run by TimedAdBase.
 * Awake restores a saved lock. WatchAd stamps the time, locks the button and opens a reward popup,
 * and the popup's confirm adds and saves the money.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopTimedRewardedAd : TimedAdBase
{

    #region Variables
    public float money;
    public GameObject ActiveState, InactiveState;
    public Button timerButton;
    public Text timerText;
    #endregion

    #region Functions
    void Awake()
    {
        Setup();
        if (IsCooldownRunning())
        {
            DeactiveState();
        }

    }
    public void WatchAd()
    {
        // The time is stamped before DeactiveState so the timer it starts counts the full cooldown
        // from now.
        StoreTimerEventTime();
        DeactiveState();
        Logic.SoundMgr.Instance.ButtonPress();
        PopupMenuManager.Instance.OpenRewardPopup("Reward", "You have successfully get your bonus!", new UnityAction(Done), PopupScale, m_Canvas.transform, false);
    }
    void Done()
    {
        PopupMenuManager.Instance.CloseCurrentPopup();
        Logic.NewDataController.Instance.AddMoney(money);
        Logic.NewDataController.Instance.SaveMoney();
    }
    private void TimerFinished()
    {
        UpdateState(false);
    }
    void Start()
    {
        timerText.text = money.ToString();
    }
    /// <summary>
    /// Passing true disables the button, hides ActiveState and shows InactiveState. TimerFinished
    /// passes false to reverse this when the cooldown ends.
    /// </summary>
    void UpdateState(bool active)
    {
        timerButton.interactable = !active;
        ActiveState.SetActive(!active);
        InactiveState.SetActive(active);
    }
    void DeactiveState()
    {
        Operate(new Action(TimerFinished));
        UpdateState(true);
    }
    #endregion
}
