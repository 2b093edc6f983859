/*
 * Runs a prize wheel screen. Paid, free and ad requests pass the same gates, then SpinWheel tweens
 * the needle rigidbody by a random angle in a random direction and, once the tween ends, reads the
 * WheelPrize under the needle. Coin wins animate the balance and then regenerate prizes. Skill and
 * empty outcomes regenerate after a second. isRotating and isWatingForWinPrize block new spins,
 * and a coin win keeps the wait flag set until SetReadyForSpin runs as the prize regeneration
 * callback. Update refreshes the free-spin timer text about once per second.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Logic;
using UnityEngine.Events;
using View;

public class WheelUI : MonoBehaviour
{
    public GUIControl_MainMenu mainMenu;
    public float minTime;
    public float maxTime;
    public Rigidbody2D needleRigidbody;
    public WheelNeedle needle;
    public bool isRotating;
    public bool isWatingForWinPrize;
    public Ease easeType;
    public Button spinButton;
    public Button wheelButton;
    public int directionMultiplier = 1;
    public RewardedAd rewardedAd;
    public Text timerText;
    public Text comments;
    public WheelPrize[] skillsPrizesInWheel;
    public Sprite[] skillSprites;
    public Color buttonArrowWhenDeactivated;
    public Color buttonArrowWhenActivated;
    // Border tints of a winning and of a losing segment (WheelPrize fades them in).
    public Color winColor;
    public Color lossColor;
    // Coin prize sprites, indexed by WheelPrize.PrizeType.
    public Sprite[] prizeSprites;
    // Whether the needle ticks as it passes segments during the current spin.
    [HideInInspector]
    public bool NeedToPlaySound;
    public Text myMoneyText;
    List<WheelPrize> itemsWithSkills = new List<WheelPrize>();
    public List<int> availableSkillRewardIndexes;

    public TweenEffectBase myTweenEffectBase;

    public float spinDurationMin = 3f;
    public float spinDurationMax = 3f;

    void CalculateDirection()
    {
        // Range returns 0 to 99, so 49 of the 100 values give 1 and 51 give -1.
        int rot = Random.Range(0, 100);
        if (rot > 50)
        {
            directionMultiplier = 1;
        }
        else
        {
            directionMultiplier = -1;
        }
    }
    /// <summary>
    /// Gives the needle a fresh random angle, then plays the entrance tween forward.
    /// </summary>
    void CloseScreenDelay()
    {
        SkipRewardsPrize();
        myTweenEffectBase.Play();
    }
    void OnWheelStop_PrizeWin_BonusSpin()
    {
        isRotating = false;
      
        if (needle.wheelPrize.prizeType != WheelPrize.PrizeType.NoPrize && needle.wheelPrize.prizeType != WheelPrize.PrizeType.SkillReward)
        {
            // Stays true through the coin animation and is cleared only by SetReadyForSpin after
            // prizes regenerate.
            isWatingForWinPrize = true;

            needle.wheelPrize.CreateCoinsAnimation();
            needle.wheelPrize.EnableWinBorder();
            // The balance animation starts half a second after the coin effect.
            this.RunDelayed(GiveMoney, 0.5f);
        }
        else if(needle.wheelPrize.prizeType == WheelPrize.PrizeType.SkillReward)
        {
            needle.wheelPrize.GiveSkillPrize();
            ActiveNewPrizesDelay();
            needle.wheelPrize.EnableWinBorder();
            isWatingForWinPrize = false;

        }
        else if (needle.wheelPrize.prizeType == WheelPrize.PrizeType.NoPrize)
        {
            ActiveNewPrizesDelay();
            needle.wheelPrize.EnableWinBorder();
            SoundMgr.Instance.EvilLaughtSound();
            isWatingForWinPrize = false;
        }
        else
        {
            isWatingForWinPrize = false;
        }
    }
    public void SpinWheel(bool playSound = true)
    {
        if (isRotating) return;
        if (isWatingForWinPrize) return;

        isRotating = true;
        NeedToPlaySound = playSound;
        // minTime and maxTime count full turns, so minTime 2 and maxTime 3 give a roll of 720 to
        // 1080 degrees.
        float round = Random.Range(minTime * 360, maxTime * 360);
        float seconds = 0;
        // With the default 3 and 3, every spin lasts 3 seconds.
        seconds = Random.Range(spinDurationMin, spinDurationMax);
        float currentRotation = needleRigidbody.rotation;
        CalculateDirection();
        // The roll takes the chosen sign and is added to the current angle. With a -1 direction and
        // a start at 90 degrees, a 900-degree roll ends at -810.
        round = currentRotation + round * directionMultiplier;
        needleRigidbody.DORotate(round, seconds).SetEase(easeType).OnComplete(OnWheelStop_PrizeWin_BonusSpin);
    }
    void SetPaySpinInfo(int paySpinNeeds)
    {
        comments.text = string.Format("Pay {0}", paySpinNeeds);
    }
    public bool CanSpin()
    {
        if (isRotating)
        {
            return false;
        }
        if (isWatingForWinPrize)
        {
            return false;
        }
        return true;
    }
    public void InitSkillRewards()
    {
        ShopControl shopControl = mainMenu.myShopControl;
        ShopSlot[] shopSlots = shopControl.shopCatalogue.SkillsSlots;
        // Collects the item index of every skill shop slot whose mIsShown is false, then shuffles
        // the list.
        availableSkillRewardIndexes = new List<int>();
        for (int i = 0; i < shopSlots.Length; i++)
        {
            if (!shopSlots[i].mIsShown)
            {
                availableSkillRewardIndexes.Add(shopSlots[i].itemIndex);
            }
        }
        availableSkillRewardIndexes.Shuffle();
    }
    void GiveMoney()
    {
        // The target is taken before needle.wheelPrize.GiveMoney credits the prize. The text
        // counts from the old balance to old plus prize over 0.85 s, then queues new prizes.
        int endMoney = (int)(NewDataController.Instance.GetMoney() + needle.wheelPrize.prizeValue);
        myMoneyText.GetComponent<IncrementValueAnimation>().StartIncrement((int)NewDataController.Instance.GetMoney(), endMoney, 0.85f, false, ActiveNewPrizesDelay);
        needle.wheelPrize.GiveMoney();
    }
    public void SetSkillsPrizes()
    {
        PoulateQueueWitSkillRewards();
        // With no available skills, skill segments keep their previous values.
        if (availableSkillRewardIndexes.Count == 0) return;

        bool hasSkills = false;

        // With fewer indexes than segments, each segment draws at random and may repeat. For
        // example, 2 indexes and 3 segments give 3 random draws, while 5 indexes and 3 segments
        // give the first 3 shuffled, distinct ones.
        if (availableSkillRewardIndexes.Count < itemsWithSkills.Count)
        {
            hasSkills = true;
        }

        for (int i = 0; i < itemsWithSkills.Count; i++)
        {
            if (!hasSkills)
            {
                itemsWithSkills[i].skillAmount = availableSkillRewardIndexes[i];
            }
            else
            {
                int randomSkillIndex = availableSkillRewardIndexes[Random.Range(0, availableSkillRewardIndexes.Count)];
                itemsWithSkills[i].skillAmount = randomSkillIndex;
            }
            // The skill index is cast straight to PlayerSkillsType, so shop item indexes and enum values
            // must stay aligned.
            itemsWithSkills[i].skillType = (PlayerSkillsType)itemsWithSkills[i].skillAmount;

        }
    }
    void PoulateQueueWitSkillRewards()
    {
        for (int i = 0; i < skillsPrizesInWheel.Length; i++)
        {
            // The Contains check keeps repeated calls from OnEnable and SetSkillsPrizes from
            // adding a segment twice.
            if (skillsPrizesInWheel[i].prizeType == WheelPrize.PrizeType.SkillReward && !itemsWithSkills.Contains(skillsPrizesInWheel[i]))
            {
                itemsWithSkills.Add(skillsPrizesInWheel[i]);
            }
        }
    }
    public void PaidSpin()
    {
        if (!mainMenu.CanClickOnButton()) return;
        if (!CanSpin()) return;
      
        SoundMgr.Instance.ButtonPress();
        // When SpendMoney fails, the button shakes and no spin starts.
        if (NewDataController.Instance.SpendMoney(WheelManager.Instance.PaidSpinMoneyPrice))
        {
            NewDataController.Instance.SaveMoney();
            UpdateMyMoney();
            SpinWheel();
        }
        else
        {
            TweenUtilities.instance.PunchScaleButton(wheelButton.transform, Vector3.one * 0.75f, 0.4f, true);
        }
    }
    private void OnEnable()
    {
        PoulateQueueWitSkillRewards();
        UpdateMyMoney();
        SkipRewardsPrize();
        InitSkillRewards();
        SetSkillsPrizes();
        SpawnWheelItemsPrizes();
    }
    void SkipRewardsPrize()
    {
        // Random start angle between 0 and 720 degrees.
        needleRigidbody.rotation = Random.Range(0f, 720f);
    }
    public void UpdateMyMoney()
    {
        myMoneyText.text = NewDataController.Instance.GetMoney().ToString();
    }
    public void SetNewPrizes()
    {
        InitSkillRewards();
        SetSkillsPrizes();
        for (int i = 0; i < skillsPrizesInWheel.Length; i++)
        {
            skillsPrizesInWheel[i].GenerateRewardPrize(true, SetReadyForSpin);
        }
    }
    void SetReadyForSpin()
    {
        isWatingForWinPrize = false;
        SetPaySpinInfo(WheelManager.Instance.PaidSpinMoneyPrice);
    }
    void ActiveNewPrizesDelay()
    {
         // New prizes are generated one second after the outcome.
         this.RunDelayed(SetNewPrizes, 1f);
    }
    public Sprite GetSkillSprite(int index)
    {
        return SkillsControl.Instance.GetSpriteByIndex(index);
    }
    public void FreeSpin()
    {
        if (!mainMenu.CanClickOnButton()) return;
        if (!CanSpin()) return;
        // Only when the free-spin wait has passed. SetLastFreeSpin then records this spin for the
        // timer.
        if (!WheelManager.Instance.CanMakeFreeSpin()) return;
        SoundMgr.Instance.ButtonPress();
        WheelManager.Instance.SetLastFreeSpin();
        WheelManager.Instance.isFreeSpinCanceled = false;
        SpinWheel();
    }
    public void AdSpin()
    {
        if (!mainMenu.CanClickOnButton()) return;
        if (!CanSpin()) return;
        // The callback goes through SpinWheel, which checks both flags again before rotating.
        rewardedAd.WatchAd(SpinWheelFromAdCallBack);
    }
    void SpinWheelFromAdCallBack()
    {
        SpinWheel();
    }
    void Update()
    {
        if (gameObject.activeSelf)
        {
            UpdateTimer();
        }
    }
    void UpdateTimer()
    {
        // Refreshes once per whole second. At Time.time 4.3, second becomes 5, so the next refresh
        // is at 5.0.
        if (Time.time >= second)
        {
            second = Mathf.FloorToInt(Time.time) + 1;
            if (WheelManager.Instance.CanMakeFreeSpin())
            {
                timerText.text = "Free Spin";
            }
            else
            {
                timerText.text = WheelManager.Instance.GetTime();
            }
        }
    }
    /// <summary>
    /// Starting at 1 means the timer text is first written one second into play time.
    /// </summary>
    int second = 1;
    public void PlayEntranceTweenOutIn()
    {
        // Plays the entrance tween backwards, then 0.75 s later resets the needle and plays it
        // forward again.
        myTweenEffectBase.PlayReversed();
        this.RunDelayed(CloseScreenDelay, 0.75f);
    }

    void SpawnWheelItemsPrizes()
    {
        for (int i = 0; i < skillsPrizesInWheel.Length; i++)
        {
            // The first pass passes false and no callback, so it leaves isWatingForWinPrize
            // unchanged.
            skillsPrizesInWheel[i].GenerateRewardPrize(false, null);
        }
    }
}
