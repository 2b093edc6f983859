/*
 * Drives the shop from the main menu, using the MenuTest helpers to type console commands, tap or
 * click named objects, run frames or seconds, and restart the game. Each test sets a coin balance,
 * acts on shop items, then checks the money left and the counts, slots, levels and visible objects
 * that result. Real-money products pay only after StandInStore.MarkBoughtForTest accepts their
 * product id. Several tests restart the game to check that purchases and cooldowns survive in the
 * save folder.
 */
using Logic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : MenuTest
{
    /// <summary>
    /// The tests treat mIsShown as true while a slot's item is still locked: it goes false once
    /// Tripple is unlocked for coins and once level 3 opens the bomb.
    /// </summary>
    ShopSlot Slot(string id) => Named<ShopSlot>(id);

    /// <summary>
    /// With coins at zero no add_coins command is typed, so the balance stays empty; the 60 frames
    /// let the shop open before the test taps inside it.
    /// </summary>
    void ToShop(int coins)
    {
        ToMenu();
        if (coins > 0) Type("add_coins " + coins);
        Type("tap ShopButton");
        Frames(60);
    }

    [Fact]
    public void ShopSellsAndEquipsForCoinsAndRefusesWithoutThem()
    {
        // 7000 covers the rain of arrows (50) and the trebuchet (5000), leaving 1950, too little
        // for the double catapult.
        ToShop(7000);
        Assert.True(Object.FindObjectOfType<ShopControl>().IsInShop());

        Type("tap Buy_RainOfArrows");
        Type("tap Equip_RainOfArrows");
        // Index 0 is the rain of arrows, so one charge is owned and the first battle slot holds
        // skill 0.
        Assert.Equal(1, SkillsControl.Instance.skillCounts[0]);
        Assert.Equal(0, SkillsControl.Instance.slotSkills[0]);

        Type("tap Buy_Trebuchet");
        // Buying the trebuchet also makes catapult type 1 current and puts its prefab clone on the
        // menu.
        Assert.Equal(1, Data.GetCurrentCatapultType());
        Assert.Equal("Trebuchet(Clone)", Object.FindObjectOfType<MenuControl>().menuCatapult.name);
        Assert.Equal(7000 - 50 - 5000, Data.GetMoney());

        // 1950 coins left: the double catapult (15000) is refused and nothing is taken.
        Click("Buy_DoubleCatapult");
        Assert.Equal(0, Data.GetCatapultState(2));
        Assert.Equal(1, Data.GetCurrentCatapultType());
        Assert.Equal(1950, Data.GetMoney());
    }

    [Fact]
    public void ClosedShopTakesNoTapAndLockedOrUnboughtItemsAreNotEquipped()
    {
        ToMenu();
        Type("add_coins 3000");
        Type("tap Buy_RainOfArrows");
        // Tapping a buy button before the shop is open takes no coins.
        Assert.Equal(3000, Data.GetMoney());

        Type("tap ShopButton");
        Frames(60);
        Assert.True(Slot("RainOfStones").mIsShown);
        Type("tap Buy_RainOfStones");
        Type("tap Equip_RainOfStones");
        Type("tap Equip_Tripple");
        Assert.Equal(0, SkillsControl.Instance.skillCounts[1]);
        // An empty skill slot reads -1; unbuyable rain of stones and unbought tripple change no
        // slot, and both projectile slots stay at type 0.
        Assert.Equal(new[] { -1, -1, -1 }, SkillsControl.Instance.slotSkills);
        Assert.Equal(new[] { 0, 0 }, ProjectileControl.Instance.equippedProjectiles);
        Assert.Equal(3000, Data.GetMoney());
    }

    [Fact]
    public void LevelLockedItemsSellOnlyOnceUnlockedForCoinsOrByLevel()
    {
        ToShop(3000);
        Assert.True(Slot("Tripple").mIsShown);
        // While tripple is locked its buy is refused and the count stays 0.
        Click("Buy_Tripple");
        Assert.Equal(0, ProjectileControl.Instance.GetProjectileCount(1));
        Assert.Equal(3000, Data.GetMoney());

        // Unlock now: 500 coins, then the projectile sells (20 each) and goes to a battle slot.
        Click("Unlock_Tripple");
        Click("Buy_Tripple");
        Click("Buy_Tripple");
        Click("Equip_Tripple");
        Assert.False(Slot("Tripple").mIsShown);
        Assert.Equal(2, ProjectileControl.Instance.GetProjectileCount(1));
        Assert.Equal(1, ProjectileControl.Instance.equippedProjectiles[0]);
        // 500 for the unlock plus 2 × 20 for the projectiles: 3000 − 540 = 2460.
        Assert.Equal(3000 - 500 - 40, Data.GetMoney());

        // Playing level 3 opens the bomb (level need 3) without payment on the next visit.
        Assert.True(Slot("Bomb").mIsShown);
        // The level is written straight to prefs; leaving and reopening the shop makes it check
        // the lock again, and the bomb opens with no charge, so money stays 2460.
        LevelManager.SetCurrentLevelPrefs(3);
        Object.FindObjectOfType<ShopControl>().ExitShop();
        Frames(60);
        Type("tap ShopButton");
        Frames(60);
        Assert.False(Slot("Bomb").mIsShown);
        Assert.Equal(2460, Data.GetMoney());

        // What was bought and equipped is still there after a restart.
        Restart();
        WaitForScene("MainScene");
        // Counts, the equipped slot and money are read back after the restart.
        Assert.Equal(2, ProjectileControl.Instance.GetProjectileCount(1));
        Assert.Equal(1, ProjectileControl.Instance.equippedProjectiles[0]);
        Assert.Equal(2460, Data.GetMoney());
    }

    [Fact]
    public void CatapultUpgradesFollowItsPriceTableUpToTheLastLevel()
    {
        ToShop(40000);
        for (int i = 0; i < 12; i++) Type("tap UpgradeCatapultButton");
        Assert.Equal(11, Data.GetCurrentCatapultLevel());
        // 300 + 500 + 800 + 1200 + 1700 + 2300 + 3000 + 3800 + 4700 + 5700: level 1 to 11, the twelfth refused.
        Assert.Equal(40000 - 24000, Data.GetMoney());
        Assert.Equal("Maximum", Object.FindObjectOfType<ShopControl>().upgradeCostText.text);
    }

    [Fact]
    public void SkillUpgradesStopAtTheirLastLevelAndSlotsClear()
    {
        ToShop(5000);
        // Three priced upgrades (300, 700, 1200) reach level 3 of 3; the fourth click takes
        // nothing, so 2800 remains.
        for (int i = 0; i < 4; i++) Click("Upgrade_RainOfArrows");
        Assert.Equal(3, SkillsControl.Instance.GetSkillUpgradeState(0));
        Assert.Equal(5000 - 300 - 700 - 1200, Data.GetMoney());
        Assert.Equal("3/3", Slot("RainOfArrows").levelText.text);

        Click("Equip_RainOfArrows");
        // Equipping the same skill twice still fills only the first slot.
        Click("Equip_RainOfArrows");
        Assert.Equal(new[] { 0, -1, -1 }, SkillsControl.Instance.slotSkills);
        // Clearing the slot also clears the slot's equipped flag.
        Click("ClearSkillSlot0");
        Assert.Equal(new[] { -1, -1, -1 }, SkillsControl.Instance.slotSkills);
        Assert.False(Slot("RainOfArrows").isEquipped);
    }

    [Fact]
    public void CoinPacksPayOnlyWhenTheStoreTakesThePayment()
    {
        ToShop(0);
        // The store refuses an unmarked product, so no coins arrive.
        Click("Buy_CoinPack1");
        Assert.Equal(0, Data.GetMoney());

        StandInStore.MarkBoughtForTest(Unity_PurchaiseIAP.lvl1);
        Click("Buy_CoinPack1");
        // Once marked, the pack pays its 5000 coins.
        Assert.Equal(5000, Data.GetMoney());
        // A consumable's mark is used up by its purchase.
        Click("Buy_CoinPack1");
        Assert.Equal(5000, Data.GetMoney());
    }

    [Fact]
    public void BoughtPackGrantsItsContentsAndLeavesThePanel()
    {
        ToShop(0);
        Type("tap PacksButton");
        Assert.True(BuyPackManager.instance.isPacksPanelOpen);
        // Without a mark the pack neither pays nor counts as bought.
        Click("Buy_StarterPack_Ads");
        Assert.Equal(0, Data.GetMoney());
        Assert.False(BuyPackManager.instance.HasBoughtPack(BuyPackManager.PackType.StarterPack_Ads));

        StandInStore.MarkBoughtForTest(Unity_PurchaiseIAP.PRODUCT_Stater_Pack);
        Click("Buy_StarterPack_Ads");
        // The 40 frames let the pack's contents be granted before they are checked.
        Frames(40);
        // Resources/Packs/StarterPack_Ads.json: 10000 coins, 10 tripple and 10 bombs, 3 rains of arrows.
        Assert.Equal(10000, Data.GetMoney());
        Assert.Equal(10, ProjectileControl.Instance.GetProjectileCount(1));
        Assert.Equal(10, ProjectileControl.Instance.GetProjectileCount(2));
        Assert.Equal(3, SkillsControl.Instance.skillCounts[0]);
        Assert.False(Slot("Tripple").mIsShown);
        Assert.True(BuyPackManager.instance.HasBoughtPack(BuyPackManager.PackType.StarterPack_Ads));
        // The bought pack's tab toggle is hidden.
        Assert.False(Named<PackTab>("Tab_StarterPack_Ads").Item.panelToggle.gameObject.activeSelf);
    }

    [Fact]
    public void AdRemovalIsGrantedOnlyOncePaid()
    {
        ToShop(0);
        Seconds(5);
        Click("NoAdsButton");
        Seconds(1);
        Click("BuyNoAds");
        // The first attempt without a mark leaves ad removal off.
        Assert.False(Unity_PurchaiseIAP.Instance.IsPurchasedAdRemoval);
        StandInStore.MarkBoughtForTest(Unity_PurchaiseIAP.IAP_NO_ADS);
        Click("BuyNoAds");
        Seconds(1);
        Assert.True(Unity_PurchaiseIAP.Instance.IsPurchasedAdRemoval);
        // Once ad removal is owned, the no-ads button is hidden.
        Assert.False(Named<UnityEngine.UI.Button>("NoAdsButton").gameObject.activeSelf);
    }

    [Fact]
    public void ShopVideoOfferStaysHiddenWithNoVideoLoaded()
    {
        ToShop(0);
        Seconds(5);
        // Ads are started only through a hidden method name, so no video is loaded: the offer's button stays hidden.
        Assert.False(Named<UnityEngine.UI.Button>("Watch_ShopRewardedAd").gameObject.activeInHierarchy);
    }

    [Fact]
    public void ShopVideoOfferShowsItsTimerWhileTheWaitAfterAViewRuns()
    {
        // A video watched just before a restart.
        ToMenu();
        // The current time is stored as ticks under the offer's key and saved before the restart,
        // so the restarted game finds a view that just happened.
        PlayerPrefs.SetString("ShopRewardedAd", System.DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
        Restart();
        ToShop(0);
        RewardedAd ad = Object.FindObjectOfType<ShopControl>().shopRewardedAd;
        Assert.True(ad.AdsWaitingButtonContainer.activeSelf);
        Assert.False(ad.AdsReadyButtonContainer.activeSelf);
        // The waiting container shows and the ready one is hidden, while isWaiting reads false.
        Assert.False(ad.isWaiting);
    }

    [Fact]
    public void HourlyFreeCoinsPayThroughTheirPopupThenLock()
    {
        ToShop(0);
        Click("TakeFreeCoins");
        // The coins arrive only through the popup's OkButton: 100 coins.
        Click("OkButton");
        Assert.Equal(100, Data.GetMoney());
        Assert.False(Named<UnityEngine.UI.Button>("TakeFreeCoins").interactable);
        // After the claim the button is disabled and the Inactive overlay shows.
        Assert.True(Named<RectTransform>("Inactive").gameObject.activeSelf);

        // Still locked after a restart within the hour.
        Restart();
        WaitForScene("MainScene");
        Assert.False(Named<UnityEngine.UI.Button>("TakeFreeCoins").interactable);
    }

    [Fact]
    public void EquippedHelmetAndShieldShowOnTheMenuCatapultAndTower()
    {
        ToShop(5000);
        Click("Buy_Helmet1");
        // The characters on the menu catapult: after buying Helmet1, only the first helmet object
        // is active.
        var crew = Object.FindObjectOfType<MenuControl>().menuCatapult.GetComponentInChildren<CatapultLogic>().m_charOnCatapult;
        Assert.True(crew[0].helmets[0].activeSelf);
        Assert.False(crew[0].helmets[1].activeSelf);

        Click("Buy_FullDestroy");
        Assert.True(Named<RectTransform>("MenuShield_FullDestroy").gameObject.activeSelf);
        Click("ClearShieldSlot");
        // A cleared shield slot reads -1 and the menu shield disappears.
        Assert.Equal(-1, Data.GetCurrentShield());
        Assert.False(Named<RectTransform>("MenuShield_FullDestroy").gameObject.activeSelf);

        // Owned items are equipped again without paying twice.
        Click("Equip_FullDestroy");
        Assert.Equal(0, Data.GetCurrentShield());
        // Only the two purchases are charged (1000 and 1500); equipping the owned shield again
        // costs nothing, and the current shield reads 0.
        Assert.Equal(5000 - 1000 - 1500, Data.GetMoney());
    }
}
