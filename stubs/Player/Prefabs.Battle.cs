// Stand-in for the engine's prefab assets of the battle that other scenes' objects also hold: the towers, the catapults,
// the upgrades (spike wall, water mine), the shields, the resin and the skills. Cached; rebuilt after Engine.Reset.
using System.Collections.Generic;
using Logic;
using UnityEngine;

public static partial class Scenes
{
    static GameObject[] s_Towers, s_Catapults, s_Upgrades, s_Shields, s_Resins, s_Skills;
    static Sprite[] s_SkillSprites;

    static bool Cached(GameObject[] prefabs) => prefabs != null && prefabs[0] != null;

    // UpgradeShopData.TowersPrefab, by tower upgrade level: the higher levels are built of stone and metal.
    public static GameObject[] TowerPrefabs()
    {
        if (Cached(s_Towers)) return s_Towers;
        s_Towers = new[]
        {
            TowerPrefab("Tower0", GameMaterials.Wood, GameMaterials.Wood),
            TowerPrefab("Tower1", GameMaterials.Stone, GameMaterials.Wood),
            TowerPrefab("Tower2", GameMaterials.Stone, GameMaterials.Stone),
            TowerPrefab("Tower3", GameMaterials.Metal, GameMaterials.Stone),
        };
        return s_Towers;
    }

    // GlobalLogic.newAddedCatapults / MenuControl.catapultPrefabs, by catapult type.
    public static GameObject[] CatapultPrefabs()
    {
        if (Cached(s_Catapults)) return s_Catapults;
        s_Catapults = new[] { CatapultPrefab("SimpleCatapult"), CatapultPrefab("Trebuchet"), CatapultPrefab("DoubleCatapult") };
        return s_Catapults;
    }

    // UpgradeShopData.UpgradesPrefab: 0 the spike wall, 1 the water mine.
    public static GameObject[] UpgradePrefabs()
    {
        if (Cached(s_Upgrades)) return s_Upgrades;
        s_Upgrades = new[] { SpikeWallPrefab(), WaterMinePrefab() };
        return s_Upgrades;
    }

    // UpgradeShopData.ShieldPrefab, in ShieldType order.
    public static GameObject[] ShieldPrefabs()
    {
        if (Cached(s_Shields)) return s_Shields;
        s_Shields = new GameObject[6];
        for (int i = 0; i < s_Shields.Length; i++)
        {
            var go = Engine.CreateAsset(((ShieldType)i).ToString());
            go.AddComponent<CircleCollider2D>().isTrigger = true;
            var shield = go.AddComponent<PvEShield>();
            shield.shieldType = (ShieldType)i;
            shield.projectileParticleSys = Engine.CreateAsset("ShieldHit");
            shield.projectileParticleSys.AddComponent<Rigidbody2D>();
            shield.projectileParticleSysReflect = Engine.CreateAsset("ShieldHitReflect");
            shield.projectileParticleSysReflect.AddComponent<Rigidbody2D>();
            shield.reflectParticleSys = Engine.CreateAsset("ShieldReflect");
            s_Shields[i] = go;
        }
        return s_Shields;
    }

    // UpgradeShopData.ResinPrefab: the resin poured from the tower (TowerLogic.EnableResin).
    public static GameObject[] ResinPrefabs()
    {
        if (Cached(s_Resins)) return s_Resins;
        var go = Engine.CreateAsset("Resin");
        go.SetActive(false);
        var resin = go.AddComponent<TowerResin>();
        resin.startPositionTransform = Obj("StreamStart", go.transform).transform;
        resin.endPositionTransform = Obj("StreamEnd", go.transform).transform;
        go.SetActive(true);
        s_Resins = new[] { go };
        return s_Resins;
    }

    // SkillsControl.skillPrefabs, in PlayerSkillsType order: RainOfArrows, RainOfStones, RainOfBombs, WaterWhirlpool, RainOfFireArrows,
    // AreaStorm, FullMapStorm, MegaShield, TowerHeal.
    public static GameObject[] SkillPrefabs()
    {
        if (Cached(s_Skills)) return s_Skills;
        GameObject[] projectiles = ProjectilePrefabs();
        s_Skills = new[]
        {
            RainPrefab("RainOfArrows", ArrowPrefab()),
            RainPrefab("RainOfStones", projectiles[0]),
            RainPrefab("RainOfBombs", projectiles[2]),
            WhirlpoolPrefab(),
            RainPrefab("RainOfFireArrows", ArrowPrefab()),
            StormPrefab<SkillStormArea>("AreaStorm", 3f),
            StormPrefab<SkillFullMapStorm>("FullMapStorm", 10f),
            MegaShieldPrefab(),
            TowerHealPrefab(),
        };
        return s_Skills;
    }

    // SkillsControl.skillIcons: a blank icon per skill.
    public static Sprite[] SkillSprites()
    {
        if (s_SkillSprites == null) s_SkillSprites = new Sprite[9];
        for (int i = 0; i < s_SkillSprites.Length; i++)
            if (s_SkillSprites[i] == null) s_SkillSprites[i] = Sprite.Create(null, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        return s_SkillSprites;
    }

    // A box-shaped polygon collider of the given size (the shape the queries and hits use).
    static PolygonCollider2D BoxShape(GameObject go, float width, float height)
    {
        var shape = go.GetComponent<PolygonCollider2D>() ?? go.AddComponent<PolygonCollider2D>();
        float w = width * 0.5f, h = height * 0.5f;
        shape.points = new[] { new Vector2(-w, -h), new Vector2(w, -h), new Vector2(w, h), new Vector2(-w, h) };
        return shape;
    }

    // The root holds the tower's logic in a child (UpgradesControl destroys the root); the parts stand on the origin,
    // the catapult sits on top at y 12 and the door faces the sea on the right.
    static GameObject TowerPrefab(string name, GameMaterials baseMaterial, GameMaterials upperMaterial)
    {
        var root = Engine.CreateAsset(name);
        var logicGo = Obj("TowerLogic", root.transform);
        Transform Point(string pointName, float x, float y)
        {
            var t = Obj(pointName, logicGo.transform).transform;
            t.localPosition = new Vector3(x, y, 0f);
            return t;
        }
        TowerComponent Part(string partName, float x, float y, float w, float h, GameMaterials material)
        {
            var go = Obj(partName, logicGo.transform, "TowerPart");
            go.transform.localPosition = new Vector3(x, y, 0f);
            BoxShape(go, w, h);
            var part = go.AddComponent<TowerComponent>();
            part.body = go.GetComponent<Rigidbody2D>();
            part.body.bodyType = RigidbodyType2D.Kinematic;
            part.polygonCollider = go.GetComponent<PolygonCollider2D>();
            part.spriteRenderer = go.GetComponent<SpriteRenderer>();
            part.protectionMaterial = material;
            part.ignoreCatapultCollision = true;
            return part;
        }
        var basePart = Part("Base", 0f, 2f, 6f, 4f, baseMaterial);
        basePart.isCritical = true;
        var middle = Part("Middle", 0f, 6f, 5f, 4f, upperMaterial);
        var top = Part("Top", 0f, 10f, 5f, 4f, upperMaterial);
        var doorTop = Part("DoorTop", 3.2f, 2.5f, 0.5f, 2f, GameMaterials.Wood);
        var doorBottom = Part("DoorBottom", 3.2f, 0.75f, 0.5f, 1.5f, GameMaterials.Wood);
        basePart.supportedParts = new[] { middle };
        middle.supportedParts = new[] { top };

        var doorCollider = Obj("DoorCollider", logicGo.transform).AddComponent<BoxCollider2D>();
        doorCollider.transform.localPosition = new Vector3(5f, 1f, 0f);
        doorCollider.size = new Vector2(4f, 2f);
        doorCollider.isTrigger = true;
        doorCollider.enabled = false;
        var resinFx = Obj("ResinFx", logicGo.transform);
        resinFx.SetActive(false);

        var tower = logicGo.AddComponent<TowerLogic>();
        tower.JsonFile = Text("Tower/TowerPartsHp");
        tower.towerTopPoint = Point("CatapultPoint", 0f, 12f);
        // High on the tower: the cannons aim their arcs at its world position (BigCannonLogic.CalculateArcVelocity).
        tower.towerTargetRaycast = Point("TargetPoint", 0f, 11f);
        tower.ObjectPosition = Point("ResinPoint", 3f, 11f);
        tower.resinStreamOne = Point("ResinStreamOne", 3.5f, 10f);
        tower.resinStreamTwo = Point("ResinStreamTwo", 5f, 0f);
        tower.goldenResinPos = Point("GoldenResinPoint", 3f, 11f);
        tower.RandomTowerPosition = new[] { Point("TargetLow", -4f, 1f), Point("TargetHigh", -4f, 11f) };
        tower.towerDoorCollider = doorCollider;
        tower.resinFx = resinFx;
        tower.allTowerDoors = new[] { doorTop, doorBottom };
        tower.TowerPartsMenu = new[] { basePart, middle, top, doorTop, doorBottom };
        return root;
    }

    // The catapult on the tower: a body part (tag Catapult), the arm with the bucket, a stickman of the player's crew and
    // the zone in front of it where spent shots are cleared.
    static GameObject CatapultPrefab(string name)
    {
        var root = Engine.CreateAsset(name);
        var body = Obj("Body", root.transform, "Catapult");
        var arm = Obj("Arm", root.transform);
        arm.transform.localPosition = new Vector3(0f, 1f, 0f);
        var bucket = Obj("Bucket", arm.transform);
        bucket.transform.localPosition = new Vector3(-1.5f, 0.5f, 0f);
        var crew = Obj("Stickman", root.transform);
        crew.transform.localPosition = new Vector3(-1.5f, 1f, 0f);
        var head = Obj("Head", crew.transform, "Player");
        head.transform.localPosition = new Vector3(0f, 1.2f, 0f);
        var torso = Obj("Torso", crew.transform, "Player");
        var helmets = new GameObject[4];
        for (int i = 0; i < helmets.Length; i++) helmets[i] = Obj("Helmet" + (i + 1), head.transform);
        var zone = Obj("ClearZone", root.transform);
        var golden = Obj("GoldenRain", root.transform);
        golden.SetActive(false);

        body.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
        body.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<CatapultComponent>();
        foreach (var part in new[] { head, torso })
        {
            part.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            part.AddComponent<CircleCollider2D>().radius = 0.4f;
            var bodyPart = part.AddComponent<CharacterPart>();
            bodyPart.IsCenter = part == torso;
            bodyPart.ItsBodyPart = true;
        }
        var stickman = crew.AddComponent<CharacterLogic>();
        stickman.characterData.isPlayerControl = true;
        stickman.helmets = helmets;
        var clear = zone.AddComponent<BoxCollider2D>();
        clear.size = new Vector2(3f, 3f);
        clear.isTrigger = true;
        var clearZone = zone.AddComponent<CatapultClearZone>();

        var catapult = root.AddComponent<CatapultLogic>();
        catapult.catapult = body;
        catapult.arm = arm.transform;
        catapult.projectileHolder = bucket.transform;
        catapult.aimDotPrefab = Engine.CreateAsset("AimDot");
        catapult.explosionPrefab = Engine.CreateAsset("CatapultExplosion");
        catapult.goldenRain = golden;
        clearZone.ownerCatapult = catapult;
        return root;
    }

    static GameObject SpikeWallPrefab()
    {
        var root = Engine.CreateAsset("SpikeWall");
        var sprite = Obj("Spikes", root.transform, "Upgrade_SpikeWall");
        // The debris of each level stays active: UpgradeSpikeWall.Init takes the pieces' bodies with
        // GetComponentsInChildren, which skips inactive objects.
        var debris = new List<GameObject>();
        for (int level = 1; level <= 3; level++)
        {
            var pieces = Obj("Debris" + level, root.transform);
            for (int i = 0; i < 3; i++)
            {
                var piece = Obj("Piece" + i, pieces.transform);
                piece.AddComponent<Rigidbody2D>();
                piece.AddComponent<SpriteRenderer>();
            }
            debris.Add(pieces);
        }
        sprite.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2f);
        var wall = root.AddComponent<UpgradeSpikeWall>();
        wall.m_spriteObject = sprite.AddComponent<SpriteRenderer>();
        wall.m_spikeObjects = debris;
        wall.m_xForceMin = 2f;
        wall.m_xForceMax = 6f;
        wall.m_yForceMin = 4f;
        wall.m_yForceMax = 8f;
        return root;
    }

    // A water mine is a ProjectileBomb (projectileKind set to WaterMine by UpgradeWaterMine.Init) with its blast.
    static GameObject WaterMinePrefab()
    {
        var root = Engine.CreateAsset("WaterMine");
        root.tag = "Projectile";
        var gfx = Obj("MineGFX", root.transform);
        var outer = Obj("OuterCollider", root.transform);
        root.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var inner = root.AddComponent<CircleCollider2D>();
        inner.radius = 0.5f;
        var outerCollider = outer.AddComponent<CircleCollider2D>();
        outerCollider.radius = 0.8f;
        outerCollider.isTrigger = true;
        root.AddComponent<SpriteRenderer>();
        var bomb = root.AddComponent<ProjectileBomb>();
        bomb.projectileKind = ProjectileKind.WaterMine;
        bomb.explosionPrefab = ExplosionPrefab("WaterMineExplosion", 3f, 100f);
        root.AddComponent<OnShipCollisions>();
        var mine = root.AddComponent<UpgradeWaterMine>();
        mine.wtrMnCollider = inner;
        mine.wtrMnCollider2 = outerCollider;
        mine.mineGFX = gfx;
        mine.splashParticle = Engine.CreateAsset("MineSplash");
        mine.inWaterAirExplosion = Engine.CreateAsset("MineAirExplosion");
        return root;
    }

    // A rain of projectiles: throws tossable from the skill area's left points towards its right points.
    static GameObject RainPrefab(string name, GameObject tossable)
    {
        var go = Engine.CreateAsset(name);
        var rain = go.AddComponent<RainOfProjectiles>();
        rain.skillProjectilePrefab = tossable;
        rain.force = ForceMode2D.Impulse;
        rain.coof = 1f;
        return go;
    }

    static GameObject WhirlpoolPrefab()
    {
        var go = Engine.CreateAsset("WaterWhirlpool");
        go.transform.position = new Vector3(0f, -17f, 0f);
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        var whirlpool = go.AddComponent<WaterWhirlpool>();
        whirlpool.myWhirlpoolCollider = box;
        whirlpool.myPetalCollider = go.AddComponent<PolygonCollider2D>();
        whirlpool.myPetalCollider.points = FunnelPoints();
        whirlpool.holeSpinner = Obj("HoleSpinner", go.transform);
        return go;
    }

    // A lightning storm: bolts start between StormLeft and StormRight (halfWidth either side; the full map storm spreads
    // them over the screen itself) and strike what lies below them.
    static GameObject StormPrefab<T>(string name, float halfWidth) where T : StormBase
    {
        var go = Engine.CreateAsset(name);
        var left = Obj("StormLeft", go.transform).transform;
        var right = Obj("StormRight", go.transform).transform;
        left.localPosition = new Vector3(-halfWidth, 18f, 0f);
        right.localPosition = new Vector3(halfWidth, 18f, 0f);
        var ray = Engine.CreateAsset("LightningRay");
        var sideA = Obj("SideA", ray.transform).transform;
        var sideB = Obj("SideB", ray.transform).transform;
        var rayController = ray.AddComponent<LightningRayController>();
        rayController.lightningSideA = sideA;
        rayController.lightningSideB = sideB;
        var blast = Engine.CreateAsset("LightningExplosion");
        var circle = blast.AddComponent<CircleCollider2D>();
        circle.radius = 3f;
        circle.isTrigger = true;
        var explosion = blast.AddComponent<LightningExplosion>();
        explosion.circleCollider = circle;
        explosion.pointEffector = blast.AddComponent<PointEffector2D>();
        explosion.explosionTransform = blast.transform;
        explosion.damageMultiplier = 1f;
        explosion.forceMagnitude = 50f;

        var storm = go.AddComponent<T>();
        storm.StormLeft = left;
        storm.StormRight = right;
        storm.lightningPrefab = ray;
        storm.explosionEffect = blast;
        if (storm is SkillFullMapStorm full)
        {
            full.rainControl = RainControlUnder(go.transform);
            full.stormParticles = new ParticleSystem[8];
            for (int i = 0; i < full.stormParticles.Length; i++) full.stormParticles[i] = Obj("StormParticles" + i, go.transform).AddComponent<ParticleSystem>();
        }
        return go;
    }

    // The rain over the battle (GlobalLogic.m_rainControl, and the full map storm's own rain).
    static RainControl RainControlUnder(Transform parent)
    {
        var rain = Obj("Rain", parent).AddComponent<RainControl>();
        var overlay = Obj("RainOverlay", rain.transform);
        overlay.SetActive(false);
        rain.rainOverlay = overlay.AddComponent<SpriteRenderer>();
        rain.daylightRainEffect = Obj("DaylightRain", rain.transform).AddComponent<ParticleSystem>();
        rain.daylightRainEffect2 = Obj("DaylightRain2", rain.transform).AddComponent<ParticleSystem>();
        rain.overCameraRain = Obj("OverCameraRain", rain.transform).AddComponent<ParticleSystem>();
        return rain;
    }

    static GameObject MegaShieldPrefab()
    {
        var go = Engine.CreateAsset("MegaShield");
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.enabled = false;
        var shield = go.AddComponent<SkillMegaShield>();
        shield.projectileDebrisPrefab = Engine.CreateAsset("MegaShieldHit");
        shield.projectileDebrisPrefab.AddComponent<Rigidbody2D>();
        shield.arrowDebrisPrefab = Engine.CreateAsset("MegaShieldBreak");
        shield.arrowDebrisPrefab.AddComponent<Rigidbody2D>();
        return go;
    }

    static GameObject TowerHealPrefab()
    {
        var go = Engine.CreateAsset("TowerHeal");
        var heal = go.AddComponent<SkillTowerHeal>();
        heal.effects = new[] { Obj("HealEffect", go.transform) };
        heal.effects[0].SetActive(false);
        return go;
    }
}
