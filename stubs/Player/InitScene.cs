// Stand-in for the engine's scene file InitScene: the persistent managers and the loader.
// Kept across scene loads (DontDestroyOnLoad in their Awake), so every later scene finds them:
//   GameBalance data (static), ProjectileControl (catalogue from Scenes.ProjectilePrefabs()), NewDataController,
//   StatisticsManager, InitController + UpgradeShopData (one object), ShopPrices, SoundMgr (+ AudioCollection),
//   TutorialManager, Unity_PurchaiseIAP, RewardedAdManager, Start_Admob, SavegameManager, Leaderboard,
//   SELNONO_iCloudSaved, WheelManager, DailyRewardsManager, FreeGiftManager, MoneyShopManager, and the FPS overlay
//   (FPS_Controller with its FPSScript label). The Singleton<> services (SELNONO_ScenesLoader, Unity_SavedGame,
//   My_GoogleAnalytics, GameNotificationManager) make themselves when first used.
// Only this scene: GameBalance's object, ConsoleCommands (its static constructor registers the tester commands) and
// the Loader with its bar, which loads the intro cinematic on a first run and the menu later.
using Logic;
using Model;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildInitScene()
    {
        Add<GameBalance>("GameBalance");

        Add<ProjectileControl>("ProjectileControl").projectiles = ProjectilePrefabs();

        var data = Add<NewDataController>("NewDataController");
        data.catapultStates = new int[3];
        data.helmetStates = new int[4];
        data.shieldStates = new int[6];
        data.upgradeStates = new int[3];
        data.projectileSlots = 10;
        data.skillSlots = 9;

        Add<StatisticsManager>("StatisticsManager");

        var init = Obj("InitController");
        var shopData = init.AddComponent<UpgradeShopData>();
        shopData.projectilesDamageFile = Text("UpgradeShopData/ProjectilesDamage");
        shopData.healthFile = Text("UpgradeShopData/PlayerHealth");
        shopData.helmetSprites = new Sprite[4];
        shopData.TowersPrefab = TowerPrefabs();
        shopData.UpgradesPrefab = UpgradePrefabs();
        shopData.spikeSprite = new Sprite[3];
        shopData.ShieldPrefab = ShieldPrefabs();
        shopData.ShieldSprites = new Sprite[6];
        shopData.ShieldActive = new[] { 5f, 5f, 5f, 5f, 5f, 5f };
        shopData.ShieldRecharges = new[] { 20f, 20f, 20f, 20f, 20f, 20f };
        shopData.ResinPrefab = ResinPrefabs();
        shopData.ResinSprites = new Sprite[1];
        shopData.ResinActive = new[] { 3f };
        shopData.ResinRecharges = new[] { 15f };
        init.AddComponent<InitController>();

        var prices = Add<ShopPrices>("ShopPrices");
        prices.MoneyPricesFile = Text("ShopPrices/MoneyPrices");
        prices.CatapultPricesFile = Text("ShopPrices/CatapultPrices");
        prices.WeaponPricesFile = Text("ShopPrices/WeaponPrices");
        prices.UpgradesFile = Text("ShopPrices/Upgrades");
        prices.SkillFile = Text("ShopPrices/Skills");
        prices.HelmetFile = Text("ShopPrices/Helmets");

        Add<SoundMgr>("SoundMgr").audioCollection = ScriptableObject.CreateInstance<AudioCollection>();
        Add<TutorialManager>("TutorialManager");
        Add<Unity_PurchaiseIAP>("Unity_PurchaiseIAP");
        Add<RewardedAdManager>("RewardedAdManager");
        Add<Start_Admob>("Start_Admob");
        Add<SavegameManager>("SavegameManager");
        Add<Leaderboard>("Leaderboard");
        Add<SELNONO_iCloudSaved>("SELNONO_iCloudSaved");
        Add<WheelManager>("WheelManager").WheelStorageAsset = Text("Wheel/WheelPrizes");
        var daily = Add<DailyRewardsManager>("DailyRewardsManager");
        daily.rewardsJson = Text("DailyRewards/DailyRewards");
        daily.maxDays = 30;
        Add<FreeGiftManager>("FreeGiftManager").configAsset = Text("FreeGift/FreeGift");
        Add<MoneyShopManager>("MoneyShopManager");

        var fps = Add<FPS_Controller>("FPS");
        var fpsLabel = Ui("FPSText", fps.transform);
        fpsLabel.gameObject.AddComponent<Text>();
        fpsLabel.gameObject.AddComponent<FPSScript>();

        Add<ConsoleCommands>("ConsoleCommands");

        var canvas = Ui("LoadingCanvas");
        canvas.gameObject.AddComponent<Canvas>();
        var loader = Add<Loader>("Loader", canvas);
        loader.Enable = true;
        loader.Slider = Ui("Slider", canvas).gameObject.AddComponent<Slider>();
    }
}
