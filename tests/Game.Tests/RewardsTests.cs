using System;
using Logic;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.UI;
using Xunit;

public class RewardsTests : MenuTest
{
    [Fact]
    public void DailyChestPaysOncePerDayAndMovesToTheNextDay()
    {
        ToMenu();
        Type("tap DailyRewardsButton");
        Seconds(1);
        Assert.Equal(2, DailyRewardsManager.Instance.currentDay);
        Type("tap Chest1");
        Seconds(5);
        // Day 1 of Resources/DailyRewards: chests of 100 to 350, one of them the day's top 1000.
        Assert.InRange(Data.GetMoney(), 100, 1000);
        float paid = Data.GetMoney();
        Click("DailySpin");
        Seconds(1);
        Assert.False(Menu.dailyRewardsUI.IsDailyPanelOpen());

        Type("tap DailyRewardsButton");
        Assert.False(Menu.dailyRewardsUI.IsDailyPanelOpen());

        // A day later (the last opening saved a day ago) the next chest waits.
        PlayerPrefs.SetString("DailyRewardLastOpenDay", DateTime.Now.AddDays(-1).AddMinutes(-1).Ticks.ToString());
        Restart();
        WaitForScene("MainScene");
        Type("tap DailyRewardsButton");
        Seconds(1);
        Assert.True(Menu.dailyRewardsUI.IsDailyPanelOpen());
        Assert.Equal(3, DailyRewardsManager.Instance.currentDay);
        Assert.Equal(paid, Data.GetMoney());
    }

    [Fact]
    public void OnTheLastDayEveryChestHoldsTheTopReward()
    {
        ToMenu();
        Type("set_daily_rewards_day 30");
        Seconds(1);
        foreach (var chest in Menu.dailyRewardsUI.rewards) Assert.Equal(6800, chest.Amount);
        Type("tap Chest1");
        Seconds(5);
        Assert.Equal(6800, Data.GetMoney());
        // Past the last day the streak starts again at day 1.
        Assert.Equal(1, DailyRewardsManager.Instance.currentDay);
    }

    [Fact]
    public void FreeGiftPaysItsPrizeThenWaitsForItsCooldown()
    {
        ToMenu();
        Type("tap FreeGiftButton");
        Seconds(4);
        var gift = Menu.freeGiftUI;
        Assert.True(gift.IsOpen());
        int prize = gift.prizeAmount;
        Assert.Contains(prize, FreeGiftManager.Instance.giftData.Prizes);
        // No rewarded video is loaded (ads start only through a hidden method name): the double stays shut.
        Assert.False(Named<Button>("FreeGiftDouble").interactable);
        Click("FreeGiftOk");
        Seconds(3);
        Assert.Equal(prize, Data.GetMoney());
        Assert.False(gift.IsOpen());
        // The device is told to remind the player when the next gift is due.
        Assert.Single(NotificationServices.scheduledLocalNotifications);

        Type("tap FreeGiftButton");
        Assert.False(gift.IsOpen());
        Assert.False(FreeGiftManager.Instance.CanClaimFreeGift());
    }

    [Fact]
    public void WheelGivesOneFreeSpinThenSellsSpins()
    {
        ToMenu();
        Type("tap WheelButton");
        var wheel = Menu.wheelPanel.GetComponent<WheelUI>();
        Click("FreeSpin");
        Seconds(5);
        // The needle rests on the first segment, a small coin prize (100 to 300, rounded to tens).
        int prize = wheel.needle.wheelPrize.prizeValue;
        Assert.InRange(prize, 100, 300);
        Assert.Equal(prize, Data.GetMoney());
        Assert.False(WheelManager.Instance.CanMakeFreeSpin());

        Seconds(2);
        Click("FreeSpin");
        Assert.False(wheel.isRotating);

        // 500 a spin: refused with fewer coins, paid with enough.
        Click("PaidSpin");
        Assert.False(wheel.isRotating);
        Type("add_coins 500");
        float before = Data.GetMoney();
        Click("PaidSpin");
        Assert.True(wheel.isRotating);
        Seconds(5);
        Assert.Equal(before - 500 + wheel.needle.wheelPrize.prizeValue, Data.GetMoney());
    }

    [Fact]
    public void WheelSkillSegmentGivesSkillsTheShopHasOpened()
    {
        ToMenu();
        Type("add_coins 500");
        Type("tap WheelButton");
        var wheel = Menu.wheelPanel.GetComponent<WheelUI>();
        // Only the rain of arrows is open in the shop at the start, so both skill segments offer it.
        Assert.Equal(new[] { 0 }, wheel.availableSkillRewardIndexes);
        var segment = System.Array.Find(wheel.skillsPrizesInWheel, p => p.prizeType == WheelPrize.PrizeType.SkillReward);
        Assert.Equal(PlayerSkillsType.RainOfArrows, segment.skillType);
        int skills = segment.prizeValue;
        Assert.InRange(skills, 1, 5);
        // The spinning wheel's segment passes the needle's collider last: that segment is the prize.
        Type("tap PaidSpin");
        Type("contact Needle " + segment.name);
        Seconds(5);
        Assert.Equal(skills, SkillsControl.Instance.skillCounts[0]);
        Assert.Equal(0, Data.GetMoney());
    }
}
