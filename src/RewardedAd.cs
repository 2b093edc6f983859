using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

//This object deals with the interface to display that a merchant ad is ready, by using an image prompt as a visual indicator
//Also deals with the click to see video mechanic
public class RewardedAd : TimedAdBase
{
    //Controls the actual state of the counter
    [HideInInspector]
    public bool isWaiting = true;

    //Parent object for the button controlling the logic for the hourly timer display
    public GameObject AdsWaitingButtonContainer;

    //Parent object for the button controlling the logic for the "ready to serve ad" display
    public GameObject AdsReadyButtonContainer;

    //Actual button object to play and display ad
    public Button ShopToWatchVideoButton;

    public Text ShopVideoAdRewardText;

    void UpdateShopVideoAdRewardText()
    {
        if (ShopVideoAdRewardText == null)
        {
            return;
        }

        int reward = GetShopVideoAdReward();

        ShopVideoAdRewardText.text = reward.ToString();
    }

    //Main command to be called when Merchant Button is clicked. If callback is used, callback is called when ad-gift is received by player
    public void WatchAd(Action callback = null)
    {
        // The video is only offered while isWaiting is true. StartWait clears it, and it stays
        // cleared until the wait-finished callback sets it again.
        if (isWaiting)
        {
            Start_Admob.Instance.ShowRewardVideo(() => EventWatchAd(callback));
        }
    }

    void EventWatchAd(Action callback = null)
    {
        ResetRamdomCounter();

        if (isDaily)
        {
            // This view is counted before StartWait, so the CanWatchToday check there already
            // includes it.
            SetWatchedTimes();
        }

        StartWait();

        // The callback runs last, after the new wait has already started.
        if (callback != null)
        {
            callback();
        }
    }

    void SetReady(bool ready)
    {
        // Ready hides the waiting container and clears isWaiting, so WatchAd ignores clicks until
        // SetReady(false) is called.
        isWaiting = !ready;
        AdsWaitingButtonContainer.SetActive(!ready);
        AdsReadyButtonContainer.SetActive(ready);
    }

    void StartWait()
    {
        if (isDaily)
        {
            // Once the daily limit is used up, no wait starts and both containers are left as they
            // are.
            if (CanWatchToday())
            {
                StartWaiting(EventWaitFinishedOnDaily);
                SetReady(true);
            }
        }
        else
        {
            StartWaiting(EventWaitFinished);
            SetReady(true);
        }
    }

    void EventWaitFinishedOnDaily()
    {
        EventWaitFinished();
    }

    void EventWaitFinished()
    {
        SetReady(false);
    }

    void Awake()
    {
        if (isDaily)
        {
            ramdomCounter = GetDailyTimeLeft();
        }

        InitializeTimer();

        UpdateShopVideoAdRewardText();

        if (CheckIfNeedToWait())
        {
            StartWait();
        }
    }
}
