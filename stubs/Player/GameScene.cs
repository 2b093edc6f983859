// Stand-in for the engine's scene file GameScene: the battle. The world is laid out in units of an orthographic camera
// of size 20 at the origin (screen x -35.6..35.6, y -20..20): the sea surface at y -17, the tower standing on the shore
// at x -25, the enemies coming from the right (their side: GameEnemies.cs). The tower, the catapult, the upgrades and
// the shield are made by the game itself from the prefabs InitScene's UpgradeShopData holds (Prefabs.Battle.cs).
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using View;

public static partial class Scenes
{
    static void BuildGameScene()
    {
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        camera.orthographicSize = 20f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Add<EventSystem>("EventSystem");

        var refs = Add<ReferencesHolder>("ReferencesHolder");
        refs.mainCamera = camera;
        var world = Obj("World").transform;

        refs.waterChanger = Water(world);
        refs.oldWater = Obj("OldWater", world, "Water");
        refs.oldWater.SetActive(false);
        var ground = Obj("Ground", world, "Ground");
        ground.transform.position = new Vector3(-27f, -19f, 0f);
        refs.groundCollider = ground.AddComponent<BoxCollider2D>();
        ((BoxCollider2D)refs.groundCollider).size = new Vector2(18f, 4f);
        ground.AddComponent<Ground>();
        refs.walls = new[]
        {
            Wall(world, BlockWall.WallType.Left, 0f, 0f, 2f, 120f),
            Wall(world, BlockWall.WallType.Right, 0f, 0f, 2f, 120f),
            Wall(world, BlockWall.WallType.Bottom, 0f, -40f, 200f, 2f),
            Wall(world, BlockWall.WallType.Top, 0f, 60f, 200f, 2f),
            Wall(world, BlockWall.WallType.ColliderDisabler, 0f, 0f, 2f, 120f),
            Wall(world, BlockWall.WallType.BlockWall, 0f, 0f, 2f, 120f),
        };
        refs.leftBorder = Point(world, "LeftBorder", -40f, -17f);
        refs.rightBorder = Point(world, "RightBorder", 40f, -17f);
        refs.upperBorder = Point(world, "UpperBorder", 0f, 22f);
        refs.lowerBorder = Point(world, "LowerBorder", 0f, -22f);
        refs.firstPhysicsMaterial = new PhysicsMaterial2D();
        refs.secondPhysicsMaterial = new PhysicsMaterial2D();
        refs.thirdPhysicsMaterial = new PhysicsMaterial2D();
        refs.mWeaponRef = Point(world, "WarriorOnTower", -25f, -3f);
        refs.m_towerHolder = Point(world, "TowerHolder", -25f, -17f);
        refs.spawnParent = Point(world, "Spawned", 0f, 0f);
        refs.playerCollider = ground.GetComponent<Collider2D>();

        // Upgrades first: GlobalLogic's Start asks it for the tower, the spike wall and the water mines.
        var upgrades = SceneManagers(world);
        upgrades.upgradesView = upgrades.gameObject.AddComponent<UpgradesView>();

        // The canvas's first child is the HUD (console canvas_toggle shows and hides it).
        var canvas = Ui("Canvas");
        canvas.gameObject.tag = "MainCanvas";
        canvas.gameObject.AddComponent<Canvas>();
        var hud = Ui("HUD", canvas);
        refs.loadingScreen = LoadingScreenUnder(canvas);

        var logic = Add<GlobalLogic>("GlobalLogic");
        logic.m_refs = refs;
        logic.newAddedCatapults = CatapultPrefabs();
        logic.towers = Point(world, "TowerPoint", -25f, -17f);
        logic.spikeWallParent = Point(world, "SpikeWallPoint", -17f, -17f);
        var mineSlots = Point(world, "WaterMineSlots", 0f, -17f);
        for (int i = 0; i < 3; i++) Point(mineSlots, "Slot" + i, -14f + 3f * i, -17f);
        logic.waterMineSlots = mineSlots;
        logic.catapultSlotDirectionLeft = Point(world, "TowerAimStart", -10f, -10f);
        logic.m_birdBonus = BirdPrefab();
        logic.m_rainControl = RainControlUnder(world);

        logic.m_gameMenu = GameMenu(canvas, hud, refs.loadingScreen, logic);
        var icons = Ui("UpgradesIcons", hud);
        upgrades.upgradesView.UpgradesIcons = new[] { Ui("SpikeWallIcon", icons).gameObject, Ui("WaterMineIcon", icons).gameObject, Ui("TowerIcon", icons).gameObject };
        var debugOnly = DebugCanvas(canvas);
        refs.debugCanvasObj = debugOnly.transform.parent.gameObject;

        BuildEnemySide(world, refs);
        debugOnly.ShipSpawnManager = refs.shipSpawnerManager;
        debugOnly.FlyingShipSpawnManager = refs.flyingShipSpawnerManager;
    }

    static Transform Point(Transform parent, string name, float x, float y)
    {
        var t = Obj(name, parent).transform;
        t.position = new Vector3(x, y, 0f);
        return t;
    }

    static BlockWall Wall(Transform parent, BlockWall.WallType side, float x, float y, float w, float h)
    {
        var go = Obj(side + "Wall", parent, "Wall");
        go.transform.position = new Vector3(x, y, 0f);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = side != BlockWall.WallType.BlockWall;
        var wall = go.AddComponent<BlockWall>();
        wall.wallType = side;
        return wall;
    }

    // The sea (WaterChanger.waterObjects holds one body of water per kind of it; WaterChanger.Start shows the wavy one).
    static WaterChanger Water(Transform parent)
    {
        var changer = Add<WaterChanger>("Water", parent);
        changer.waterFront = Obj("WaterFront", changer.transform);
        changer.waterBack = Obj("WaterBack", changer.transform);
        changer.waterObjects = new GameObject[3];
        for (int i = 0; i < changer.waterObjects.Length; i++)
        {
            var go = Obj(((WaterType)i).ToString() + "Water", changer.transform, "Water");
            go.transform.position = new Vector3(-40f, -17f, 0f);
            go.SetActive(i == 0);
            var water = go.AddComponent<ZippyWater2D>();
            water.Width = 80f;
            water.detailLevel = 1;
            water.col = go.GetComponent<BoxCollider2D>();
            water.col.isTrigger = true;
            // The sides of a whirlpool's funnel (six points each, as the whirlpool reshapes them).
            water.Polycol = go.AddComponent<PolygonCollider2D>();
            water.Polycol.points = FunnelPoints();
            water.Polycol2 = go.AddComponent<PolygonCollider2D>();
            water.Polycol2.points = FunnelPoints();
            water.particleStart = Obj("ParticleStart", go.transform).transform;
            water.particleEnd = Obj("ParticleEnd", go.transform).transform;
            water.Splashparticles = Obj("Splash", go.transform).AddComponent<ParticleSystem>();
            // The whirlpool's two sides, moved to it when one opens.
            var whirlLeft = Obj("WhirlpoolLeft", go.transform);
            whirlLeft.AddComponent<BoxCollider2D>().isTrigger = true;
            water.whirlpoolLeft = whirlLeft.transform;
            water.whirlpoolRight = Obj("WhirlpoolRight", go.transform).transform;
            go.AddComponent<ZippyWaterExtentions>();
            go.AddComponent<WaterParticle>(); // what enters the sea splashes; a stickman swims
            changer.waterObjects[i] = go;
        }
        return changer;
    }

    static Vector2[] FunnelPoints()
    {
        return new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, -2f), new Vector2(0f, -4f), new Vector2(-1f, -2f), new Vector2(-1f, 0f) };
    }

    // The particle manager (every effect it pools), the upgrades and the scene's own skills manager, which the menu
    // and the battle each hold.
    static UpgradesControl SceneManagers(Transform world)
    {
        var particles = Add<ParticleManager>("ParticleManager", world);
        particles.woodParticle = ParticlePrefab("WoodParticle");
        particles.stoneParticle = ParticlePrefab("StoneParticle");
        particles.metalParticle = ParticlePrefab("MetalParticle");
        particles.groundParticle = ParticlePrefab("GroundParticle");
        particles.waterEffect = ParticlePrefab("WaterEffect");
        particles.lightningBoltEffect = ParticlePrefab("LightningBolt");
        particles.cannonMuzzleFlashSmall = ParticlePrefab("MuzzleFlashSmall");
        particles.cannonMuzzleFlashMedium = ParticlePrefab("MuzzleFlashMedium");
        particles.cannonMuzzleFlashLarge = ParticlePrefab("MuzzleFlashLarge");
        var upgrades = Add<UpgradesControl>("UpgradesControl");
        upgrades.spikeWallHealths = new[] { 10f, 20f, 30f };
        var skills = Add<SkillsControl>("SkillsControl");
        skills.skillPrefabs = SkillPrefabs();
        skills.skillIcons = SkillSprites();
        skills.skillTypes = new[] { PlayerSkillsType.RainOfArrows, PlayerSkillsType.RainOfStones, PlayerSkillsType.RainOfBombs, PlayerSkillsType.WaterWhirlpool, PlayerSkillsType.RainOfFireArrows, PlayerSkillsType.AreaStorm, PlayerSkillsType.FullMapStorm, PlayerSkillsType.MegaShield, PlayerSkillsType.TowerHeal };
        skills.skillRechargeTimes = new[] { 10f, 10f, 12f, 15f, 12f, 15f, 20f, 15f, 20f };
        skills.skillCounts = new int[9];
        skills.skillUpgradeStates = new int[9];
        skills.slotSkills = new[] { -1, -1, -1 };
        return upgrades;
    }

    // A pooled effect of ParticleManager (each carries a ParticleCallback).
    static GameObject ParticlePrefab(string name)
    {
        var go = Engine.CreateAsset(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleCallback>();
        return go;
    }

    // The raven that crosses the battle for a coin bonus.
    static GameObject BirdPrefab()
    {
        var go = Engine.CreateAsset("BirdBonus");
        go.tag = "BirdBonus";
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<CapsuleCollider2D>();
        var bird = go.AddComponent<BirdBonusLogic>();
        bird.my_transform = go.transform;
        bird.m_actionParticlePrefab = Engine.CreateAsset("BirdFeathers");
        return bird.gameObject;
    }

    static LoadingScreen LoadingScreenUnder(Transform canvas)
    {
        var go = Ui("LoadingScreen", canvas).gameObject;
        go.SetActive(false);
        var screen = go.AddComponent<LoadingScreen>();
        screen.raycaster = go.AddComponent<GraphicRaycaster>();
        screen.fadeImage = Ui("Fade", go.transform).gameObject.AddComponent<Image>();
        return screen;
    }

    static Text Label(Transform parent, string name)
    {
        return Ui(name, parent).gameObject.AddComponent<Text>();
    }

    static Button ButtonUnder(Transform parent, string name)
    {
        var rect = Ui(name, parent);
        rect.gameObject.AddComponent<Image>();
        return rect.gameObject.AddComponent<Button>();
    }

    // The battle HUD: score, popups, progress bar, the skill and shield bar, the resin slot, the skill area, the revive
    // panel, the end panels, the tutorial's hands and the video offer.
    static GameMenuControl GameMenu(Transform canvas, Transform hud, LoadingScreen loading, GlobalLogic logic)
    {
        var menu = canvas.gameObject.AddComponent<GameMenuControl>();
        menu.loadingScreen = loading;
        menu.dragIconCanvas = canvas.GetComponent<Canvas>();
        menu.scoreText = Label(hud, "Score");
        menu.coinsPopupText = Label(hud, "CoinsPopup");
        menu.coinsPopupText.gameObject.SetActive(false);
        menu.bonusKillText = Label(hud, "BonusKill");
        menu.bonusKillText.gameObject.SetActive(false);
        menu.CoinsPanel_GameMenu = Ui("CoinsPanel", hud).gameObject;
        menu.tfBody = Ui("Popups", hud);
        menu.ToastsHolder = Ui("Toasts", hud).gameObject;
        menu.packRewardParent = Ui("PackReward", hud).gameObject;

        var bar = Ui("ProgressBar", hud).gameObject.AddComponent<ProgressBar>();
        bar.slider = Ui("Slider", bar.transform).gameObject.AddComponent<Slider>();
        bar.fill = Ui("Fill", bar.transform).gameObject.AddComponent<Image>();
        bar.dayText = Label(bar.transform, "Day");
        menu.progressBar = bar;

        var revive = Ui("RevivePanel", hud).gameObject;
        revive.SetActive(false);
        var panel = revive.AddComponent<RevivePanel>();
        panel.inner = Ui("Inner", revive.transform);
        panel.button_Yes = ButtonUnder(panel.inner, "YesButton");
        panel.button_No = ButtonUnder(panel.inner, "NoButton");
        panel.button_Yes.onClick.AddListener(panel.OnWatchAds_Click);
        panel.button_No.onClick.AddListener(panel.OnNoButton_Click);
        panel.countText = Label(panel.inner, "Count");
        menu.revivePanel = panel;
        menu.levelCompletePanel = EndPanel(hud, "LevelCompletePanel", menu, true);
        menu.levelFailedPanel = EndPanel(hud, "LevelFailedPanel", menu, false);
        menu.endLevelCoinsText = Label(hud, "EndLevelCoins");

        menu.TutorialHandOverlay = Ui("TutorialHandOverlay", hud).gameObject;
        menu.TutorialTextAchiev = Ui("TutorialText", hud).gameObject;
        var text = menu.TutorialTextAchiev.AddComponent<ScaleTweenEffect>();
        text.duration = 0.3f;
        text.targetScale = Vector3.one;
        menu.levelTutorialHands = new GameObject[3];
        for (int i = 0; i < menu.levelTutorialHands.Length; i++)
        {
            menu.levelTutorialHands[i] = Ui("LevelTutorialHand" + (i + 1), hud).gameObject;
            menu.levelTutorialHands[i].SetActive(false);
        }
        menu.TutorialTextAchiev.SetActive(false);
        menu.cutoutHand = Hand(hud, "CutoutHand", TutorialHandMove.HandMoveType.Click);
        menu.disableInteractionsImage = Ui("DisableInteractions", hud).gameObject;
        menu.disableInteractionsImage.SetActive(false);

        // The tutorial's cutouts over the end panel buttons (the hand is cutoutHand, taken in CutoutManager.Start).
        var cutout = Ui("Cutout", hud).gameObject.AddComponent<CutoutManager>();
        var cutoutImage = Ui("CutoutImage", cutout.transform).gameObject;
        cutoutImage.SetActive(false);
        cutoutImage.AddComponent<Image>();
        cutout.buttonCutoutImage = cutoutImage.AddComponent<UICutoutImage>();
        cutout.buttonCutoutImage.canvas = menu.dragIconCanvas;
        cutout.shopHandPoint = Ui("ShopHandPoint", cutout.transform);
        cutout.replayHandPoint = Ui("ReplayHandPoint", cutout.transform);
        cutout.nextLevelHandPoint = Ui("NextLevelHandPoint", cutout.transform);
        cutout.kamikadzeIndicator = Ui("KamikadzeIndicator", cutout.transform);

        menu.skillActionArea = SkillAreaUnder(hud);
        // Level 3's skill step: the hand drags from its place (CurrentPlace) to the first skill button (the skill
        // target) and on to the battle above the sea (the knife holder).
        var skillHand = Hand(hud, "TutorialHand", TutorialHandMove.HandMoveType.DragNDrop);
        menu.TutorialHand = skillHand.gameObject;
        skillHand.CurrentPlace = Ui("TutorialHandPlace", hud);
        skillHand.CurrentPlace.position = new Vector3(0f, -10f, 0f);
        cutout.ingameShopBar = ShopBar(hud, logic);
        cutout.skillDropPoint = Ui("SkillDropPoint", cutout.transform);
        cutout.skillDropPoint.position = new Vector3(7f, 0f, 0f);
        VideoOffer(hud);
        return menu;
    }

    // A tutorial hand (closed) in the given mode, with its finger glow and tap light.
    static TutorialHandMove Hand(Transform parent, string name, TutorialHandMove.HandMoveType mode)
    {
        var image = ImageUnder(parent, name);
        image.gameObject.SetActive(false);
        var hand = image.gameObject.AddComponent<TutorialHandMove>();
        hand.handMoveType = mode;
        hand.fingerObj = ImageUnder(image.transform, "Finger").gameObject;
        hand.tapLighting = Panel("TapLighting", image.transform, false);
        return hand;
    }

    // The battle's rewarded video offer (PackButtonOpen), whose reward popup opens over GameMenuControl's PackReward.
    static void VideoOffer(Transform hud)
    {
        var offer = Ui("VideoOffer", hud).gameObject.AddComponent<PackButtonOpen>();
        offer.onlyInMainMenu = true;
        offer.ad = VideoAd(offer.transform, "LevelRewardedAd");
        offer.ad.ShopToWatchVideoButton.onClick.AddListener(offer.ShowRewardedVideo);
    }

    // An end-of-level panel: after a win the next level (nextLevelButton) and shop (endPanelShopButton) buttons, after a loss the replay button
    // (replayButton); both go back to the menu.
    static GameObject EndPanel(Transform parent, string name, GameMenuControl menu, bool won)
    {
        var panel = Ui(name, parent).gameObject;
        if (won)
        {
            var next = ButtonUnder(panel.transform, "NextLevelButton");
            next.onClick.AddListener(menu.NextLevelButton_Click);
            menu.nextLevelButton = next.gameObject;
            var shop = ButtonUnder(panel.transform, "ShopButton");
            shop.onClick.AddListener(menu.ShopButton_Click);
            menu.endPanelShopButton = shop.gameObject;
        }
        else
        {
            var replay = ButtonUnder(panel.transform, "ReplayButton");
            replay.onClick.AddListener(menu.ReplayButton_Click);
            menu.replayButton = replay.gameObject;
        }
        ButtonUnder(panel.transform, "MenuButton").onClick.AddListener(menu.MenuButton_Click);
        panel.SetActive(false);
        return panel;
    }

    // Where a dragged skill lands: the area (areaRect), its edges (maxLeftPoint, maxRightPoint) and the start and end areas of the rains
    // (leftHitArea, rightHitArea; each with two point strips). Shown only while a skill is dragged, so it wakes once the water exists.
    static SkillArea SkillAreaUnder(Transform parent)
    {
        var go = Ui("SkillArea", parent).gameObject;
        go.SetActive(false);
        var area = Ui("Area", go.transform);
        area.sizeDelta = new Vector2(20f, 40f);
        RectTransform Strip(string name, float x, float y)
        {
            var rect = Ui(name, go.transform);
            rect.sizeDelta = new Vector2(12f, 2f);
            rect.localPosition = new Vector3(x, y, 0f);
            for (int i = 0; i < 2; i++) Ui("Points" + i, rect).sizeDelta = new Vector2(12f, 2f);
            return rect;
        }
        var skillArea = go.AddComponent<SkillArea>();
        skillArea.areaRect = area;
        skillArea.maxLeftPoint = Ui("MaxLeft", go.transform);
        skillArea.maxLeftPoint.localPosition = new Vector3(-10f, 0f, 0f);
        skillArea.maxRightPoint = Ui("MaxRight", go.transform);
        skillArea.maxRightPoint.localPosition = new Vector3(10f, 0f, 0f);
        skillArea.leftHitArea = Strip("ProjStartLeft", -20f, 15f);
        skillArea.rightHitArea = Strip("ProjStartRight", 0f, -17f);
        return skillArea;
    }

    // The battle's shop bar: the stone and the two weapon slot buttons, then the skill buttons of the three battle skill
    // slots (each with its buy button); the shield button and the resin slot.
    static readonly string[] s_ShopBarNames = { "StoneButton", "WeaponSlot1", "WeaponSlot2", "SkillSlot1", "SkillSlot2", "SkillSlot3" };

    // Returns the first skill button.
    static RectTransform ShopBar(Transform parent, GlobalLogic logic)
    {
        // Along the bottom edge: a skill counts as dragged out once the pointer is far enough from its button.
        var bar = Ui("IngameShop", parent).gameObject;
        bar.transform.position = new Vector3(0f, -18f, 0f);
        var shop = bar.AddComponent<IngameShop>();
        shop.panels = new IngameShopControls[6];
        for (int i = 0; i < shop.panels.Length; i++)
        {
            var button = ButtonUnder(bar.transform, s_ShopBarNames[i]);
            var panel = button.gameObject.AddComponent<IngameShopControls>();
            panel.skillIcon = button.GetComponent<Image>();
            panel.countText = Label(button.transform, "Count");
            panel.priceText = Label(button.transform, "Price");
            panel.rechargeImage = Ui("Recharge", button.transform).gameObject.AddComponent<Image>();
            shop.panels[i] = panel;
            if (i >= shop.firstSkillPanel) ButtonUnder(button.transform, "Buy" + s_ShopBarNames[i]).onClick.AddListener(panel.BuySkill);
        }
        // A skill button is dragged out onto the battle.
        for (int i = 3; i < shop.panels.Length; i++)
        {
            var panel = shop.panels[i];
            var drag = panel.gameObject.AddComponent<EventTrigger>();
            DragEntry(drag, EventTriggerType.BeginDrag, panel.BeginDrag);
            DragEntry(drag, EventTriggerType.Drag, panel.Drag);
            DragEntry(drag, EventTriggerType.EndDrag, panel.EndDrag);
        }
        shop.panels[0].GetComponent<Button>().onClick.AddListener(() => logic.ChangeProjectile(0));
        shop.panels[1].GetComponent<Button>().onClick.AddListener(() => shop.ChooseProjectile(0));
        shop.panels[2].GetComponent<Button>().onClick.AddListener(() => shop.ChooseProjectile(1));
        var shieldButton = ButtonUnder(bar.transform, "ShieldButton");
        shieldButton.onClick.AddListener(shop.UseShield);
        shop.shieldControl = shieldButton.gameObject.AddComponent<IngameSkillControl>();
        shop.shieldControl.fillImage = Ui("Fill", shieldButton.transform).gameObject.AddComponent<Image>();
        shop.shieldControl.iconImage = shieldButton.GetComponent<Image>();
        shop.fragmentPrefabs = new GameObject[6];
        for (int i = 0; i < shop.fragmentPrefabs.Length; i++) shop.fragmentPrefabs[i] = FragmentPrefab(((ProjectileType)i) + "Fragments");

        var resinButton = ButtonUnder(bar.transform, "ResinButton");
        resinButton.onClick.AddListener(shop.UseResin);
        shop.resinControl = resinButton.gameObject.AddComponent<IngameResinControl>();
        shop.resinControl.iconFill = Ui("Fill", resinButton.transform).gameObject.AddComponent<Image>();
        shop.resinControl.icon = resinButton.GetComponent<Image>();
        return (RectTransform)shop.panels[shop.firstSkillPanel].transform;
    }

    static void DragEntry(EventTrigger trigger, EventTriggerType type, UnityEngine.Events.UnityAction call)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(data => call());
        trigger.triggers.Add(entry);
    }

    // The pieces a shattered stone leaves (IngameShop.fragmentPrefabs).
    static GameObject FragmentPrefab(string name)
    {
        var go = Engine.CreateAsset(name);
        for (int i = 0; i < 3; i++) Obj("Piece" + i, go.transform).AddComponent<Rigidbody2D>();
        go.AddComponent<DestroyedProjectilePart>();
        return go;
    }

    // The tester's debug canvas (toggle_debug_canvas); its DebugOnly panel shows only in debug builds.
    static DebugOnly DebugCanvas(Transform canvas)
    {
        var debug = Ui("DebugCanvas", canvas).gameObject;
        var panel = Ui("DebugPanel", debug.transform).gameObject;
        panel.AddComponent<CheckDebugObject>();
        var debugOnly = panel.AddComponent<DebugOnly>();
        debugOnly.currentPanel = panel;
        debugOnly.MaxEnemiesField = Ui("MaxEnemies", panel.transform).gameObject.AddComponent<InputField>();
        debugOnly.FlyingShipsMaxEnemiesField = Ui("FlyingMaxEnemies", panel.transform).gameObject.AddComponent<InputField>();
        ButtonUnder(panel.transform, "SetMaxEnemies").onClick.AddListener(debugOnly.SetWaterSpawnerMaxEnemies);
        ButtonUnder(panel.transform, "SetFlyingMaxEnemies").onClick.AddListener(debugOnly.SetFlyingSpawnerMaxEnemies);
        return debugOnly;
    }
}
