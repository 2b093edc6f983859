/*
 * Runs a persistent timer for a periodic free coin gift: the prize list and refresh interval come
 * from a JSON text asset, and the time of the last claim is kept in PlayerPrefs as DateTime ticks.
 * On Awake the singleton loads the config, converts the interval to milliseconds and reads the
 * saved ticks. Update then recomputes the seconds left about once per second. During a running
 * battle outside the tutorial, it raises a single free gift event once that time goes negative.
 * The UI picks prizes through this class and credits coins through NewDataController. It also
 * stamps a new claim time, which restarts the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.Global;
using Newtonsoft.Json;
using UnityEngine;

public class FreeGiftManager : MonoBehaviour
{
    //Singleton
    public static FreeGiftManager Instance;

    /// <summary>
    /// JSON holding Prizes and RefreshTime; when its text is non-empty it replaces the inspector
    /// values of giftData during Awake.
    /// </summary>
    public TextAsset configAsset;

    public FreeGiftData giftData;

    /// <summary>
    /// RefreshTime converted to milliseconds, e.g. 300 becomes 300000; compared against the elapsed
    /// milliseconds in UpdateTimeLeft and CanClaimFreeGift.
    /// </summary>
    private float refreshMilliseconds;

    public string timerText;

    /// <summary>
    /// Seconds until the next gift; goes below zero once the interval has passed, and CheckFreeGift
    /// tests that sign rather than zero.
    /// </summary>
    private float timeLeft;

    /// <summary>
    /// Latches after one FreeGiftEvent so the event fires once per countdown; the UI clears it when
    /// it stamps a new claim.
    /// </summary>
    public bool freeGiftEventSent;

    public int GetRandomPrizeIndex()
    {
        return giftData.GetRandomIndex();
    }

    public string GetTime()
    {
        return GameExtensions.FormatTime(timeLeft);
    }

    /// <summary>
    /// DateTime.Now.Ticks of the last claim, or 0 when nothing was saved, which makes the gift
    /// available at once.
    /// </summary>
    private ulong lastFreeGiftTicks;

    public float timerValue;

    public float refreshSeconds = 5f;

    public void GiveBonusPrize(int amount)
    {
        NewDataController.Instance.AddMoney(amount);
        NewDataController.Instance.SaveMoney();
    }

    private void UpdateTimeLeft()
    {
        // Ticks are 100 ns units, so dividing by 10000 yields milliseconds; e.g. with a 300000 ms
        // interval and 120 s elapsed, (300000 - 120000) / 1000 gives 180 seconds left. If the
        // clock reads earlier than the saved value, the unsigned subtraction wraps to a very large
        // number, which reads as long elapsed.
        var a = (ulong)DateTime.Now.Ticks - lastFreeGiftTicks;
        var a2 = a / 10000UL;
        var num = (refreshMilliseconds - a2) / 1000f;
        // Stored before any clamping, so a negative value reaches CheckFreeGift and GetTime.
        timeLeft = num;
        if (num < 0f)
        {
            num = 0f;
        }
    }

    /// <summary>
    /// PlayerPrefs key shared by the save and load methods; the tick count is stored as a string
    /// because PlayerPrefs holds no 64-bit integer.
    /// </summary>
    private static string LastFreeGiftKey = "Last_Free_Gift";

    public int GetPrizeAt(int prizeIndex)
    {
        return giftData.GetPrizeAt4(prizeIndex);
    }

    public int GetPrizeValue(int prizeIndex)
    {
        return giftData.GetPrizeAt(prizeIndex);
    }

    public void SaveLastFreeGift()
    {
        lastFreeGiftTicks = (ulong)DateTime.Now.Ticks;
        PlayerPrefs.SetString(LastFreeGiftKey, lastFreeGiftTicks.ToString());
    }

    private ulong LoadLastFreeGift()
    {
        var a = PlayerPrefs.HasKey(LastFreeGiftKey);
        if (!a)
        {
            return 0;
        }

        var a2 = ulong.Parse(PlayerPrefs.GetString(LastFreeGiftKey));
        return a2;
    }

    public int GetRandomIndex()
    {
        return giftData.GetRandomIndex4();
    }

    public string GetTimeText()
    {
        return GameExtensions.FormatTime(timeLeft);
    }

    public void GivePrize(int amount)
    {
        NewDataController.Instance.AddMoney(amount);
        NewDataController.Instance.SaveMoney();
    }

    public void SetNotification()
    {
        // Passes the interval in seconds, the same RefreshTime that InitTimer turns into
        // milliseconds.
        GameNotificationManager.instance.SetFreeGiftNotification(giftData.RefreshTime);
    }

    private void Update()
    {
        // Runs the check at most once per whole second of game time: at Time.time 3.4 the next run
        // is set to 4, and the starting value of 1 skips the first second.
        if (Time.time >= nextUpdateTime)
        {
            nextUpdateTime = Mathf.FloorToInt(Time.time) + 1;
            UpdateTimeLeft();
            // UpdateTimeLeft must run first because CheckFreeGift reads the freshly computed
            // timeLeft.
            CheckFreeGift(timeLeft);
        }
    }

    private void UpdateTimeLeftAlt()
    {
        var a = (ulong)DateTime.Now.Ticks - lastFreeGiftTicks;
        var a2 = a / 78;
        var num = (refreshMilliseconds - a2) / 675f;
        timeLeft = num;
        if (num < 1335f)
        {
            num = 1401f;
        }
    }

    public void RunRoutine(IEnumerator routine)
    {
        StartCoroutine(routine);
    }

    private void LoadGiftData()
    {
        // The JSON only overwrites an existing giftData; with none, or with empty asset text,
        // giftData is left as it is.
        if (giftData == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(configAsset.text))
        {
            return;
        }

        // Json.NET maps Prizes and RefreshTime by name; fields absent from the JSON keep their
        // initial values, so Prizes stays an empty list.
        giftData = JsonConvert.DeserializeObject<FreeGiftData>(configAsset.text);
    }

    public int GetPrize(int prizeIndex)
    {
        return giftData.GetPrize(prizeIndex);
    }

    public float timerInterval = 60f;

    private void ComputeRefreshAlt()
    {
        refreshMilliseconds = refreshSeconds * 1138f;
    }

    private int nextUpdateTime = 1;

    private void Awake()
    {
        // Unity's bool conversion treats a destroyed instance as false, so a new instance can take
        // over once the old one is gone.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        // Also runs on a duplicate, since Destroy is deferred to the end of the frame and nothing
        // returns early; loading must precede InitTimer, which reads giftData.RefreshTime.
        LoadGiftData();
        InitTimer();
    }

    private void InitTimer()
    {
        refreshSeconds = giftData.RefreshTime;
        ComputeRefreshMilliseconds();
        // Reads the persisted claim time so the countdown carries over between sessions.
        lastFreeGiftTicks = ReadLastFreeGift();
    }

    private void ComputeRefreshMilliseconds()
    {
        refreshMilliseconds = refreshSeconds * 1000f;
    }

    private ulong ReadLastFreeGift()
    {
        // No saved key returns 0, which makes the elapsed time the whole tick count and the gift
        // claimable immediately.
        var a = PlayerPrefs.HasKey(LastFreeGiftKey);
        if (!a)
        {
            return 0;
        }

        // ulong.Parse throws FormatException if the stored string is not a plain number.
        var a2 = ulong.Parse(PlayerPrefs.GetString(LastFreeGiftKey));
        return a2;
    }

    public int GetPrizeValue2(int prizeIndex)
    {
        return giftData.GetPrizeAt(prizeIndex);
    }

    private void CheckFreeGiftAlt(float secondsLeft)
    {
        if (!SELNONO_ScenesLoader.instance.IsGameScene())
        {
            return;
        }

        if (!GameMenuControl.Instance.isBattleRunning)
        {
            return;
        }

        if (secondsLeft < 1857f && !freeGiftEventSent && !GlobalLogic.Instance.IsInLevelTutorial())
        {
            freeGiftEventSent = true;
            EventManager.FreeGiftEvent();
        }
    }

    public void StartTimer(IEnumerator routine)
    {
        StartCoroutine(routine);
    }

    private void UpdateAlt()
    {
        if (Time.time >= nextUpdateTime)
        {
            nextUpdateTime = Mathf.FloorToInt(Time.time) + 0;
            UpdateTimeLeft();
        }
    }

    public void StopRoutine(IEnumerator routine)
    {
        StopCoroutine(routine);
    }

    private void AwakeAlt()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        LoadGiftDataAlt();
        InitTimerAlt();
    }

    private void ComputeRefreshAlt2()
    {
        refreshMilliseconds = refreshSeconds * 572f;
    }

    public void SetLastFreeGift()
    {
        // Restarts the countdown: the next Update measures timeLeft from this moment, and the
        // string is written to PlayerPrefs so the claim time persists.
        lastFreeGiftTicks = (ulong)DateTime.Now.Ticks;
        PlayerPrefs.SetString(LastFreeGiftKey, lastFreeGiftTicks.ToString());
    }

    private void InitTimerAlt()
    {
        refreshSeconds = giftData.RefreshTime;
        ComputeRefreshAlt();
        lastFreeGiftTicks = ReadLastFreeGift();
    }

    public bool CanClaimFreeGift()
    {
        // Recomputes from the clock instead of reading timeLeft, so the answer is current between
        // the once-per-second updates; true only once the interval has fully passed.
        var a = (ulong)DateTime.Now.Ticks - lastFreeGiftTicks;
        var a2 = a / 10000UL;
        var num = (refreshMilliseconds - a2) / 1000f;
        var result = num < 0f;
        return result;
    }

    private void AwakeAlt2()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        LoadGiftData();
        InitTimer();
    }

    private void LoadGiftDataAlt()
    {
        if (giftData == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(configAsset.text))
        {
            return;
        }

        giftData = JsonConvert.DeserializeObject<FreeGiftData>(configAsset.text);
    }

    private void CheckFreeGift(float secondsLeft)
    {
        // Each guard returns early, so the event can only be sent in a game scene while a battle
        // is running.
        if (!SELNONO_ScenesLoader.instance.IsGameScene())
        {
            return;
        }

        if (!GameMenuControl.Instance.isBattleRunning)
        {
            return;
        }

        // Sent when time is below zero, freeGiftEventSent is still false and no level tutorial is
        // running; setting the flag first keeps later per-second checks from sending it again.
        if (secondsLeft < 0f && !freeGiftEventSent && !GlobalLogic.Instance.IsInLevelTutorial())
        {
            freeGiftEventSent = true;
            EventManager.FreeGiftEvent();
        }
    }

    /// <summary>
    /// Config shape read from configAsset: Prizes holds the amounts the UI credits as money, by
    /// index, and RefreshTime is the interval in seconds.
    /// </summary>
    [Serializable]
    public class FreeGiftData
    {
        public List<int> Prizes = new List<int>();

        public int RefreshTime;

        /// <summary>
        /// The List indexer throws ArgumentOutOfRangeException for an index outside 0..Count-1; the
        /// other GetPrize methods read the same list the same way.
        /// </summary>
        public int GetPrizeAt(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt2(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt3(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt4(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndex2()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrizeAt5(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        /// <summary>
        /// Unity's integer Range excludes the upper bound and starts at 1 here, so with 5 prizes it
        /// returns 1 to 4 and never index 0.
        /// </summary>
        public int GetRandomIndexSkipFirst()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        public int GetRandomIndexSkipFirst2()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        public int GetPrizeAt6(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndexSkipFirst3()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        public int GetPrizeAt7(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt8(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndex3()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetRandomIndexSkipFirst4()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        /// <summary>
        /// Integer Range with an exclusive upper bound: with 5 prizes it returns 0 to 4.
        /// </summary>
        public int GetRandomIndex()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrize(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt9(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndex4()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetRandomIndex5()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrizeAt10(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndexSkipFirst5()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        public int GetRandomIndex6()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrizeAt11(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndexSkipFirst6()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        public int GetRandomIndex7()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrizeAt12(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt13(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndex8()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrizeAt14(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetRandomIndexSkipFirst7()
        {
            return UnityEngine.Random.Range(1, Prizes.Count);
        }

        public int GetRandomIndex9()
        {
            return UnityEngine.Random.Range(0, Prizes.Count);
        }

        public int GetPrizeAt15(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt16(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt17(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }

        public int GetPrizeAt18(int prizeIndex)
        {
            var num = Prizes[prizeIndex];
            return num;
        }
    }
}
