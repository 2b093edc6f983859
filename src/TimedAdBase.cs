/*
 * Keeps a rewarded-ad cooldown that survives restarts, stored in PlayerPrefs under EventTimerKey.
 * Setup loads the cooldown length and the last watch time, and StoreTimerEventTime saves a new
 * time. Operate hands a once-per-second routine to FreeGiftManager. That routine writes the time
 * left to TimerText, and at zero it stops the routine, runs the caller's callback and clears the
 * watch count. Subclasses call Setup before IsCooldownRunning or Operate. A watch counter per key
 * is kept only when LimitWatchCount is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimedAdBase : MonoBehaviour {

    #region Variables
    public string EventTimerKey;

    public Text TimerText;

    public bool ShowTimeInHrs = true;
    public bool LimitWatchCount;
    public float TimedAdSeconds = 60;

    /// <summary>
    /// Cooldown length in milliseconds, filled in from TimedAdSeconds by Setup.
    /// </summary>
    float TimedAdMileseconds;
    /// <summary>
    /// DateTime.Now ticks of the last watch. It is 0 when nothing is saved, which makes the
    /// cooldown read as long expired.
    /// </summary>
    ulong LastEventTime;

    static int WatchLimit = 1;

    protected float PopupScale;
    protected Canvas m_Canvas;
    IEnumerator timerBehaviour;
    Action OnCompleteActionExtern;
    #endregion

    #region GetSet
    public int WatchedTimes;
    const string SELECTED_NUMBER_REVIVAL_KEY = "_ShopRewardedAdWatchedCount";
    #endregion

    #region Function

    public void SetWatchedTimes()
    {
        if (!LimitWatchCount) return;
        string SHOP_REWARDED_AD_WATCHED_COUNT_KEY = EventTimerKey + SELECTED_NUMBER_REVIVAL_KEY;
        WatchedTimes++;
        PlayerPrefs.SetInt(SHOP_REWARDED_AD_WATCHED_COUNT_KEY, WatchedTimes);
    }

    protected int GetWatchedTimes()
    {
        // -1 means counting is off. A missing stored count and a stored zero both give 0.
        if (!LimitWatchCount) return -1;
        string SHOP_REWARDED_AD_WATCHED_COUNT_KEY = EventTimerKey + SELECTED_NUMBER_REVIVAL_KEY;
        int watchCount = 0;
        if (!PlayerPrefs.HasKey(SHOP_REWARDED_AD_WATCHED_COUNT_KEY))
        {
            watchCount = 0;
            return watchCount;
        }
        if (PlayerPrefs.GetInt(SHOP_REWARDED_AD_WATCHED_COUNT_KEY) == 0)
        {
            watchCount = 0;
            return watchCount;
        }
        watchCount = PlayerPrefs.GetInt(SHOP_REWARDED_AD_WATCHED_COUNT_KEY);
        return watchCount;
    }
    protected void StoreTimerEventTime()
    {
        // The time is stored as a string because PlayerPrefs has no 64-bit integer type.
        LastEventTime = (ulong)DateTime.Now.Ticks;
        PlayerPrefs.SetString(EventTimerKey, LastEventTime.ToString());
    }
    protected bool IsCooldownRunning()
    {
        float timeLeft = GetIspressionTimeLeftSeconds();
        if (timeLeft > 0) return true;
        else return false;
    }

    void TimerComplete()
    {
        if ( timerBehaviour != null) if ( FreeGiftManager.Instance != null )
            {
                FreeGiftManager.Instance.StopRoutine(timerBehaviour);
                if ( OnCompleteActionExtern != null )
            {
                    OnCompleteActionExtern();
                }
            }
    }
    string IspressionTimeString(float timeleftFloat)
    {
        if (ShowTimeInHrs)
            return GameExtensions.FormatTime(timeleftFloat);
        else
            return GameExtensions.FormatMinutesSeconds(timeleftFloat);

    }

    protected void Operate(Action OnComplete = null)
    {
        timerBehaviour = EventTimerState();
        // Set before starting, because the first tick runs in the same call and completes at once
        // if time already ran out.
        OnCompleteActionExtern = OnComplete;
        FreeGiftManager.Instance.StartTimer(timerBehaviour);
    }
    private float GetIspressionTimeLeftSeconds()
    {
        // A tick is 100 ns, so dividing by 10000 gives milliseconds. Example: with a 60 s cooldown
        // and 45 s elapsed, 450,000,000 ticks become 45000 ms, and (60000 − 45000) / 1000 leaves
        // 15 s.
        ulong num = (ulong)DateTime.Now.Ticks - LastEventTime;
        ulong num2 = num / 10000uL;
        return (TimedAdMileseconds - (float)num2) / 1000f;
    }
    void TimerButtonActive()
    {
        TimedAdMileseconds = TimedAdSeconds * 1000;
    }
    protected void Setup()
    {
        m_Canvas = GetComponentInParent<Canvas>();
        PopupScale = GetPopupScale();
        TimerButtonActive();
        LastEventTime = GetLastEventTime();
    }
    float GetPopupScale()
    {
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
            return 1.5f;
        return 0.65f;
    }
    ulong GetLastEventTime()
    {
        bool containsKey = PlayerPrefs.HasKey(EventTimerKey);
        if (!containsKey)
        {
            return 0;
        }
        // A stored value that is not a number makes ulong.Parse throw.
        ulong result = ulong.Parse(PlayerPrefs.GetString(EventTimerKey));
        return result;
    }
    protected void ResetWatchedTimesValue()
    {
        if (!LimitWatchCount)
            return;
        string SHOP_REWARDED_AD_WATCHED_COUNT_KEY = EventTimerKey + SELECTED_NUMBER_REVIVAL_KEY;
        WatchedTimes = 0;
        PlayerPrefs.SetInt(SHOP_REWARDED_AD_WATCHED_COUNT_KEY, 0);
    }
    public int GetShopVideoAdReward()
    {
        // With no saved level, GetInt gives 0, so the reward is 200. Levels 21–30 give 300, 31–50
        // give 400, and anything above 50 gives 500.
        int level = PlayerPrefs.GetInt("ShipsCurrentLevel");
        if (level < 21)
            return 200;
        if (level < 31)
            return 300;
        if (level < 51)
            return 400;
        if (level > 50)
            return 500;
        return 0;
    }
    void OnDestroy()
    {
        // The routine is stopped here so it stops ticking for a destroyed object; this also runs
        // the completion callback.
        TimerComplete();
    }
    void WatchTime()
    {
        float waitingTimeLeft = GetIspressionTimeLeftSeconds();
        TimerText.text = IspressionTimeString(waitingTimeLeft);
        if (waitingTimeLeft <= 0)
        {
            TimerComplete();
            // When the cooldown expires the watch count is cleared, so counts apply per cooldown
            // period.
            ResetWatchedTimesValue();
        }
    }
    protected bool IsWatchLimitReached()
    {
        // With WatchLimit at 1 any count leaves remainder 0, so this returns true, including for
        // the -1 returned when counting is off.
        if (GetWatchedTimes() % WatchLimit == 0)
            return true;
        else
            return false;
    }

    IEnumerator EventTimerState()
    {
        while (true)
        {
            WatchTime();
            yield return new WaitForSecondsRealtime(1f);
        }
    }
    #endregion
}
