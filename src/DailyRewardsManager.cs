/*
 * Runs a day-by-day reward cycle stored in PlayerPrefs. A persistent singleton loads the saved day
 * and last-open time in Awake, reads the reward lists for each day from a JSON asset, and exposes
 * the current day's data as currentDayData. A claim is allowed once rewardTimeMs (testTime seconds
 * times 1000) has passed since the stored tick count, which CanClaimReward checks. Callers record
 * the open time with one of the tick-saving methods and move the day on with an advance method,
 * which saves the day or wraps past maxDays and clears both keys. Each DailyRewardsData keeps a
 * shuffled working pool that its Take methods draw from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class DailyRewardsManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between claims; UpdateRewardTime turns it into rewardTimeMs, so changing it has no
    /// effect until that runs.
    /// </summary>
    public float testTime = 86400f;

    /// <summary>
    /// Set by the first Awake to run; later instances destroy their own GameObject.
    /// </summary>
    public static DailyRewardsManager Instance;

    // JSON Data
    public TextAsset rewardsJson;

    /// <summary>
    /// Entry N-1 holds day N, so GetDayData and GetDayDataFromSecond need at least maxDays entries.
    /// </summary>
    [HideInInspector]
    public DailyRewardsData[] rewardsData;

    public DailyRewardsData currentDayData;

    // Daily Rewards System
    public int currentDay;

    public int maxDays;

    // Timer
    private float rewardTimeMs;

    public string timerText;

    /// <summary>
    /// DateTime ticks (100 ns units) of the last open; 0 when nothing is stored.
    /// </summary>
    private ulong lastOpenedTicks;

    private static string LastOpenedKey = "DailyRewardLastOpenDay";

    private static string CurrentDayKey = "DailyRewardCurrentDay";

    /// <summary>
    /// Sets currentDay to day - 1 so that SetCurrentDayPrefs steps it back to day and saves it. For
    /// day 3: currentDay 2, then 3, saved. Day 0 passes both guards: the data lookup returns null
    /// and 0 is saved. Only a dailyRewardTime above the cutoff replaces testTime.
    /// </summary>
    public void SetCurrentDay(int day, float dailyRewardTime = 0)
    {
        if(day > maxDays) return;
        if (day < 0) return;

        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 0;
        currentDay = day - 1;

        // This lookup appends to the day's pool without clearing it, so repeated calls add more
        // entries.
        currentDayData = GetDayDataFromSecond(day);

        SetCurrentDayPrefs();
        if(dailyRewardTime > 246f)
        {
            testTime = dailyRewardTime;

            UpdateRewardTime();
        }
    }

    /// <summary>
    /// Same as SetCurrentDay, but it moves forward with AdvanceDay and uses a different cutoff for
    /// dailyRewardTime.
    /// </summary>
    public void SetCurrentDayAndAdvance(int day, float dailyRewardTime = 0)
    {
        if (day > maxDays) return;
        if (day < 0) return;

        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 0;
        currentDay = day - 1;
        currentDayData = GetDayDataFromSecond(day);

        AdvanceDay();
        if (dailyRewardTime > 534f)
        {
            testTime = dailyRewardTime;

            UpdateRewardTime();
        }
    }

    private DailyRewardsData GetDayDataFromSecond(int day2)
    {
        if(day2 < 1) return null;
        if(day2 > maxDays) return null;

        int num = day2 - 1;

        var res = rewardsData[num];

        res.FillFromSecond();

        return res;
    }

    /// <summary>
    /// Unlike the other setters, this one rejects day 0, rebuilds the pool through GetDayData, and
    /// applies any positive dailyRewardTime.
    /// </summary>
    public void SetCurrentDayCheat(int day, float dailyRewardTime = 0)
    {
        if (day > maxDays) return;
        if (day < 1) return;

        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 0;
        currentDay = day - 1;
        currentDayData = GetDayData(day);

        SetCurrentDayPrefs();
        if (dailyRewardTime > 0)
        {
            testTime = dailyRewardTime;

            UpdateRewardTime();
        }
    }

    public void SetLastOpenedChest()
    {
        // DateTime.Now is local time. The tick count is saved as a decimal string because
        // PlayerPrefs has no 64-bit integer setter.
        lastOpenedTicks = (ulong)DateTime.Now.Ticks;

        PlayerPrefs.SetString(LastOpenedKey, lastOpenedTicks.ToString());
    }

    public int GetLastDayTopReward()
    {
        // Reads the top reward of the last array entry, whatever maxDays is; an empty rewardsData
        // throws.
        int result = rewardsData[rewardsData.Length - 1].GetMaxReward();

        return result;
    }

    public void AddRewardForDay(int newDayIndex)
    {
            // The argument goes to AddMoney unchanged, then the balance is saved before the pool
            // is refreshed.
            Logic.NewDataController.Instance.AddMoney(newDayIndex);
            Logic.NewDataController.Instance.SaveMoney();

            // Refreshes the pool for the current day after the claim; this replaces the list with
            // a fresh shuffled set.
            currentDayData = GetDayData(currentDay);
    }

    public  void DeserializeJsonData()
    {
        // Parses only when rewardsData is already non-null and the asset text is non-empty;
        // otherwise rewardsData stays as it was.
        if (rewardsData != null)
        {
            if (string.IsNullOrEmpty(rewardsJson.text)) return;

            rewardsData = JsonConvert.DeserializeObject<DailyRewardsData[]>(rewardsJson.text);
        }
    }

    private void Awake()
    {
        if (!(bool)(UnityEngine.Object)Instance)
        {
            Instance = this;

            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(base.gameObject);
        }
        // Runs before the day lookup so that rewardTimeMs reflects testTime, including for a
        // duplicate instance, whose Awake still finishes because Destroy takes effect later.
        UpdateRewardTime();
        currentDay = LoadCurrentDay();

        // Must come before GetDayData, which indexes rewardsData.
        DeserializeJsonData();
        // Day 0 gives null from GetDayData, so a saved day of 0 leaves currentDayData null.
        currentDayData = GetDayData(currentDay);
        lastOpenedTicks = LoadLastOpenedTicks();
    }

    public void OpenChest(int newMoney)
    {
        
            Logic.NewDataController.Instance.AddMoney(newMoney);
            Logic.NewDataController.Instance.SaveMoney();

            currentDayData = GetDayData(currentDay);
          
    }

    public void AdvanceDayWrapToZero()
    {
        // Moving past maxDays sets the day to 0 rather than 1. When reached through
        // SetCurrentDayWrapToZero, day never exceeds maxDays, so only the save branch runs.
        AddDay();

        if (currentDay <= maxDays)
        {
            PlayerPrefs.SetInt(CurrentDayKey, currentDay);
        }
        else
        {
            currentDay = 0;
            PlayerPrefs.DeleteKey(LastOpenedKey);
            PlayerPrefs.DeleteKey(CurrentDayKey);
        }
    }

    public void ResetToDayZero()
    {
        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        // A value of 1, like 0, makes the elapsed time nearly the whole current tick count, so
        // CanClaimReward returns true.
        lastOpenedTicks = 1;
        currentDay = 0;
    }

    private int LoadCurrentDay()
    {
        bool flag = PlayerPrefs.HasKey(CurrentDayKey);

        if (!flag)
        {
            // A missing key means a fresh start at day 1.
            return 1;
        } else
        {
            return PlayerPrefs.GetInt(CurrentDayKey);
        }
    }

    public void ResetDaily()
    {
        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 0;

        currentDay = 1;
    }

    private void IncrementDay()
    {
        currentDay++;
    }

    public void SaveLastOpened()
    {
        lastOpenedTicks = (ulong)DateTime.Now.Ticks;

        PlayerPrefs.SetString(LastOpenedKey, lastOpenedTicks.ToString());
    }

    // После того как игрок забрал свою награду
    public void AdvanceDay()
    {
        // With maxDays 7, day 7 becomes 8, which wraps to 1 and deletes both keys, so a later
        // LoadCurrentDay also returns 1. currentDayData is not refreshed here.
        AddDay();

        if (currentDay <= maxDays)
        {
            PlayerPrefs.SetInt(CurrentDayKey, currentDay);
        }
        else
        {
            currentDay = 1;
            PlayerPrefs.DeleteKey(LastOpenedKey);
            PlayerPrefs.DeleteKey(CurrentDayKey);
        }
    }

    public void NextDay()
    {
        IncrementDay();

        if (currentDay <= maxDays)
        {
            PlayerPrefs.SetInt(CurrentDayKey, currentDay);
        }
        else
        {
            currentDay = 1;
            PlayerPrefs.DeleteKey(LastOpenedKey);
            PlayerPrefs.DeleteKey(CurrentDayKey);
        }
    }

    public int GetMaxRewardOfLastDay()
    {
        int result = rewardsData[rewardsData.Length - 1].GetMaxReward();

        return result;
    }

    private void StepDay()
    {
        currentDay++;
    }

    public void SetCurrentDayWrapToZero(int day, float dailyRewardTime = 0)
    {
        if (day > maxDays) return;
        if (day < 0) return;

        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 0;
        currentDay = day - 1;

        currentDayData = GetDayData(day);
        AdvanceDayWrapToZero();
        if (dailyRewardTime > 1501f)
        {
            testTime = dailyRewardTime;

            UpdateRewardTime();
        }
    }

    public int GetCurrentDayTopReward()
    {
        // Throws NullReferenceException when currentDayData is null, for example after day 0 was
        // loaded.
        int result = currentDayData.GetMaxRewardValue();

        return result;
    }

    public int GetLastDayFinalReward()
    {
        int result = rewardsData[rewardsData.Length - 1].GetLargestReward();

        return result;
    }

    private ulong LoadLastOpenedTicks()
    {
        bool flag = PlayerPrefs.HasKey(LastOpenedKey);

        if (!flag)
        {
            return 0;
        }
        else
        {
            // ulong.Parse throws FormatException if the stored string is not a plain non-negative
            // integer.
            ulong num = ulong.Parse(PlayerPrefs.GetString(LastOpenedKey));

            return num;
        }
    }

    public void ResetProgress()
    {
        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 0;

        currentDay = 1;
    }

    public int GetLastDayMaxReward()
    {
        int result = rewardsData[rewardsData.Length - 1].GetMaxReward();



        return result;

    }

    public bool IsTimerBelowThreshold()
    {
        // Same shape as CanClaimReward but with other divisors and a different cutoff. The ulong
        // subtraction wraps to a huge value if the clock is behind lastOpenedTicks.
        ulong num = (ulong)System.DateTime.Now.Ticks - lastOpenedTicks;

        ulong num2 = num / 190;

        float num3 = (rewardTimeMs - (float)num2) / 1539f;

        if(num3 < 1594) return true;



        return false;
    }

    private void UpdateRewardTime()
    {
        rewardTimeMs = testTime * 1000f;
    }

    private void AddDay()
    {
        currentDay++;
    }

    public int GetMaxRewardOfCurrentDay()
    {
        int result = currentDayData.GetMaxReward();

        return result;
    }

    public bool CanClaimReward()
    {
        // Ticks / 10000 gives milliseconds, and the result / 1000 gives the seconds left. For
        // testTime 86400, rewardTimeMs is 86,400,000; after 25 hours the elapsed time is
        // 90,000,000 ms, giving -3600, so a claim is allowed. With no stored open (0), the elapsed
        // time is huge and the result is true.
        ulong num = (ulong)DateTime.Now.Ticks - lastOpenedTicks;

        ulong num2 = num / 10000;

        float num3 = (rewardTimeMs - (float)num2) / 1000f;

        if(num3 < 0) return true;

        return false;
    }

    public void LoadJsonData()
    {
        if (rewardsData != null)
        {
            if (string.IsNullOrEmpty(rewardsJson.text)) return;

            rewardsData = JsonConvert.DeserializeObject<DailyRewardsData[]>(rewardsJson.text);
        }
    }

    public static void ResetDailyRewards()
    {
        // Static, so it clears the saved keys without touching any instance fields; the loaded day
        // and ticks stay in memory.
        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);
    }

    /// <summary>
    /// Days are 1-based: day N reads rewardsData[N - 1]. Values below 1 or above maxDays give null.
    /// </summary>
    private DailyRewardsData GetDayData(int day2)
    {
        if(day2 < 1) return null;
        if(day2 > maxDays) return null;

        int num = day2 - 1;

        var res = rewardsData[num];
        // Refills and shuffles the day's pool every call; earlier entries are cleared first.
        res.PrepareUniqueRewards();

        return res;
    }

    public int GetCurrentDayFinalReward()
    {
        int result = currentDayData.GetMaxRewardValue();

        return result;
    }

    public void SetCurrentDayPrefs()
    {
        // StepDay and AddDay both increment, so this behaves like AdvanceDay: it saves when within
        // maxDays and otherwise wraps to 1.
        StepDay();

        if (currentDay <= maxDays)
        {
            PlayerPrefs.SetInt(CurrentDayKey, currentDay);
        }
        else
        {
            currentDay = 1;
            PlayerPrefs.DeleteKey(LastOpenedKey);
            PlayerPrefs.DeleteKey(CurrentDayKey);
        }
    }

    public void ResetToFirstDay()
    {
        PlayerPrefs.DeleteKey(LastOpenedKey);
        PlayerPrefs.DeleteKey(CurrentDayKey);

        lastOpenedTicks = 1;
        currentDay = 1;
    }

    public void MarkOpenedNow()
    {
        lastOpenedTicks = (ulong)DateTime.Now.Ticks;

        PlayerPrefs.SetString(LastOpenedKey, lastOpenedTicks.ToString());
    }

    [System.Serializable]
    public class DailyRewardsData
    {
        /// <summary>
        /// Day and DailyReward are filled by JsonConvert. The last DailyReward entry is the one
        /// every Get...Reward method returns.
        /// </summary>
        public int Day;

        public int[] DailyReward;

        /// <summary>
        /// Working pool drawn from by the Take methods; fills other than PrepareUniqueRewards append
        /// to it without clearing.
        /// </summary>
        private List<int> uniqueRewards = new List<int>();

        public int TakeSecondReward()
        {
            // Needs at least two pooled entries, or this throws ArgumentOutOfRangeException.
            int result = uniqueRewards[1];
            uniqueRewards.RemoveAt(1);
            return result;
        }

        public void FillFromSecond()
        {
            // Runs to the end of the array, starting at index 1: for [10,20,50,100] it appends 20,
            // 50 and 100 before shuffling.
            for (int i = 1; i < DailyReward.Length - 0; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public void FillAll()
        {
            for (int i = 0; i < DailyReward.Length - 0; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public void FillExceptLast()
        {
            // Stops before the last entry: for [10,20,50,100] it appends 10, 20 and 50.
            for (int i = 0; i < DailyReward.Length - 1; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public int PeekSecondDropFirst()
        {
            // Returns the second entry but removes the first, so the returned value moves to index
            // 0 and stays in the pool.
            int result = uniqueRewards[1];
            uniqueRewards.RemoveAt(0);
            return result;
        }

        public int TakeFirstReward()
        {
            int result = uniqueRewards[0];
            uniqueRewards.RemoveAt(0);
            return result;
        }

        public void PrepareUniqueRewards()
        {
            // Clearing first keeps the pool from growing; the top reward (the last entry) never
            // enters it.
            uniqueRewards.Clear();

            for(int i = 0; i < DailyReward.Length - 1; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public int GetMaxReward()
        {
            // Throws IndexOutOfRangeException when DailyReward is empty.
            return DailyReward[DailyReward.Length - 1];
        }

        public int GetTopReward()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public void FillMiddle()
        {
            // Skips both ends: for [10,20,50,100] only 20 and 50 are added, and the pool is empty
            // when there are two or fewer entries.
            for (int i = 1; i < DailyReward.Length - 1; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public int GetFinalReward()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public void FillFromIndexOne()
        {
            for (int i = 1; i < DailyReward.Length - 0; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public int PeekFirstDropSecond()
        {
            // Returns the first entry and removes the second, so the returned value remains at
            // index 0.
            int result = uniqueRewards[0];
            uniqueRewards.RemoveAt(1);
            return result;
        }

        public int GetLargestReward()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public int GetLastReward()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public int GetBiggestReward()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public int GetHighestReward()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public int GetLastRewardValue()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public int TakeFirstRewardAgain()
        {
            int result = uniqueRewards[0];
            uniqueRewards.RemoveAt(0);
            return result;
        }

        public void FillSkippingFirst()
        {
            for (int i = 1; i < DailyReward.Length - 0; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public void FillTail()
        {
            for (int i = 1; i < DailyReward.Length - 0; i++)
            {
                uniqueRewards.Add(DailyReward[i]);
            }

            uniqueRewards.Shuffle();
        }

        public int GetMaxRewardValue()
        {
            return DailyReward[DailyReward.Length - 1];
        }

        public int TakeFirstDropSecond()
        {
            int result = uniqueRewards[0];
            uniqueRewards.RemoveAt(1);
            return result;
        }

        public int TakeSecondRewardAgain()
        {
            int result = uniqueRewards[1];
            uniqueRewards.RemoveAt(1);
            return result;
        }

        public int TakeSecondDropFirst()
        {
            int result = uniqueRewards[1];
            uniqueRewards.RemoveAt(0);
            return result;
        }
    }
}
