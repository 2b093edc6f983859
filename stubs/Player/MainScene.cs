// Stand-in for the engine's scene file MainScene: the main menu with its tower and catapult scenery, the campaign map,
// the shop (catalogue, coin shop, packs, ad removal), the reward dialogs (daily rewards, free gift, wheel of fortune),
// statistics, settings (sound, notifications, control hand, sign-in, cloud save), the promo banners and the tutorial's
// menu cutouts. Its own managers: LevelManager, PopupMenuManager and BuyPackManager (kept across loads by their Awake,
// so the battle finds them too) and the scene's SkillsControl, UpgradesControl and ReferencesHolder; the other
// persistent managers come from InitScene. The menu camera is the map camera (it scrolls to the levels) and the shop
// camera (it zooms on the tower). Objects the Player's taps name are named uniquely: shop slots by their price id
// (RainOfArrows, Tripple, SpikeWall...), map levels Level_1..Level_80 (MapLevel names itself), packs by their PackType.
using System.Collections.Generic;
using Logic;
using UnityEngine;
using UnityEditor.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;
using TMPro;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu scene in one pass, with each later step reading objects an earlier one made.
    /// BuildMainScene makes the camera, the ReferencesHolder, the water and the canvas first, then
    /// the menu, map, scenery and shop, and last the dialogs and the button wiring. PacksPanel and
    /// Cutouts take the shop's packButton, contentRoot and first skill slot. Cutouts and the
    /// back-to-menu button find Level_2, Level_3 and MapMoveButtons by name under the levels
    /// parent. The static fields keep the coin, level pointer, chest particle and popup assets made
    /// by Engine.CreateAsset, so a later build reuses them. The popups are made again when the
    /// array is unset or its first entry reads as null.
    /// </summary>
    static readonly string[] s_SkillIds = { "RainOfArrows", "RainOfStones", "RainOfBombs", "WaterWhirlpool", "RainOfFireArrows", "AreaStorm", "FullMapStorm", "MegaShield", "TowerHeal" };
    static readonly string[] s_ProjectileIds = { "Stone", "Tripple", "Bomb", "StoneThorns", "Steel", "StoneShoot", "BombThorns", "Barrel", "BarrelAcid", "StoneFire" };
    static readonly string[] s_ShieldIds = { "FullDestroy", "FullReflect", "SpoonDestroy", "SpoonReflect", "SpinDestroy", "SpinReflect" };
    static GameObject s_LevelPointer, s_Coin, s_OpenParticle;
    static GameObject[] s_Popups;

    static void BuildMainScene()
    {
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.orthographicSize = 20f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Add<EventSystem>("EventSystem");
        var invisibleCamera = Add<Camera>("InvisibleCamera", camera.transform);

        var refs = Add<ReferencesHolder>("ReferencesHolder");
        refs.mainCamera = camera;
        var world = Obj("World").transform;
        // Before the map: Map.Start takes the water WaterChanger.Start has chosen.
        refs.waterChanger = Water(world);
        refs.oldWater = Obj("OldWater", world, "Water");
        refs.oldWater.SetActive(false);

        var canvas = Ui("Canvas");
        canvas.gameObject.tag = "MainCanvas";
        refs.mainCanvas = canvas.gameObject.AddComponent<Canvas>();
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        refs.loadingScreen = LoadingScreenUnder(canvas);

        // The menu tower's parts show their hit effects through the particle manager; the upgrades come before the
        // scenery: MenuControl's Start spawns the tower through them.
        var upgrades = SceneManagers(world);

        var levels = Add<LevelManager>("LevelManager");
        var popups = Add<PopupMenuManager>("PopupMenuManager");
        PopupPrefabs(popups);

        var menu = Add<GUIControl_MainMenu>("MainMenu", canvas);
        menu.loadingScreen = refs.loadingScreen;
        levels.mainMenu = menu;
        menu.menuButtons = Ui("MenuButtons", canvas).gameObject;
        menu.menuButtons.transform.SetSiblingIndex(0); // the canvas's first child, which canvas_toggle shows or hides
        var menuItems = menu.menuButtons.AddComponent<ScaleTweenEffect>();
        menuItems.duration = 0.3f;
        menuItems.targetScale = Vector3.one;
        menu.menuAnimation = menu.gameObject.AddComponent<MenuAnimation>();
        menu.menuAnimation.m_AnimatedObjects = new List<TweenEffectBase> { menuItems };
        menu.disableInteractionsImage = Panel("DisableInteractions", canvas, false);
        ButtonUnder(menu.menuButtons.transform, "CampaignButton").onClick.AddListener(() => menu.StartCampaign());
        ButtonUnder(menu.menuButtons.transform, "EndlessButton").onClick.AddListener(menu.StartEndlessGame);
        ButtonUnder(menu.menuButtons.transform, "ShopButton").onClick.AddListener(menu.OpenShop);

        var map = camera.gameObject.AddComponent<Map>();
        map.mainMenu = menu;
        menu.mapScroller = map;
        map.leftLimit = Point(world, "MapLeftLimit", 0f, 0f);
        map.rightLimit = Point(world, "MapRightLimit", 0f, 0f);
        map.iconLevelDisableLeft = Panel("LevelsLeftIcon", canvas, false);
        map.iconLevelDisableRight = Panel("LevelsRightIcon", canvas, false);
        map.iconLevelDisableLeftPosX = Point(world, "LevelsLeftIconPoint", 0f, 0f);
        map.lastItemMapSmallerScreen = Point(world, "MapFirstItem", 0f, 0f);
        map.levelPointerPrefab = LevelPointerPrefab();
        refs.levelsParent = MapLevels(world, map);
        levels.levels = refs.levelsParent.GetComponentsInChildren<MapLevel>(true);
        levels.floatingObjects = refs.levelsParent.GetComponentsInChildren<MapFloatingObject>(true);

        var scenery = Add<MenuControl>("MenuScenery", world);
        scenery.mainMenuControl = menu;
        scenery.menuTowerParent = Point(world, "TowerPoint", -25f, -17f);
        scenery.menuSpikeWallParent = Point(world, "SpikeWallPoint", -17f, -17f);
        scenery.menuWaterMineSlots = Point(world, "WaterMineSlots", 0f, -17f);
        for (int i = 0; i < 3; i++) Point(scenery.menuWaterMineSlots, "Slot" + i, -14f + 3f * i, -17f);
        scenery.catapultPrefabs = CatapultPrefabs();
        scenery.menuShields = new GameObject[s_ShieldIds.Length];
        for (int i = 0; i < s_ShieldIds.Length; i++) scenery.menuShields[i] = Panel("MenuShield_" + s_ShieldIds[i], scenery.menuTowerParent, false);

        var shopCamera = camera.gameObject.AddComponent<ShopCameraControl>();
        shopCamera.camera = camera;
        shopCamera.invisibleCamera = invisibleCamera;
        shopCamera.cameraPosition = Point(world, "ShopCameraPoint", -9f, -2f);
        shopCamera.mainControl = menu;

        var shop = Shop(canvas, menu, scenery, shopCamera);
        scenery.shopControl = shop;
        menu.myShopControl = shop;
        var packs = Add<BuyPackManager>("BuyPackManager");
        packs.shopControl = shop;
        packs.starterPack_Ads = PackTemplate(BuyPackManager.PackType.StarterPack_Ads);
        packs.expertPack_Ads = PackTemplate(BuyPackManager.PackType.ExpertPack_Ads);
        packs.treasureChest = PackTemplate(BuyPackManager.PackType.TreasureChest);
        var packsButton = shop.packButton.gameObject;
        packsButton.AddComponent<Image>();
        packsButton.AddComponent<Button>().onClick.AddListener(PacksPanel(shop.shopScreenCanvas.transform).OpenPanel);

        menu.dailyRewardsUI = DailyRewards(canvas);
        menu.freeGiftUI = FreeGift(canvas);
        menu.wheelPanel = Wheel(canvas, menu).gameObject;
        var statistics = Statistics(canvas);
        menu.settingsPanel = Settings(canvas, menu, camera);
        menu.promoBanner = Promo(canvas, world);
        Cutouts(canvas, shop, refs.levelsParent.transform);

        // The menu's other buttons (and the map's way back), calling the menu as their persistent calls would.
        var buttons = menu.menuButtons.transform;
        ButtonUnder(buttons, "DailyRewardsButton").onClick.AddListener(menu.OpenDailyRewardsDialog);
        ButtonUnder(buttons, "FreeGiftButton").onClick.AddListener(menu.OpenFreeGift);
        ButtonUnder(buttons, "WheelButton").onClick.AddListener(menu.OpenWheelOfFortune);
        ButtonUnder(buttons, "StatisticsButton").onClick.AddListener(statistics.OpenPanel);
        ButtonUnder(buttons, "SettingsButton").onClick.AddListener(menu.OpenSettings);
        ButtonUnder(menu.wheelPanel.transform, "CloseWheel").onClick.AddListener(menu.CloseWheelOfFortune);
        ButtonUnder(statistics.transform, "CloseStatistics").onClick.AddListener(statistics.ClosePanel);
        ButtonUnder(menu.settingsPanel.transform, "CloseSettings").onClick.AddListener(menu.CloseSettings);
        ButtonUnder(menu.settingsPanel.transform, "SoundButton").onClick.AddListener(menu.ToggleSound_Click);
        ButtonUnder(menu.settingsPanel.transform, "NotificationsButton").onClick.AddListener(menu.ToggleNotifications_Click);
        ButtonUnder(menu.settingsPanel.transform, "ControlHandButton").onClick.AddListener(menu.ToggleControlHand_Click);
        ButtonUnder(refs.levelsParent.transform.Find("MapMoveButtons"), "BackToMenuButton").onClick.AddListener(menu.BackToMainMenu);
    }

    // A plain UI object, shown or hidden.
    static GameObject Panel(string name, Transform parent, bool active)
    {
        var go = Ui(name, parent).gameObject;
        go.SetActive(active);
        return go;
    }

    static Image ImageUnder(Transform parent, string name)
    {
        return Ui(name, parent).gameObject.AddComponent<Image>();
    }

    // A label whose number counts up (IncrementValueAnimation writes the Text on its object).
    static Text Counter(Transform parent, string name)
    {
        var text = Label(parent, name);
        text.gameObject.AddComponent<IncrementValueAnimation>().Text = text;
        return text;
    }

    // CoinEffect: the coins that fly from an item to the balance (a coin prefab and the two ends of the path).
    static void Coins(GameObject go, Transform canvas)
    {
        if (s_Coin == null) s_Coin = Engine.CreateAsset("Coin");
        var effect = go.AddComponent<CoinEffect>();
        effect.coinPrefab = s_Coin;
        effect.inpt = go.transform;
        effect.outpt = canvas;
        effect.numberOfCoins = 3;
    }

    static GameObject LevelPointerPrefab()
    {
        if (s_LevelPointer == null) s_LevelPointer = Engine.CreateAsset("LevelPointer");
        return s_LevelPointer;
    }

    // The campaign map: a marker per level along the sea, 15 units apart, each with its label, lock and ship. The
    // parent stays hidden until LevelManager.Init shows it. The bodies that the game makes Dynamic on screen hang on
    // their joints or float on the water: no gravity pulls them.
    static GameObject MapLevels(Transform world, Map map)
    {
        var parent = Obj("Levels", world);
        parent.SetActive(false);
        for (int n = 1; n <= LevelManager.TOTAL_LEVELS; n++)
        {
            var go = Obj("Level_" + n, parent.transform);
            go.transform.position = new Vector3(15f * (n - 1), -10f, 0f);
            var text = Obj("Number", go.transform).AddComponent<TextMeshPro>();
            text.text = n.ToString();
            var lockIcon = Obj("Lock", go.transform).AddComponent<SpriteRenderer>();
            var shipBody = Obj("Ship", go.transform);
            shipBody.AddComponent<Rigidbody2D>().gravityScale = 0f;
            shipBody.AddComponent<SpriteRenderer>();
            var ship = Obj("Hull", shipBody.transform);
            ship.AddComponent<SpriteRenderer>();
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var level = go.AddComponent<MapLevel>();
            level.levelNumber = n;
            level.map = map;
            level.lockIcon = lockIcon;
            level.defaultSprites = new Sprite[1];
            level.passedSprites = new Sprite[1];
            level.mapShip = ship.AddComponent<MapShip>();
            level.mapShip.type = n % 5 == 0 ? ShipMain.ShipCategory.Flying : default(ShipMain.ShipCategory);
            level.mapShip.explosionObject = Obj("Explosion", shipBody.transform);
            level.mapShip.explosionObject.SetActive(false);
            go.AddComponent<Button>().onClick.AddListener(level.ClickOnLevel);
        }
        // The map's pan arrows (held: Map.ToggleMoveLeft/Right on press, released on release), shown and hidden with the map.
        var arrows = Ui("MapMoveButtons", parent.transform);
        arrows.gameObject.AddComponent<MapMoveButtons>();
        Hold(arrows, "MapLeftArrow", map.ToggleMoveLeft);
        Hold(arrows, "MapRightArrow", map.ToggleMoveRight);
        for (int i = 0; i < 3; i++)
        {
            var floating = Obj("FloatingObject" + i, parent.transform);
            floating.transform.position = new Vector3(40f * i + 7f, -17f, 0f);
            floating.AddComponent<Rigidbody2D>().gravityScale = 0f;
            floating.AddComponent<SpriteRenderer>();
            floating.AddComponent<MapFloatingObject>();
        }
        return parent;
    }

    // A control held down: its press calls hold(true), its release hold(false).
    static void Hold(Transform parent, string name, UnityEngine.Events.UnityAction<bool> hold)
    {
        var trigger = ImageUnder(parent, name).gameObject.AddComponent<EventTrigger>();
        foreach (var down in new[] { true, false })
        {
            var entry = new EventTrigger.Entry { eventID = down ? EventTriggerType.PointerDown : EventTriggerType.PointerUp };
            entry.callback.AddListener(_ => hold(down));
            trigger.triggers.Add(entry);
        }
    }

    // PopupMenuManager's dialogs and toast, made by Instantiate when one opens.
    static void PopupPrefabs(PopupMenuManager manager)
    {
        if (s_Popups == null || s_Popups[0] == null)
        {
            s_Popups = new GameObject[7];
            string[] names = { "PopupNeutralBig", "PopupNeutralSmall", "PopupYesNoBig", "PopupYesNoSmall", "PopupOk", "PopupOkBig" };
            for (int i = 0; i < names.Length; i++)
            {
                var root = Engine.CreateAsset(names[i]);
                root.AddComponent<RectTransform>();
                var title = Ui("Title", root.transform);
                var message = Ui("Message", root.transform);
                var positive = Ui("PositiveButton", root.transform);
                var negative = Ui("NegativeButton", root.transform);
                var ok = Ui("OkButton", root.transform);
                var popup = root.AddComponent<PopupMenu>();
                popup.Title = title.gameObject.AddComponent<Text>();
                popup.Message = message.gameObject.AddComponent<Text>();
                popup.PositiveButton = positive.gameObject.AddComponent<Button>();
                popup.NegativeButton = negative.gameObject.AddComponent<Button>();
                popup.OkButton = ok.gameObject.AddComponent<Button>();
                s_Popups[i] = root;
            }
            var toast = Engine.CreateAsset("Toast");
            var toastRect = toast.AddComponent<RectTransform>();
            var label = Ui("Message", toast.transform);
            var toastComponent = toast.AddComponent<Toast>();
            toastComponent.rectTransform = toastRect;
            toastComponent.txtMessage = label.gameObject.AddComponent<Text>();
            s_Popups[6] = toast;
        }
        manager.menuPrefabMenuNeutralBig = s_Popups[0];
        manager.menuPrefabMenuNeutralSmall = s_Popups[1];
        manager.menuPrefabDialogYesNoBig = s_Popups[2];
        manager.menuPrefabDialogYesNoSmall = s_Popups[3];
        manager.menuPrefabDialogOk = s_Popups[4];
        manager.menuPrefabDialogOkBig = s_Popups[5];
        manager.toastPrefab = s_Popups[6];
    }

    // The shop: its canvas (hidden until EnterShop), the money and catapult level labels, the side buttons, the pages
    // of the catalogue with the battle slots, the shop's rewarded video, the coin shop and the ad removal offer.
    static ShopControl Shop(Transform canvas, GUIControl_MainMenu menu, MenuControl scenery, ShopCameraControl shopCamera)
    {
        var root = Ui("Shop", canvas);
        var shopCanvas = root.gameObject.AddComponent<Canvas>();
        shopCanvas.enabled = false;
        root.gameObject.AddComponent<GraphicRaycaster>().enabled = false;
        var content = Ui("Content", root);
        var control = root.gameObject.AddComponent<ShopControl>();
        control.shopCameraControl = shopCamera;
        control.menuScenery = scenery;
        control.shopScreenCanvas = shopCanvas;
        control.contentRoot = content;
        control.moreCoinsButton = Ui("MoreCoinsButton", root);
        control.packButton = Ui("PacksButton", root);
        control.adsButton = Ui("AdsButton", root);
        control.catapultLevelText = Label(content, "CatapultLevel");
        control.upgradeCostText = Label(content, "UpgradeCost");
        control.moneyText = Label(content, "Money");
        Label(content, "Balance").gameObject.AddComponent<UpdateMoneyUI>();
        var appear = content.gameObject.AddComponent<ScaleTweenEffect>();
        appear.duration = 0.2f;
        appear.targetScale = Vector3.one;
        appear.onAnimationStart.AddListener(control.SetUpgradeCost);
        ButtonUnder(content, "BackButton").onClick.AddListener(control.ExitShop);

        var player = content.gameObject.AddComponent<PlayerShop>();
        ButtonUnder(content, "UpgradeCatapultButton").onClick.AddListener(player.UpgradeCatapult);
        control.shopCatalogue = player;
        player.mainControl = scenery;
        player.shopControl = control;
        var page = Ui("Catapults", content);
        player.CatapultSlots = new[]
        {
            Slot(player, page, InventoryItemType.Catapult, 0, "SimpleCatapult", "Catapult"),
            Slot(player, page, InventoryItemType.Catapult, 1, "Trebuchet", "Catapult"),
            Slot(player, page, InventoryItemType.Catapult, 2, "DoubleCatapult", "Catapult"),
        };
        page = Ui("Helmets", content);
        player.HelmetSlots = new ShopSlot[4];
        for (int i = 0; i < 4; i++) player.HelmetSlots[i] = Slot(player, page, InventoryItemType.Helmet, i, "Helmet" + (i + 1), "Helmet");
        page = Ui("Projectiles", content);
        player.ProjectileSlots = new ShopSlot[s_ProjectileIds.Length];
        for (int i = 0; i < s_ProjectileIds.Length; i++) player.ProjectileSlots[i] = Slot(player, page, InventoryItemType.Weapon, i, s_ProjectileIds[i], "Weapon");
        page = Ui("Shields", content);
        player.ShieldSlots = new ShopSlot[s_ShieldIds.Length];
        for (int i = 0; i < s_ShieldIds.Length; i++) player.ShieldSlots[i] = Slot(player, page, InventoryItemType.Shield, i, s_ShieldIds[i], "Shield");
        page = Ui("Upgrades", content);
        player.UpgradeSlots = new[]
        {
            Slot(player, page, InventoryItemType.Upgrade, 0, "SpikeWall", "Upgrade"),
            Slot(player, page, InventoryItemType.Upgrade, 1, "WaterMine", "Upgrade"),
            Slot(player, page, InventoryItemType.Upgrade, 2, "Tower", "Upgrade"),
        };
        page = Ui("Skills", content);
        ButtonUnder(content, "SkillsTab");
        player.SkillsSlots = new ShopSlot[s_SkillIds.Length];
        for (int i = 0; i < s_SkillIds.Length; i++) player.SkillsSlots[i] = Slot(player, page, InventoryItemType.Skill, i, s_SkillIds[i], "Skill");

        var bar = Ui("EquippedBar", content);
        player.weaponSlots = new WeaponSlotControl[2];
        for (int i = 0; i < player.weaponSlots.Length; i++)
        {
            var slot = ImageUnder(bar, "WeaponSlot" + i).gameObject.AddComponent<WeaponSlotControl>();
            slot.shop = player;
            slot.slotNum = i;
            slot.image = slot.GetComponent<Image>();
            slot.clearButton = ButtonUnder(slot.transform, "ClearWeaponSlot" + i);
            slot.clearButton.onClick.AddListener(slot.ClearSlot);
            player.weaponSlots[i] = slot;
        }
        player.skillSlots = new SkillSlotControl[3];
        for (int i = 0; i < player.skillSlots.Length; i++)
        {
            var slot = ImageUnder(bar, "SkillSlot" + i).gameObject.AddComponent<SkillSlotControl>();
            slot.shop = player;
            slot.slotNum = i;
            slot.image = slot.GetComponent<Image>();
            slot.clearButton = ButtonUnder(slot.transform, "ClearSkillSlot" + i);
            slot.clearButton.onClick.AddListener(slot.ClearSlot);
            player.skillSlots[i] = slot;
        }
        var shield = ImageUnder(bar, "ShieldSlot").gameObject.AddComponent<ShieldSlotControl>();
        shield.shop = player;
        shield.image = shield.GetComponent<Image>();
        shield.buttonClear = ButtonUnder(shield.transform, "ClearShieldSlot");
        shield.buttonClear.onClick.AddListener(shield.ClearShieldSlotBtn);
        player.shieldSlot = shield;

        control.shopRewardedAd = VideoAd(control.adsButton, "ShopRewardedAd");
        control.shopRewardedAd.ShopToWatchVideoButton.onClick.AddListener(control.ShowRewardedVideo);
        CoinShop(content);
        AdRemoval(content);
        return control;
    }

    // One item of the catalogue with its labels, buttons, lock overlay and (catapults) locked look or (skills and
    // upgrades) level indicator. The buttons call the slot as their persistent calls would.
    static ShopSlot Slot(PlayerShop shop, Transform page, InventoryItemType type, int index, string id, string prefabName)
    {
        var root = Ui(id, page);
        // The item's picture: the equipped-item slots read a missing sprite as an empty slot.
        var picture = ImageUnder(root, "Picture");
        picture.sprite = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        var description = Label(root, "Description");
        description.text = id;
        var prices = Ui("Prices", root);
        var price = Label(prices, "Price");
        var buy = ButtonUnder(root, "Buy_" + id);
        var lockScreen = Panel("Lock", root, false);
        var unlockButton = ButtonUnder(lockScreen.transform, "Unlock_" + id);

        var slot = root.gameObject.AddComponent<ShopSlot>();
        slot.type = type;
        slot.itemIndex = index;
        slot.UpgradeIndex = index;
        slot.inventorySlot = id;
        slot.ItemName = id;
        slot.PrefabName = prefabName;
        slot.shop = shop;
        slot.shopSprite = picture;
        slot.DescriptionText = description;
        slot.priceText = price;
        slot.countText = Label(root, "Count");
        slot.levelText = Label(root, "Level");
        slot.priceLabels = prices.gameObject;
        slot.buyButton = buy;
        buy.onClick.AddListener(slot.BuyItem);
        if (type == InventoryItemType.Skill || type == InventoryItemType.Upgrade)
        {
            ButtonUnder(root, "Upgrade_" + id).onClick.AddListener(slot.UpgradeItem);
            var indicator = Ui("LevelIndicator", root);
            var active = Ui("Levels", indicator);
            var body = Ui("Bodies", indicator);
            for (int i = 0; i < 4; i++)
            {
                ImageUnder(active, "Level" + i);
                ImageUnder(body, "Body" + i);
            }
            slot.upgradeIndicator = indicator.gameObject.AddComponent<ShopUpgradeIndicator>();
        }
        if (type != InventoryItemType.Upgrade) ButtonUnder(root, "Equip_" + id).onClick.AddListener(slot.EquipItem);
        if (type == InventoryItemType.Catapult)
        {
            var looks = root.gameObject.AddComponent<CatapultLockShopSlot>();
            looks.BackgroundImage = root.gameObject.AddComponent<Image>();
            looks.Title = Label(root, "Title");
            looks.MainShopSlotComponents = new[] { price, slot.levelText };
            slot.catapultLock = looks;
        }

        var locked = lockScreen.AddComponent<LockedShopSlot>();
        locked.LockScreen = lockScreen;
        locked.UnlockNowButton = unlockButton;
        locked.rewardTitleText = Label(lockScreen.transform, "Title");
        locked.NowPriceText = Label(lockScreen.transform, "UnlockPrice");
        locked.UnlockOnLevelText = Label(lockScreen.transform, "UnlockLevel");
        locked.rewardImage = ImageUnder(lockScreen.transform, "Picture");
        slot.EquipButton = locked;
        return slot;
    }

    // A rewarded video offer (RewardedAd): the button that plays it, shown while the video can be watched, and the
    // timer of the wait after a view.
    static RewardedAd VideoAd(Transform parent, string key)
    {
        var root = Ui(key, parent);
        var ready = Panel("Ready", root, true);
        var waiting = Panel("Waiting", root, false);
        var button = ButtonUnder(ready.transform, "Watch_" + key);
        button.gameObject.AddComponent<RewardedVideoChecker>();
        var timer = Label(waiting.transform, "Timer");
        var reward = Label(ready.transform, "Reward");
        var ad = root.gameObject.AddComponent<RewardedAd>();
        ad.EventTimerKey = key;
        ad.AdsWaitingButtonContainer = waiting;
        ad.AdsReadyButtonContainer = ready;
        ad.ShopToWatchVideoButton = button;
        ad.ShopVideoAdRewardText = reward;
        ad.TimerText = timer;
        return ad;
    }

    // The coin shop: the rewarded video coins and the six coin packs (MoneyShopSlot wires its own buttons), and the
    // free coins offered once an hour.
    static void CoinShop(Transform content)
    {
        var page = Ui("CoinShop", content);
        for (var source = EntryPoint.RewardedVideo; source <= EntryPoint.CoinPack6; source++)
        {
            var root = Ui(source.ToString(), page);
            var reward = Label(root, "Coins");
            var cost = Label(root, "Cost");
            var button = ButtonUnder(root, "Buy_" + source);
            var slot = root.gameObject.AddComponent<MoneyShopSlot>();
            slot.moneySource = source;
            slot.purchaseButton = button;
            slot.rewardText = reward;
            slot.costText = cost;
        }
        var free = Ui("FreeCoins", page);
        var activeState = Panel("Active", free, true);
        var inactiveState = Panel("Inactive", free, false);
        var amount = Label(free, "Amount");
        var timer = Label(inactiveState.transform, "Timer");
        var freeButton = ButtonUnder(activeState.transform, "TakeFreeCoins");
        var timed = free.gameObject.AddComponent<ShopTimedRewardedAd>();
        timed.EventTimerKey = "ShopFreeCoins";
        timed.TimedAdSeconds = 3600f;
        timed.money = 100f;
        timed.ActiveState = activeState;
        timed.InactiveState = inactiveState;
        timed.timerButton = freeButton;
        timed.timerText = amount;
        timed.TimerText = timer;
        freeButton.onClick.AddListener(timed.WatchAd);
    }

    // The ad removal offer (AdsPanel, closed) and the shop button that opens it, hidden by AdsChecker once bought.
    // The buy button's call is the scene's own, which OpenAdsPanel's RemoveAllListeners leaves.
    static void AdRemoval(Transform content)
    {
        var root = Ui("AdsPanel", content);
        var popup = Ui("Popup", root);
        var price = Label(popup, "Price");
        var coins = Label(popup, "Coins");
        var buy = ButtonUnder(popup, "BuyNoAds");
        var buyDiscount = ButtonUnder(popup, "BuyNoAdsDiscount");
        root.gameObject.SetActive(false);
        var panel = root.gameObject.AddComponent<AdsPanel>();
        panel.popupTransf = popup;
        panel.priceTx = price;
        panel.giveMonetTx = coins;
        panel.noAdsButton = buy;
        panel.noAdsButtonDiscount = buyDiscount;
        UnityEventTools.AddPersistentListener(buy.onClick, panel.OnBuyAdsPress_Normal);
        buyDiscount.onClick.AddListener(panel.OnBuyAdsPress_Discount);
        ButtonUnder(popup, "CloseAdsPanel").onClick.AddListener(panel.CloseAdsPanel);
        panel.discountObjects = new[] { coins.gameObject };

        var open = ButtonUnder(content, "NoAdsButton");
        open.onClick.AddListener(panel.OpenAdsPanel);
        open.gameObject.AddComponent<AdsChecker>().adBlockShopUI = open.gameObject;
    }

    // A pack's contents, as the pack asset lists them (Resources/Packs/<PackType>.json).
    static BuyPackTemplate PackTemplate(BuyPackManager.PackType type)
    {
        var template = ScriptableObject.CreateInstance<BuyPackTemplate>();
        template.name = type.ToString();
        JsonUtility.FromJsonOverwrite(Text("Packs/" + type).text, template);
        return template;
    }

    // The packs panel of the shop (BuyPacksPanelUI, opened from the shop's packs button; it destroys itself when
    // closed, so it opens once per visit of the menu): a tab and a pack per offer. The first four are the starter
    // offers (drink0/drink1 the starter and expert packs, squad0/squad1), the others the cycling offers of groups 1
    // to 3.
    static BuyPacksPanelUI PacksPanel(Transform shopCanvas)
    {
        BuyPackManager.PackType[] types =
        {
            BuyPackManager.PackType.StarterPack_Ads, BuyPackManager.PackType.ExpertPack_Ads, BuyPackManager.PackType.TreasureChest,
            BuyPackManager.PackType.Pack35k_Ads, BuyPackManager.PackType.Pack60k_Ads, BuyPackManager.PackType.Pack100k,
            BuyPackManager.PackType.Pack250k, BuyPackManager.PackType.Pack250k_Ads,
        };
        int[] groups = { 0, 0, 0, 0, 1, 3, 2, 2 };
        var root = Ui("PacksPanel", shopCanvas);
        var window = Ui("Window", root);
        var tabs = Ui("Tabs", window);
        var packs = new PackItem[types.Length];
        var toggles = new Toggle[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            var toggle = Ui("Tab_" + types[i], tabs);
            Ui("Label", toggle);
            var pack = Ui(types[i].ToString(), window);
            var tabToggle = Ui("Toggle", pack);
            var buy = ButtonUnder(pack, "Buy_" + types[i]);
            var countdown = Label(pack, "Countdown");
            var gold = Panel("Gold", pack, true);
            toggles[i] = toggle.gameObject.AddComponent<Toggle>();
            toggles[i].isOn = false;
            var item = pack.gameObject.AddComponent<PackItem>();
            item.packType = types[i];
            item.BuyPackSettings = PackTemplate(types[i]);
            item.PackNumberID = i;
            item.groupID = groups[i];
            item.Tab = pack.gameObject.AddComponent<Canvas>();
            item.Tab.enabled = false;
            item.panelToggle = tabToggle.gameObject.AddComponent<Toggle>();
            item.ActiveButton = buy;
            item.Countdown = countdown;
            item.GoldImage = gold;
            toggle.gameObject.AddComponent<PackTab>().Item = item;
            packs[i] = item;
        }
        var panel = root.gameObject.AddComponent<BuyPacksPanelUI>();
        panel.packPanel = window;
        panel.topBarToggles = toggles;
        panel.innerTopBarToggles = new[] { toggles[0], toggles[1], toggles[2], toggles[3] };
        panel.innerTopBarTogglesSquad = new[] { toggles[4] };
        panel.innerTopBarTogglesDrink = new[] { toggles[5], toggles[6], toggles[7] };
        for (int i = 0; i < toggles.Length; i++)
        {
            int id = i;
            toggles[i].onValueChanged.AddListener(on => panel.ToggleInnerPanel(id));
        }
        panel.allPacksInPanel = packs;
        panel.drink0 = packs[0];
        panel.drink1 = packs[1];
        panel.squad0 = packs[2];
        panel.squad1 = packs[3];
        panel.squadPack = packs[4];
        panel.bundle1 = packs[5];
        panel.bundle2 = packs[6];
        return panel;
    }

    // The daily rewards dialog (closed): six chests, the day, the reward counters and the close/spin/double buttons.
    static DailyRewardsUI DailyRewards(Transform canvas)
    {
        var root = Ui("DailyRewards", canvas);
        var container = Ui("Container", root);
        var chests = Ui("Chests", container);
        var close = ButtonUnder(container, "CloseDailyRewards");
        var spin = ButtonUnder(container, "DailySpin");
        var adsSpin = ButtonUnder(container, "DailyDouble");
        var end = Panel("DailyEnd", container, true);
        var coins = Panel("DailyCoins", container, false);
        if (s_OpenParticle == null) s_OpenParticle = Engine.CreateAsset("ChestOpenParticle");
        root.gameObject.SetActive(false);
        var ui = root.gameObject.AddComponent<DailyRewardsUI>();
        ui.container = container;
        ui.closeButton = close;
        ui.spinButton = spin;
        ui.adsSpinButton = adsSpin;
        adsSpin.onClick.AddListener(ui.OnDoubleCoins_Click);
        ui.dailyRewardsEnd = end;
        ui.dailyCoinsContainer = coins;
        ui.title = Label(container, "Title");
        ui.maxRewardText = Label(container, "MaxReward");
        ui.currentRewardText = Label(container, "Day");
        ui.totalCoinsText = Counter(coins.transform, "ChestCoins");
        ui.playerMoneyText = Counter(coins.transform, "PlayerCoins");
        ui.openParticle = s_OpenParticle;
        ui.layoutGroup = chests.gameObject.AddComponent<HorizontalLayoutGroup>();
        ui.endPos = Ui("ChestEnd", container);
        ui.rewards = new DailyReward[6];
        for (int i = 0; i < ui.rewards.Length; i++)
        {
            var chest = Ui("Chest" + (i + 1), chests);
            var icon = ImageUnder(chest, "Icon");
            Coins(chest.gameObject, canvas);
            var reward = chest.gameObject.AddComponent<DailyReward>();
            reward.UI = ui;
            reward.IconImage = icon;
            reward.Button = chest.gameObject.AddComponent<Button>();
            reward.Button.onClick.AddListener(reward.OnChestClick);
            ui.rewards[i] = reward;
        }
        return ui;
    }

    // The free gift dialog (closed): the prize, the balance, OK and double-by-video.
    static FreeGiftUI FreeGift(Transform canvas)
    {
        var root = Ui("FreeGift", canvas);
        var panel = Ui("Panel", root);
        var prizeGroup = Panel("Prize", panel, false);
        var prizeImage = ImageUnder(prizeGroup.transform, "PrizeImage");
        Coins(prizeImage.gameObject, canvas);
        var ok = ButtonUnder(panel, "FreeGiftOk");
        var twice = ButtonUnder(panel, "FreeGiftDouble");
        root.gameObject.SetActive(false);
        var ui = root.gameObject.AddComponent<FreeGiftUI>();
        ui.panelRoot = panel;
        ui.prizeGroup = prizeGroup;
        ui.prizeImage = prizeImage;
        ui.prizeSprites = new Sprite[1];
        ui.coinsText = Counter(panel, "Coins");
        ui.prizeText = Counter(prizeGroup.transform, "PrizeAmount");
        ui.okButton = ok;
        ui.doubleButton = twice;
        ok.onClick.AddListener(() => ui.OnOK_Click());
        twice.onClick.AddListener(ui.OnDoubleCoins_Click);
        ui.particles = Panel("Particles", panel, false);
        return ui;
    }

    // The wheel of fortune (closed): eight segments (four coin prizes, two skills, two empty) around a needle that
    // rests on the first segment; the segment its collider touches last during a spin is the prize.
    static WheelUI Wheel(Transform canvas, GUIControl_MainMenu menu)
    {
        var root = Ui("Wheel", canvas);
        var needleObject = Ui("Needle", root);
        var spin = ButtonUnder(root, "PaidSpin");
        var free = ButtonUnder(root, "FreeSpin");
        var timer = Label(root, "FreeSpinTimer");
        var comments = Label(root, "SpinCost");
        var money = Counter(root, "WheelMoney");
        var adSpin = VideoAd(root, "WheelRewardedAd");
        var segments = Ui("Segments", root);
        root.gameObject.SetActive(false);
        var wheel = root.gameObject.AddComponent<WheelUI>();
        wheel.mainMenu = menu;
        wheel.minTime = 2f;
        wheel.maxTime = 4f;
        wheel.spinDurationMin = wheel.spinDurationMax = 3f;
        wheel.needleRigidbody = needleObject.gameObject.AddComponent<Rigidbody2D>();
        wheel.needleRigidbody.bodyType = RigidbodyType2D.Kinematic;
        needleObject.gameObject.AddComponent<BoxCollider2D>();
        wheel.needle = needleObject.gameObject.AddComponent<WheelNeedle>();
        wheel.spinButton = spin;
        spin.onClick.AddListener(() => wheel.PaidSpin());
        free.onClick.AddListener(wheel.FreeSpin);
        wheel.wheelButton = spin;
        wheel.rewardedAd = adSpin;
        adSpin.ShopToWatchVideoButton.onClick.AddListener(wheel.AdSpin);
        wheel.timerText = timer;
        wheel.comments = comments;
        wheel.myMoneyText = money;
        wheel.skillSprites = SkillSprites();
        wheel.prizeSprites = new Sprite[4];
        wheel.winColor = Color.green;
        wheel.lossColor = Color.red;
        wheel.myTweenEffectBase = segments.gameObject.AddComponent<ScaleTweenEffect>();
        wheel.myTweenEffectBase.duration = 0.3f;
        WheelPrize.PrizeType[] types =
        {
            WheelPrize.PrizeType.Small, WheelPrize.PrizeType.SkillReward, WheelPrize.PrizeType.Medium, WheelPrize.PrizeType.NoPrize,
            WheelPrize.PrizeType.Big, WheelPrize.PrizeType.SkillReward, WheelPrize.PrizeType.Huge, WheelPrize.PrizeType.NoPrize,
        };
        wheel.skillsPrizesInWheel = new WheelPrize[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            var segment = Obj("Segment" + i, segments, "WheelOfFortune");
            segment.AddComponent<RectTransform>();
            segment.AddComponent<BoxCollider2D>().isTrigger = true;
            var image = ImageUnder(segment.transform, "Prize");
            Coins(image.gameObject, canvas);
            var prize = segment.AddComponent<WheelPrize>();
            prize.wheelUiManager = wheel;
            prize.prizeType = types[i];
            prize.prizeImage = image;
            prize.winBorderImage = ImageUnder(segment.transform, "WinBorder");
            prize.prizeValueText = Label(segment.transform, "Value");
            wheel.skillsPrizesInWheel[i] = prize;
        }
        wheel.needle.wheelPrize = wheel.skillsPrizesInWheel[0];
        return wheel;
    }

    // The statistics screen (closed): a line per saved statistic.
    static StatisticsUI Statistics(Transform canvas)
    {
        var root = Ui("Statistics", canvas);
        var window = Ui("Window", root);
        root.gameObject.SetActive(false);
        var ui = root.gameObject.AddComponent<StatisticsUI>();
        ui.statUI_RectTransform = window;
        StatisticsUI_Item Item(string name)
        {
            var line = Ui(name, window);
            var item = line.gameObject.AddComponent<StatisticsUI_Item>();
            item.itemImage = ImageUnder(line, "Icon");
            item.titleText = Label(line, "Title");
            item.resultText = Label(line, "Result");
            return item;
        }
        ui.killedShipsText = Item("KilledShips");
        ui.playerDeathCount_Text = Item("Deaths");
        ui.towerDestroyedCount_Text = Item("TowersDestroyed");
        ui.crowKillsCount_Text = Item("CrowKills");
        ui.shotsFired_Text = Item("Shots");
        ui.accuracyText = Item("Accuracy");
        ui.moneyEarned_text = Item("MoneyEarned");
        ui.moneySpent_Text = Item("MoneySpent");
        ui.faceBookSharePanel = Panel("SharePanel", window, false);
        ui.copiedSuccesfullyPanel = Panel("CopiedPanel", window, false);
        return ui;
    }

    // Settings (closed) and the sign-in controls of the menu (PlayGamesUIControl), and the cloud save's screenshot
    // (SavegameScreenShot with its own camera and UISaveScreenshot).
    static GameObject Settings(Transform canvas, GUIControl_MainMenu menu, Camera mainCamera)
    {
        var settings = Panel("Settings", canvas, false);
        var signIn = ButtonUnder(menu.menuButtons.transform, "PlayServicesButton");
        signIn.onClick.AddListener(menu.PlayServicesButton_Click);
        var signedIn = ButtonUnder(menu.menuButtons.transform, "PlayServicesSignedIn");
        // The sign-in controls stay active: PlayGamesUIControl follows the sign-in event only while enabled and
        // reads the button's label with GetComponentInChildren (active objects only).
        var account = Ui("Account", canvas);
        var signOut = ButtonUnder(account, "SignInOutButton");
        Label(signOut.transform, "Label");
        var games = account.gameObject.AddComponent<PlayGamesUIControl>();
        games.m_gUI_MainMenu = menu;
        games.m_MainMenu_PlayServices = signIn;
        games.m_PlayServicesButtonFlag = signedIn;
        games.m_signOutButton = signOut;
        games.m_LeaderboardUI = ButtonUnder(account, "LeaderboardButton");
        games.m_LeaderboardUI.onClick.AddListener(games.ShowLeaderboardUI);
        games.m_gdpr = ButtonUnder(account, "GdprButton");
        games.m_RedCross = Panel("SignedOutIcon", account, true);
        games.m_GreenCheck = Panel("SignedInIcon", account, false);

        var saveCamera = Add<Camera>("SaveCamera");
        saveCamera.orthographicSize = mainCamera.orthographicSize;
        saveCamera.transform.position = mainCamera.transform.position;
        var ui = Ui("SaveScreenshot", canvas);
        var shot = Panel("ScreenshotSave", ui, false);
        var image = ImageUnder(shot.transform, "Image");
        image.gameObject.AddComponent<CanvasGroup>();
        var flash = Panel("Flash", ui, false);
        flash.AddComponent<CanvasGroup>();
        var saveUi = ui.gameObject.AddComponent<UISaveScreenshot>();
        saveUi.screenshotSave = shot;
        saveUi.img = image;
        saveUi.flashScreen = flash.AddComponent<FadeTweenEffect>();
        saveUi.flashScreen.duration = 0.2f;
        saveUi.text = Label(ui, "Text");
        saveUi.bottom = ImageUnder(ui, "Bottom");
        // SnapshotCamera (Space) puts a capture into the save thumbnail.
        saveCamera.gameObject.AddComponent<SnapshotCamera>().output = image;
        var screenshot = saveCamera.gameObject.AddComponent<SavegameScreenShot>();
        screenshot.whiteFlashScreen = Panel("WhiteFlash", canvas, false);
        screenshot.UI = saveUi;
        ButtonUnder(settings.transform, "SaveButton").onClick.AddListener(screenshot.TakeScreenshot);
        ButtonUnder(settings.transform, "LoadButton").onClick.AddListener(() => Unity_SavedGame.instance.Load_GameFromCloud());
        return settings;
    }

    // The big promo banner (closed; the menu offers it on entry) and the small promo sign standing in the world.
    static PromoBanner Promo(Transform canvas, Transform world)
    {
        var root = Ui("PromoBanner", canvas);
        var border = Ui("Border", root);
        var play = ButtonUnder(border, "PromoPlay");
        var close = ButtonUnder(border, "PromoClose");
        var click = ButtonUnder(border, "PromoClick");
        root.gameObject.SetActive(false);
        var banner = root.gameObject.AddComponent<PromoBanner>();
        banner.bannerBorder = border;
        banner.playButton = play;
        banner.closePanelButton = close;
        banner.bannerClickButton = click;
        banner.bannersSprites = new Sprite[3];

        var sign = Obj("PromoSmall", world);
        sign.transform.position = new Vector3(-5f, -12f, 0f);
        var label = Obj("Price", sign.transform).AddComponent<TextMeshPro>();
        var small = sign.AddComponent<PromoSmall>();
        small.bannersSprites = new Sprite[5];
        small.eventTrigger = sign.AddComponent<EventTrigger>();
        small.productImage = sign.AddComponent<SpriteRenderer>();
        small.priceTX = label;
        return banner;
    }

    // The tutorial's menu half (CutoutManager; it switches itself off once the tutorial is done): the shop's skills
    // tab, the first skill's buy button and the shop's back button, and on the map levels 2 and 3 with the shared
    // cutout button and hand.
    static void Cutouts(Transform canvas, ShopControl shop, Transform levels)
    {
        var root = Ui("Tutorial", canvas);
        var help = Ui("HelpCanvas", root);
        help.gameObject.AddComponent<Canvas>();
        var freeText = Panel("FreeText", help, false);
        var campaignBlock = Panel("CampaignBlock", root, false);
        var cutout = ImageUnder(root, "Cutout");
        var mapCutout = ImageUnder(root, "MapCutout");
        var levelButton = ButtonUnder(root, "TutorialLevelButton");
        levelButton.gameObject.SetActive(false);
        cutout.gameObject.SetActive(false);
        mapCutout.gameObject.SetActive(false);

        var manager = root.gameObject.AddComponent<CutoutManager>();
        manager.buttonCutoutImage = cutout.gameObject.AddComponent<UICutoutImage>();
        manager.buttonCutoutImage.canvas = canvas.GetComponent<Canvas>();
        manager.mapCutoutImage = mapCutout.gameObject.AddComponent<UICutoutImage>();
        manager.mapCutoutImage.canvas = manager.buttonCutoutImage.canvas;
        manager.buttonHand = Hand(root, "Hand", TutorialHandMove.HandMoveType.Click);
        manager.mapHand = Hand(root, "MapHand", TutorialHandMove.HandMoveType.Click);
        manager.campaignBlocker = campaignBlock;
        var content = shop.contentRoot;
        manager.tutorialSkillSlot = shop.shopCatalogue.SkillsSlots[0];
        manager.skillsTab = content.Find("SkillsTab");
        manager.buySkillButton = manager.tutorialSkillSlot.buyButton.transform;
        manager.shopBackButton = content.Find("BackButton");
        manager.freeSkillText = freeText;
        manager.mapLevel2 = levels.Find("Level_2");
        manager.mapLevel3 = levels.Find("Level_3");
        manager.mapCutoutButton = levelButton.transform;
        manager.skillsTabHandPoint = manager.skillsTab;
        manager.buySkillHandPoint = manager.buySkillButton;
        manager.shopBackHandPoint = manager.shopBackButton;
        manager.mapLevelHandPoint = levelButton.transform;
    }
}
