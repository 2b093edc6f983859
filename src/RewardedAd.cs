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

    //A daily ad can be watched at most RewardedAdManager's daily limit of times per day
    public bool isDaily;

    //Seconds left of the current day, as last read
    [HideInInspector]
    public float ramdomCounter;

    const string DAILY_START_KEY = "_RewardedAdDayStart";
    const float SECONDS_PER_DAY = 86400f;

    //True while the video can be offered: no wait is running and, for a daily ad, today's views are not used up
    public bool ˢːˌʾˍˌˎ
    {
        get { return isWaiting && (!isDaily || CanWatchToday()); }
    }

    int GetDailyLimit()
    {
        return RewardedAdManager.Instance.rewardedAdDailyLimit;
    }

    //Seconds left of the day that began with the first view of it; zero or less once it is over (or before any view)
    float GetDailyTimeLeft()
    {
        string key = EventTimerKey + DAILY_START_KEY;
        if (!PlayerPrefs.HasKey(key))
        {
            return 0f;
        }

        long start = long.Parse(PlayerPrefs.GetString(key));
        double elapsed = TimeSpan.FromTicks(DateTime.Now.Ticks - start).TotalSeconds;
        return SECONDS_PER_DAY - (float)elapsed;
    }

    //Called on each view: once the day is over a new one starts now with no views counted
    void ResetRamdomCounter()
    {
        if (isDaily && GetDailyTimeLeft() <= 0f)
        {
            PlayerPrefs.SetString(EventTimerKey + DAILY_START_KEY, DateTime.Now.Ticks.ToString());
            ResetWatchedTimesValue();
        }

        ramdomCounter = GetDailyTimeLeft();
    }

    bool CanWatchToday()
    {
        if (GetDailyTimeLeft() <= 0f)
        {
            return true;
        }

        return GetWatchedTimes() < GetDailyLimit();
    }

    //Reads the interval from RewardedAdManager and the stored last view and view count
    void InitializeTimer()
    {
        TimedAdSeconds = RewardedAdManager.Instance.rewardedAdIntervalInMinutes * 60f;

        Setup();
        WatchedTimes = Mathf.Max(0, GetWatchedTimes());
    }

    //Starts the wait after a view, or resumes the one still running, and calls onFinished when it is over
    void StartWaiting(Action onFinished)
    {
        if (!IsCooldownRunning())
        {
            StoreTimerEventTime();
        }

        Operate(onFinished);
    }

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
        // Ready hides the waiting container and sets isWaiting, so WatchAd takes clicks until
        // SetReady(false) is called.
        isWaiting = ready;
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
                SetReady(false);
            }
        }
        else
        {
            StartWaiting(EventWaitFinished);
            SetReady(false);
        }
    }

    void EventWaitFinishedOnDaily()
    {
        EventWaitFinished();
    }

    void EventWaitFinished()
    {
        SetReady(true);
    }

    void Awake()
    {
        if (isDaily)
        {
            ramdomCounter = GetDailyTimeLeft();
        }

        InitializeTimer();

        UpdateShopVideoAdRewardText();

        if (IsCooldownRunning())
        {
            StartWait();
        }
    }
}
