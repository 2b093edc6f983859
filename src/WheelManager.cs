/*
 * Holds the wheel's prize table, loaded from a JSON text asset, and tracks the cooldown between
 * free spins. The last free-spin time is kept in PlayerPrefs as DateTime ticks. Once per second,
 * Update runs LogicTimer, which recomputes the time left. When the cooldown has passed during a
 * running battle outside the level tutorial, LogicTimer raises the free-spin event once, then
 * holds it back until isFreeSpinCanceled is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Newtonsoft.Json;
using Logic;

public class WheelManager : MonoBehaviour
{
    public static WheelManager Instance;

	public TextAsset WheelStorageAsset;
	public WheelPrizeData WheelPrizeContainer;

    [Serializable]
    public class WheelPrizeData
    {
        public List<WheelPrizes> Prizes = new List<WheelPrizes>();
        public int PaidSpinCost;
        public int RefreshTime;

        /// <summary>
        /// Picks a random amount for the tier at PrizeIndex. Unity's integer Random.Range includes
        /// the minimum but excludes the maximum, so min 100 and max 200 give 100 to 199. An index
        /// past the end of the list returns -1.
        /// </summary>
        public int GetSmallPrize1(int PrizeIndex)
        {
            if (PrizeIndex >= Prizes.Count)
            {
                return -1;
            }

            int result = UnityEngine.Random.Range(Prizes[PrizeIndex].minPrize, Prizes[PrizeIndex].maxPrize);

            return result;
        }
    }

    [Serializable]
    public class WheelPrizes
    {
        public int minPrize;
        public int maxPrize;
    }


    /// <summary>
    /// The next whole second of Time.time at which Update runs LogicTimer. It starts at 1, so the
    /// first run comes one second in.
    /// </summary>
    private int textUpdateIndex = 1;
    private static string WheelTimerKey = "Wheel_Of_Fortune_LastFreeSpin";
    public float paidSpinRefreshTime = 5;
    private float paidSpinRefreshTimeInSeconds;
    private ulong retrivedRealTicks;

    public int PaidSpinMoneyPrice = 500;
    public bool MadeFreeSpin;
    public bool isFreeSpinCanceled;
    public string wheelTimeText;

    private float secondsLeftToFreeSpins;

    public string GetTime()
    {
        return (GameExtensions.FormatTime(secondsLeftToFreeSpins));
    }

    /// <summary>
    /// The first instance becomes the singleton and survives scene loads; later ones destroy their
    /// GameObject. Loading must come before InitializeParameters, which copies the cost and refresh
    /// time out of the loaded container.
    /// </summary>
    private void Awake()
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
		DeserializeJsonData();

		InitializeParameters();
	}

    private void InitializeParameters()
    {
        PaidSpinMoneyPrice = WheelPrizeContainer.PaidSpinCost;
        paidSpinRefreshTime = WheelPrizeContainer.RefreshTime;
		SetParams();
        // A missing key gives 0, so the time measured from tick zero is huge and a free spin is
        // due at once.
        retrivedRealTicks = RetrieveTime();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= textUpdateIndex)
        {
            // A frame at 3.7 s sets the next run to 4 s, so LogicTimer runs about once per second,
            // never twice in a frame.
            textUpdateIndex = Mathf.FloorToInt(Time.time) + 1;
            LogicTimer();
        }
    }

    public void GivePrize(int moneyAmount)
    {
        NewDataController.Instance.AddMoney(moneyAmount);
        NewDataController.Instance.SaveMoney();
    }

	private ulong RetrieveTime()
	{
		if (!PlayerPrefs.HasKey(WheelTimerKey))
		{
			return 0;
		}

		ulong retrievedTime = ulong.Parse(PlayerPrefs.GetString(WheelTimerKey));

		return (retrievedTime);
	}

    public void SetLastFreeSpin()
    {
        // Ticks are stored as a string because PlayerPrefs has no 64-bit integer setter.
        retrivedRealTicks = (ulong)System.DateTime.Now.Ticks;

        PlayerPrefs.SetString(WheelTimerKey, retrivedRealTicks.ToString());
    }

    private void SetParams()
    {
        // Scales the refresh time to milliseconds to match the elapsed value in LogicTimer: a
        // RefreshTime of 5 gives 5000.
        paidSpinRefreshTimeInSeconds = paidSpinRefreshTime * 1000;
    }

    private void LogicTimer()
    {
        ulong currentTicks = (ulong)System.DateTime.Now.Ticks;

        ulong diff = currentTicks - retrivedRealTicks;

        ulong diffInSec = diff / TimeSpan.TicksPerMillisecond;

        // Converts back to seconds: 5000 minus 2000 ms elapsed gives 3. Once more than 5000 ms
        // have passed, the result turns negative.
        float sec = (paidSpinRefreshTimeInSeconds - diffInSec) / 1000;

        // The unclamped value is stored, so a negative number here is what marks the free spin as
        // due in the check below.
        secondsLeftToFreeSpins = sec;

        if (sec < 0)
        {
            sec = 0;
        }

        // As the free gift does: a due free spin is told once in the running battle; the next free
        // spin (WheelUI.FreeSpin) lets it be told again.
        if (secondsLeftToFreeSpins < 0 && !isFreeSpinCanceled && SELNONO_ScenesLoader.instance.IsGameScene()
            && GameMenuControl.Instance.isBattleRunning && !GlobalLogic.Instance.IsInLevelTutorial())
        {
            isFreeSpinCanceled = true;
            EventManager.WheelFreeSpinEvent();
        }
    }

	public void DeserializeJsonData()
	{
		// Parsing only replaces a container that already exists, and empty asset text leaves the
		// serialized one as it is.
		if (WheelPrizeContainer != null)
		{
			if (string.IsNullOrEmpty(WheelStorageAsset.text))
			{
				return;
			}

			WheelPrizeContainer = JsonConvert.DeserializeObject<WheelPrizeData>(WheelStorageAsset.text);
		}
	}

	/// <summary>
	/// Repeats LogicTimer's arithmetic on demand, so the answer is current between the
	/// once-per-second updates. It is true only once the elapsed time exceeds the refresh time.
	/// </summary>
	public bool CanMakeFreeSpin() 
	{
        ulong currentTicks = (ulong)System.DateTime.Now.Ticks;

		ulong diff = currentTicks - retrivedRealTicks;

		ulong diffInSec = diff / TimeSpan.TicksPerMillisecond;

		float sec = (paidSpinRefreshTimeInSeconds - diffInSec) / 1000;

		if (sec < 0)
		{
            return (true);
		}

        return (false);
    }
}
