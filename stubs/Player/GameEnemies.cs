// Stand-in for the engine's scene file GameScene, enemy side: spawners, grids and the ship and stickman prefabs.
using System;
using Logic;
using UnityEngine;
using UnityEngine.Rendering;
using Kind = StickmanAnimationController.Animations;

public static partial class Scenes
{
    // The prefab assets, built once and rebuilt after Engine.Reset (which destroys them).
    static GameObject s_GridBlock, s_Arrow, s_EnemyShell, s_BossShell, s_Explosion;
    static GameObject[] s_WaterShips, s_AirShips;

    static void BuildEnemySide(Transform root, ReferencesHolder refs)
    {
        BuildEnemyPrefabs();
        Transform side = Obj("Enemies", root).transform;

        // Flying ships: three bounding boxes on the right of the screen (their Start places them, so they are
        // added before the spawners that read them) and the probe that tries each spawn spot.
        var boxes = Add<AirBoundingBoxManager>("AirBoundingBoxes", side);
        // The big box starts left of x = 0 on this 71-unit-wide screen, as AirBoundingBox.ChangeBoxDimensions'
        // width (|left.x| + |right.x|) takes it to.
        boxes.BigBoxOffset = 30f;
        boxes.BigBox = AirBox(boxes.transform, AirBoundingBoxManager.BoxType.BigBox);
        boxes.SpecialBox = AirBox(boxes.transform, AirBoundingBoxManager.BoxType.SpecialBox);
        boxes.BossBox = AirBox(boxes.transform, AirBoundingBoxManager.BoxType.BossBox);
        var flying = Add<FlyingShipSpawnerManager>("FlyingShipSpawnerManager", side);
        flying.prefabsShips = s_AirShips;
        flying.parentTransform = Obj("AirShips", side).transform;
        flying.flyingShipsBox = boxes;
        flying.localFlyingShipBox = boxes.BigBox;
        var probe = Obj("FlyingSpawnerPoint", flying.transform);
        probe.AddComponent<CapsuleCollider2D>().isTrigger = true;
        probe.AddComponent<FlyingSpawnerPoint>();
        flying.posSpawnerObject = probe.transform;

        // Water ships: a row of grid slots from the tower side, the spawn point off the right edge, the pool
        // they sail in and the points kamikaze boats and dead ships head for.
        var water = Obj("ShipSpawnerManager", side);
        var grid = water.AddComponent<GridBuilder>();
        grid.startPoint = Point(water.transform, "GridStart", -10f, -17f);
        grid.endPoint = Point(water.transform, "GridEnd", 29f, -17f);
        grid.parentObject = Obj("GridBlocks", water.transform).transform;
        grid.gridBlock = s_GridBlock;
        var ships = water.AddComponent<ShipSpawnerManager>();
        ships.shipPrefabs = s_WaterShips;
        ships.shipSpawnPeak = 13; // one per grid block: the scenario decides how many sail at once
        ships.spawnPoint = Point(side, "ShipSpawnPoint", 40f, -17f).gameObject;
        ships.spawnPointMove = Obj("WaterShips", side).transform;
        ships.deadShipsMovePosition = Point(side, "DeadShipsPoint", 50f, -17f);
        ships.towerCenter1transform = Point(side, "TowerCenter1", -24f, -17f);
        ships.towerCenter2transform = Point(side, "TowerCenter2", -20f, -17f);

        var scenario = Add<ScenarioSpawner>("ScenarioSpawner", side);
        var endless = Add<EndlessSpawner>("EndlessSpawner", side);
        endless.scenarioFiles = new TextAsset[8];
        for (int i = 0; i < endless.scenarioFiles.Length; i++) endless.scenarioFiles[i] = Text("EndlessScenarios/Scenario_" + i);

        refs.shipSpawnerManager = ships;
        refs.flyingShipSpawnerManager = flying;
        refs.scenarioSpawner = scenario;
        refs.endlessSpawner = endless;
        refs.m_backgroundPool = Obj("LooseStickmen", side).transform;
        refs.swimToTowerPoint = Point(side, "SwimToTower", -22f, -20f);
        refs.swimAwayCannoneersPoint = Point(side, "SwimAwayCannoneers", 45f, -21f);
        refs.swimAwayPoint = Point(side, "SwimAway", 45f, -20f);
    }

    // A box frame: four edge colliders and the body, under one holder that is shown for the current box.
    static AirBoundingBox AirBox(Transform parent, AirBoundingBoxManager.BoxType type)
    {
        var box = Add<AirBoundingBox>(type.ToString(), parent);
        box.boxType = type;
        Transform frame = Obj("Frame", box.transform).transform;
        box.left = Edge("Left", frame);
        box.up = Edge("Up", frame);
        box.right = Edge("Right", frame);
        box.down = Edge("Down", frame);
        box.up.position = Vector3.zero; // the lower edge of the air area
        box.body = Obj("Body", frame).transform;
        return box;
    }

    static Transform Edge(string name, Transform parent)
    {
        var edge = Obj(name, parent, "AirBoundingBox");
        edge.AddComponent<BoxCollider2D>().isTrigger = true;
        return edge.transform;
    }

    // ---- prefabs ----

    static void BuildEnemyPrefabs()
    {
        if (s_GridBlock != null) return;

        s_GridBlock = Engine.CreateAsset("GridBlock");
        s_GridBlock.AddComponent<SpriteRenderer>().sprite = BlankSprite(3f, 1f);

        // Wide enough that a shell meeting a tower part anywhere hurts it (the tower takes a seventh, and drops 5 or less).
        s_Explosion = ExplosionPrefab("EnemyExplosion", 6f, 120f);
        s_Arrow = NewArrow();
        s_EnemyShell = ShellPrefab("CannonBall", ProjectileKind.Bomb);
        s_BossShell = ShellPrefab("BossShell", ProjectileKind.BossProjectile);

        var small = Cannon(CannonController.CannonTypes.SmallCannon, 20f, 3f, 5f, 4f, 7f);
        var single = Cannon(CannonController.CannonTypes.SingleSmallCannon, 20f, 3f, 5f, 4f, 7f);
        var mortar = Cannon(CannonController.CannonTypes.SingleMortierCannon, 30f, 4f, 6f, 6f, 9f);
        s_WaterShips = new[]
        {
            WaterShip("Ship_1B_Water", ShipMain.ShipCategory.Water, 1, Props(10, 2f, 15f, 25f, 30f, 0f), "RA"),
            WaterShip("Ship_2B_Water", ShipMain.ShipCategory.Water, 2, Props(15, 2f, 15f, 30f, 40f, 0f), "AA"),
            WaterShip("Ship_3B_Water", ShipMain.ShipCategory.Water, 3, Props(20, 1.8f, 20f, 35f, 50f, 0f), "AWA"),
            WaterShip("Ship_3B_Water_Mortier_1", ShipMain.ShipCategory.Water, 3, Props(25, 1.6f, 20f, 35f, 50f, 0f, mortar), "AA", mortarGun: true),
            WaterShip("Ship_4B_Water1_1", ShipMain.ShipCategory.Water, 4, Props(30, 1.5f, 25f, 40f, 60f, 0f, small), "WCCW"),
            WaterShip("Submarine_1B_Water", ShipMain.ShipCategory.Submarine, 1, Props(20, 1.5f, 20f, 30f, 40f, 0f, single), "S"),
            WaterShip("Ship_1B_Water_KamikadzeRower", ShipMain.ShipCategory.WaterKamikadze, 1, Props(15, 3f, 10f, 20f, 25f, 0f), "K"),
            WaterShip("Ship_4B_Water_Boss1", ShipMain.ShipCategory.Water, 4, Props(100, 1.2f, 60f, 100f, 200f, 0f, small), "AA", bossGuns: 2),
            WaterShip("Ship_5B_Water_Boss3", ShipMain.ShipCategory.Water, 5, Props(150, 1f, 80f, 120f, 250f, 0f, small), "AWWA", bossGuns: 3),
        };
        s_AirShips = new[]
        {
            AirShip("Ship_1B_Flying", 1, Props(10, 8f, 10f, 20f, 25f, 15f), 1),
            AirShip("Ship_2B_Flying", 2, Props(15, 8f, 15f, 25f, 30f, 20f), 2),
            AirShip("Ship_3B_Flying", 3, Props(20, 7f, 15f, 30f, 40f, 25f), 3),
            AirShip("Ship_2B_Flying_BigGun_1", 2, Props(25, 7f, 15f, 30f, 40f, 25f, single), 1, bigGun: true),
            AirShip("Ship_4B_Flying_Boss", 4, Props(120, 5f, 50f, 80f, 200f, 60f, small), 2, bossGuns: 2),
        };
    }

    /// <summary>
    /// Built with no texture, so these sprites have a size (width and height times 100 pixels at
    /// 100 pixels per unit, 3 by 1 units for the grid block) but no image.
    /// </summary>
    static Sprite BlankSprite(float width, float height) =>
        Sprite.Create(null, new Rect(0f, 0f, width * 100f, height * 100f), new Vector2(0.5f, 0.5f), 100f);

    static ShipPropertiesTemplate.CannonData Cannon(CannonController.CannonTypes type, float health, float minStart, float maxStart, float minRepeat, float maxRepeat) =>
        new ShipPropertiesTemplate.CannonData
        {
            CannonType = type, CannonHealth = health, MinStartShootDelay = minStart, MaxStartShootDelay = maxStart,
            MinRepeatShootDelay = minRepeat, MaxRepeatShootDelay = maxRepeat
        };

    // A ship's data asset: prize, speed, part health and its weapons' timing.
    static ShipPropertiesTemplate Props(int prize, float speed, float light, float medium, float critical, float parus,
        params ShipPropertiesTemplate.CannonData[] cannons)
    {
        var p = ScriptableObject.CreateInstance<ShipPropertiesTemplate>();
        p.destroyShipPrize = prize;
        p.shipMoveSpeed = new ShipPropertiesTemplate.ShipMoveSpeed { MinSpeed = speed, MaxSpeed = speed * 1.2f };
        p.LightPart = light;
        p.MediumPart = medium;
        p.CriticalPart = critical;
        p.Parus = parus;
        p.cannonData = cannons;
        p.arrowsData = new ShipPropertiesTemplate.ArrowsData { MinStartShootDelay = 1f, MaxStartShootDelay = 3f, MinRepeatShootDelay = 3f, MaxRepeatShootDelay = 6f };
        return p;
    }

    static ShipMovementController.ShipInfo BlocksType(ShipMain.ShipCategory category, int blocks)
    {
        if (category == ShipMain.ShipCategory.Submarine) return ShipMovementController.ShipInfo.Submarine_1_Blocks + (blocks - 1);
        return blocks == 5 ? ShipMovementController.ShipInfo.Ship_5_Blocks : (ShipMovementController.ShipInfo)blocks;
    }

    // crew: one letter per stickman from left to right: A archer, R rower, W warrior, C a cannon with its
    // cannoneer, S a submarine cannon with its cannoneer, K the kamikaze rower.
    static GameObject WaterShip(string id, ShipMain.ShipCategory category, int blocks, ShipPropertiesTemplate props, string crew,
        bool mortarGun = false, int bossGuns = 0)
    {
        var go = Engine.CreateAsset(id);
        bool kamikadze = category == ShipMain.ShipCategory.WaterKamikadze;
        go.tag = kamikadze ? "Kamikadze" : "WaterShip";
        float halfLength = blocks * 1.5f;
        // The first two children are laid out as ZippyWaterExtentions reads them: child 0 holds the look and the
        // health canvas (ToggleHPCanvas), child 1 the weapons and the crew's holder (ToggleEnemies).
        var visual = Obj("Visual", go.transform);
        Obj("Sprite", visual.transform);
        Obj("HpCanvas", visual.transform);
        var crewRoot = Obj("Crew", go.transform);
        Transform guns = Obj("Weapons", crewRoot.transform).transform;
        Transform men = Obj("Stickmen", crewRoot.transform).transform;
        Transform blocksParent = Obj("Blocks", go.transform).transform;
        for (int i = 0; i < blocks; i++) Obj("Block" + i, blocksParent);
        Transform exceed = Obj("ExceedCheckPoint", go.transform).transform;
        exceed.localPosition = new Vector3(-halfLength, 0f, 0f);
        Transform waterPoint = Obj("WaterPoint", go.transform).transform;
        waterPoint.localPosition = new Vector3(-halfLength, -2f, 0f);

        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-halfLength, -1f), new Vector2(halfLength, -1f), new Vector2(halfLength, 1f), new Vector2(-halfLength, 1f) };
        go.AddComponent<SortingGroup>();
        var health = go.AddComponent<ShipHealthSystem>();
        var move = go.AddComponent<ShipMovementController>();
        var ship = go.AddComponent<DrownShip>();
        ship.shipId = id;
        ship.ShipKind = (ShipMain.ShipKindOf)Enum.Parse(typeof(ShipMain.ShipKindOf), id);
        ship.ThisShipCategory = category;
        ship.ShipNumber = blocks;
        ship.Properties = props;
        ship.IsBossShip = bossGuns > 0;
        ship.isBonusShip = ship.IsBossShip;
        ship.CanAddBackForce = true;
        ship.shipRb = body;
        move.mainController = ship;
        move.drownController = ship;
        move.rb = body;
        move.type = BlocksType(category, blocks);
        move.blocksParent = blocksParent;
        move.exceedCheckPoint = exceed.gameObject;
        move.parusSpeedBonusHook = exceed;

        var modules = Modules(go, ship, blocks, "ScrapPart");
        health.modules = modules;
        var bodies = new System.Collections.Generic.List<Rigidbody2D>();
        foreach (var m in modules) foreach (var p in m.Parts) bodies.Add(p.scrapBody);
        ship.shipParts = bodies.ToArray();
        if (blocks > 1)
        {
            var sail = Obj("Sail", go.transform).AddComponent<ParusSpeedPercent>();
            sail.sailType = ParusSpeedPercent.SailType.MainParus;
            move.parusSpeedBonuses = new[] { sail };
        }

        var enemies = new System.Collections.Generic.List<DrownShip.Enemies>();
        var weapons = new System.Collections.Generic.List<CannonMain>();
        for (int i = 0; i < crew.Length; i++)
        {
            float x = crew.Length == 1 ? 0f : -halfLength + 1f + i * (2f * halfLength - 2f) / (crew.Length - 1);
            var position = new Vector3(x, 1.5f, 0f);
            ShipModule module = ModuleAt(modules, x, halfLength);
            CharacterLogic man;
            switch (crew[i])
            {
                case 'C':
                case 'S':
                    var gun = BigGun(guns, position, crew[i] == 'S' ? CannonController.CannonTypes.SingleSmallCannon : CannonController.CannonTypes.SmallCannon);
                    man = Stickman(crew[i] == 'S' ? Kind.Submariner : Kind.Cannoneer, gun.transform, Vector3.up, waterPoint);
                    gun.cannonierLogic = man;
                    Array.Resize(ref module.Parts[0].cannonMains, module.Parts[0].cannonMains.Length + 1);
                    module.Parts[0].cannonMains[module.Parts[0].cannonMains.Length - 1] = gun;
                    break;
                case 'W':
                    // A warrior stands in a holder of its own: on landing the holder goes to the loose stickmen's pool
                    // and takes the tower's scale.
                    var holder = Obj("WarriorHolder", men).transform;
                    holder.localPosition = position;
                    man = Stickman(Kind.Warrior, holder, Vector3.zero, waterPoint);
                    break;
                default:
                    man = Stickman(crew[i] == 'A' ? Kind.Archer : crew[i] == 'R' ? Kind.Rower : Kind.KamikadzeRower, men, position, waterPoint);
                    break;
            }
            Array.Resize(ref module.Parts[0].stickmanCharacters, module.Parts[0].stickmanCharacters.Length + 1);
            module.Parts[0].stickmanCharacters[module.Parts[0].stickmanCharacters.Length - 1] = man;
            enemies.Add(new DrownShip.Enemies { enemy = man.gameObject, enemiePosition = (ShipMain.ShipSideParts)Mathf.Clamp((int)module.Part - 1, 0, 2) });
        }
        ship.enemies = enemies.ToArray();

        if (mortarGun)
        {
            var gun = BigGun(guns, new Vector3(0f, 1.5f, 0f), CannonController.CannonTypes.SingleMortierCannon);
            gun.isWithoutCannonier = true;
            // Its shot force (kept by UpdateShotParameters) gives the shell the arc's speed under its 2.5 gravity.
            gun.minShotForce = 1800f;
            gun.maxShotForce = 1850f;
            weapons.Add(gun);
        }
        if (bossGuns > 0)
        {
            weapons.AddRange(BossGun(guns, new Vector3(0f, 2f, 0f), bossGuns));
            var hit = Obj("BossHitCollider", go.transform, "BossHitCollider");
            hit.transform.localPosition = new Vector3(-halfLength - 1f, 0f, 0f);
            hit.AddComponent<CircleCollider2D>().isTrigger = true;
            hit.AddComponent<PointEffector2D>().enabled = false;
            hit.AddComponent<BossHitShip>().bossShip = ship;
        }
        ship.SpecialWeaponSpawns = weapons.ToArray();

        if (kamikadze)
        {
            var boat = go.AddComponent<KamikadzeShip>();
            boat.is_waterkamikadze = true;
            boat._target = ship.enemies[0].enemy.GetComponent<CharacterLogic>();
            var engine = Obj("Engine", go.transform);
            engine.transform.localPosition = new Vector3(halfLength, 0f, 0f);
            engine.AddComponent<SpriteRenderer>();
            boat._engineAnimator = engine.AddComponent<Animator>();
            boat._engineSound = engine.AddComponent<AudioSource>();
            boat._engineSpriteObject = engine;
            var bomb = Obj("KamikadzeBomb", go.transform, "Projectile");
            bomb.transform.localPosition = new Vector3(0f, 1f, 0f);
            boat._bomb = Shell(bomb, ProjectileKind.KamikadzeBomb);
            bomb.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
        return go;
    }

    // One module for a one-block boat, else left, centre and right; each has a hull part (critical) and a
    // deck part the crew stand on.
    static ShipModule[] Modules(GameObject go, ShipMain ship, int blocks, string tag)
    {
        var parts = blocks == 1 ? new[] { ShipModule.ModulePart.Center }
            : new[] { ShipModule.ModulePart.Left, ShipModule.ModulePart.Center, ShipModule.ModulePart.Right };
        var modules = new ShipModule[parts.Length];
        float width = blocks * 3f / parts.Length;
        for (int i = 0; i < parts.Length; i++)
        {
            var m = Obj("Module" + parts[i], go.transform).AddComponent<ShipModule>();
            m.Ship = ship;
            m.Part = parts[i];
            float x = -blocks * 1.5f + width * (i + 0.5f);
            m.Parts.Add(Scrap(m, "Deck", tag, ShipPartType.Light, new Vector3(x, 0.5f, 0f), new Vector2(width, 0.5f)));
            m.Parts.Add(Scrap(m, "Hull", tag, ShipPartType.Critical, new Vector3(x, -0.5f, 0f), new Vector2(width, 1f)));
            modules[i] = m;
        }
        return modules;
    }

    static ShipModule ModuleAt(ShipModule[] modules, float x, float halfLength)
    {
        int i = Mathf.Clamp((int)((x + halfLength) / (2f * halfLength) * modules.Length), 0, modules.Length - 1);
        return modules[i];
    }

    static ShipScrap Scrap(ShipModule module, string name, string tag, ShipPartType type, Vector3 position, Vector2 size)
    {
        var go = Obj(name, module.transform, tag);
        go.transform.localPosition = position;
        var scrap = go.AddComponent<ShipScrap>();
        scrap.shipMain = module.Ship;
        scrap.module = module;
        scrap.shipPart = type;
        scrap.scrapBody = go.AddComponent<Rigidbody2D>();
        scrap.scrapBody.bodyType = RigidbodyType2D.Kinematic;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        scrap.scrapCollider = box;
        scrap.scrapSprite = go.AddComponent<SpriteRenderer>();
        return scrap;
    }

    // A gun on its carriage: the barrel turns and recoils, the muzzle is where shells leave.
    static BigCannonLogic BigGun(Transform ship, Vector3 position, CannonController.CannonTypes type)
    {
        // The mount keeps the cannoneer when the gun is shot off (BigCannonLogic.DetachCannonier).
        var mount = Obj("GunMount", ship);
        mount.transform.localPosition = position;
        var go = Obj("Cannon", mount.transform);
        var barrel = Obj("Barrel", go.transform, "Cannon");
        var muzzle = Obj("Muzzle", barrel.transform);
        muzzle.transform.localPosition = new Vector3(-1f, 0f, 0f);
        barrel.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        barrel.AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.6f);
        go.AddComponent<SortingGroup>();
        var gun = go.AddComponent<BigCannonLogic>();
        gun.cannonierType = type;
        gun.cannonSprite = barrel.AddComponent<SpriteRenderer>();
        gun.barrelTransform = barrel.transform;
        gun.muzzlePoint = muzzle.transform;
        gun.cannonShellPrefab = s_EnemyShell;
        return gun;
    }

    // A boss turret: the base turns a row of guns; each gun is a part that can be shot off.
    static BossCannonComponent[] BossGun(Transform ship, Vector3 position, int count)
    {
        var go = Obj("BossCannon", ship);
        go.transform.localPosition = position;
        var turret = Obj("Turret", go.transform);
        var rotation = Obj("Rotation", go.transform);
        var boss = go.AddComponent<BossCannon>();
        boss.mainSprite = turret.AddComponent<SpriteRenderer>();
        boss.rotationParent = rotation.transform;
        boss.projectilePrefab = s_BossShell;
        boss.compArr = new BossCannonComponent[count];
        for (int i = 0; i < count; i++)
        {
            var part = Obj("Gun" + i, rotation.transform, "BossCannon");
            part.transform.localPosition = new Vector3(-1f, 0.8f * i, 0f);
            var muzzle = Obj("Muzzle", part.transform);
            muzzle.transform.localPosition = new Vector3(-1.5f, 0f, 0f);
            var outer = Obj("Recoil", part.transform);
            outer.transform.localPosition = new Vector3(0.5f, 0f, 0f);
            var rb = part.AddComponent<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Kinematic;
            part.AddComponent<BoxCollider2D>().size = new Vector2(3f, 0.6f);
            var c = part.AddComponent<BossCannonComponent>();
            c.cannonierType = CannonController.CannonTypes.SmallCannon;
            c.baseCannon = boss;
            c.rb2d = rb;
            c.sprites = new[] { part.AddComponent<SpriteRenderer>() };
            c.muzzleTransform = muzzle.transform;
            c.outerTransform = outer.transform;
            c.activeComponent = true;
            c.minShootDelay = 1f;
            c.maxShootDelay = 2f;
            boss.compArr[i] = c;
        }
        boss.currentCannon = boss.compArr[0];
        return boss.compArr;
    }

    // A stickman: the body's parts (head, torso) that projectiles and arrows hit, the scare trigger, and
    // the kind's own gear (a bow for archers, the melee attack for warriors).
    static CharacterLogic Stickman(Kind kind, Transform parent, Vector3 position, Transform waterPoint)
    {
        var go = Obj(kind.ToString(), parent);
        go.transform.localPosition = position;
        var head = Obj("Head", go.transform, "Enemy");
        head.transform.localPosition = new Vector3(0f, 1f, 0f);
        var torso = Obj("Torso", go.transform, "Enemy");
        var body = Obj("Body", torso.transform, "EnemyBody"); // what the sea's trigger reacts to
        var scare = Obj("ScareTrigger", go.transform, "StickmanScareTrigger");
        scare.AddComponent<BoxCollider2D>().isTrigger = true;
        scare.GetComponent<BoxCollider2D>().size = new Vector2(4f, 4f);
        GameObject bow = null;
        if (kind == Kind.Archer) bow = BowParts(go.transform);

        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<Animator>();
        go.AddComponent<SortingGroup>();
        var man = go.AddComponent<CharacterLogic>();
        var anim = go.AddComponent<StickmanAnimationController>();
        anim.mCurrentAnimation = kind;
        anim.mTargetJumpType = StickmanAnimationController.StickmanJumpAnimation.JumpLow;
        anim.mSetParentOnWaterAnimation = waterPoint;
        anim.mScareTriggerControl = scare.AddComponent<ScareTrigger>();
        man.animationController = anim;
        man.characterData.IsSwordsman = kind == Kind.Warrior;
        var headBody = BodyPart(head, man, false);
        head.AddComponent<SpriteRenderer>();
        var torsoBody = BodyPart(torso, man, true);
        body.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.5f);
        man.mRigidRef = new[] { headBody, torsoBody };
        man.mComponentParts = new[] { head.GetComponent<CharacterPart>(), torso.GetComponent<CharacterPart>() };
        if (kind != Kind.Submariner) go.AddComponent<StickmanSwimController>().swimMode =
            kind == Kind.Warrior ? StickmanSwimController.SwimMode.Attack : StickmanSwimController.SwimMode.Flee;
        if (kind == Kind.Warrior) go.AddComponent<EnemyMeleeAttack>();
        if (bow != null) Bow(go, bow);
        return man;
    }

    static Rigidbody2D BodyPart(GameObject go, CharacterLogic man, bool torso)
    {
        var rb = go.AddComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<BoxCollider2D>().size = torso ? new Vector2(0.6f, 1f) : new Vector2(0.5f, 0.5f);
        var part = go.AddComponent<CharacterPart>();
        part.characterLogic = man;
        part.ItsBodyPart = true;
        part.IsCenter = torso;
        part.marksCharacterVisible = torso;
        return rb;
    }

    // The bow's bones: the holster, the handle that aims, the bow and its string, the drawn arrow and the hands.
    static GameObject BowParts(Transform man)
    {
        var bow = Obj("Bow", man);
        foreach (var n in new[] { "Holster", "Handle", "BowHolder", "StringHolder", "StringPiece", "ArrowHolder", "FrontHand", "LaunchPos", "HandL", "HandR" })
            Obj(n, bow.transform);
        return bow;
    }

    static void Bow(GameObject man, GameObject bow)
    {
        Transform b = bow.transform;
        var aim = man.AddComponent<EnemyAimingD>();
        aim.objectHolster = b.Find("Holster");
        aim.mainHandle = b.Find("Handle");
        aim.bowHolder = b.Find("BowHolder");
        aim.bowHolder.gameObject.AddComponent<SpriteRenderer>();
        aim.stringHolder = b.Find("StringHolder");
        aim.stringPiece = b.Find("StringPiece");
        aim.stringR = aim.stringPiece.gameObject.AddComponent<SpriteRenderer>();
        aim.arrowHolder = b.Find("ArrowHolder");
        aim.arrowHolder.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        aim.arrowHolder.gameObject.AddComponent<HingeJoint2D>().enabled = false;
        aim.frontHandPart = b.Find("FrontHand");
        aim.launchPos = b.Find("LaunchPos").gameObject;
        aim.launchPos.AddComponent<BoxCollider2D>();
        aim.bowHandHolder = b.Find("HandL");
        aim.bowHandHolderR = b.Find("HandR");
        aim.target = aim.arrowHolder; // the hands follow the drawn arrow
        aim.currentArrow = s_Arrow;
    }

    // The archers' arrow, also thrown by the arrow rain skills (GameScene's skill prefabs).
    public static GameObject ArrowPrefab()
    {
        BuildEnemyPrefabs();
        return s_Arrow;
    }

    // An enemy arrow: one body that flies, sticks and turns to its velocity; the staff is the part that
    // hurts ship sails once an arrow is sent back.
    static GameObject NewArrow()
    {
        var go = Engine.CreateAsset("Arrow");
        go.tag = "e_arrow";
        var front = Obj("Front", go.transform);
        var back = Obj("Back", go.transform);
        var staff = Obj("Staff", go.transform);
        var rb = go.AddComponent<Rigidbody2D>();
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1f, 0.1f);
        go.AddComponent<ArrowControllerD>();
        var arrow = go.AddComponent<ArrowLogic>();
        var hits = go.AddComponent<OnShipCollisions>();
        hits.is_arrow = true;
        arrow.arrowSide = Side.AI;
        arrow.trailPart = go;
        arrow.rb2d = rb;
        arrow.Collider = box;
        arrow.trailRenderer = go.AddComponent<TrailRenderer>();
        arrow.front_sprite = front.AddComponent<SpriteRenderer>();
        arrow.back_sprite = back.AddComponent<SpriteRenderer>();
        arrow.arrowStaff = staff;
        arrow.arrowStaffScript = hits;
        go.GetComponent<ArrowControllerD>().arrowLogic = arrow;
        return go;
    }

    static GameObject ShellPrefab(string name, ProjectileKind kind)
    {
        var go = Engine.CreateAsset(name);
        go.tag = "Projectile";
        Shell(go, kind);
        return go;
    }

    static ProjectileBomb Shell(GameObject go, ProjectileKind kind)
    {
        // A cannon's shot force over one step of this mass gives about the speed of the arc it aims.
        go.AddComponent<Rigidbody2D>().mass = 23f;
        go.AddComponent<CircleCollider2D>().radius = 0.4f;
        var bomb = go.AddComponent<ProjectileBomb>();
        bomb.projectileKind = kind;
        bomb.projectileSide = Side.AI;
        bomb.spriteRenderer = go.AddComponent<SpriteRenderer>();
        bomb.explosionPrefab = s_Explosion;
        return bomb;
    }

    // A balloon ship: the hull hangs from the balloon on two ropes; the balloon's sail is a part of its own.
    static GameObject AirShip(string id, int blocks, ShipPropertiesTemplate props, int archers, bool bigGun = false, int bossGuns = 0)
    {
        var go = Engine.CreateAsset(id);
        float halfLength = blocks * 1.5f;
        var hull = Obj("Hull", go.transform);
        var balloon = Obj("Balloon", go.transform);
        balloon.transform.localPosition = new Vector3(0f, 4f, 0f);
        var sailObj = Obj("Sail", balloon.transform);
        var sailMesh = Obj("SailMesh", sailObj.transform);
        var cloth = Obj("Cloth", sailObj.transform);
        var clothCollider = Obj("SailCollider", cloth.transform);
        var air = Obj("AirCollider", go.transform, "ActiveColliders");
        air.transform.localPosition = new Vector3(0f, 2f, 0f);
        var ropeL = Obj("RopeLeft", go.transform);
        var ropeR = Obj("RopeRight", go.transform);
        var waterPoint = Obj("WaterPoint", go.transform);
        waterPoint.transform.localPosition = new Vector3(-halfLength, -2f, 0f);

        var root = go.AddComponent<Rigidbody2D>();
        root.bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<SortingGroup>();
        var health = go.AddComponent<ShipHealthSystem>();
        var ship = go.AddComponent<FlyingShip>();
        ship.shipId = id;
        ship.ShipKind = (ShipMain.ShipKindOf)Enum.Parse(typeof(ShipMain.ShipKindOf), id);
        ship.ThisShipCategory = ShipMain.ShipCategory.Flying;
        ship.ShipNumber = blocks;
        ship.positionSize = blocks;
        ship.Properties = props;
        ship.IsBossShip = bossGuns > 0;
        ship.isBonusShip = ship.IsBossShip;
        ship.isSpecialShip = false;
        ship.rb = hull.AddComponent<Rigidbody2D>();
        ship.rb.bodyType = RigidbodyType2D.Kinematic;
        ship.joints2d = new[] { hull.AddComponent<HingeJoint2D>(), hull.AddComponent<HingeJoint2D>() };
        ship.rb2 = balloon.AddComponent<Rigidbody2D>();
        ship.rb2.bodyType = RigidbodyType2D.Kinematic;
        balloon.AddComponent<HingeJoint2D>();
        ship.balloon = balloon.transform;
        ship.BallonParachute = balloon.AddComponent<CircleCollider2D>();
        ship.ropes = new[] { ropeL, ropeR };
        var capsule = air.AddComponent<CapsuleCollider2D>();
        capsule.isTrigger = true;
        capsule.size = new Vector2(blocks * 1.1f, 3f);
        ship.capsuleCollider2d = capsule;
        clothCollider.AddComponent<Cloth>();
        cloth.SetActive(false);
        var sail = sailObj.AddComponent<SailSwapScr>();
        sail.sailMesh = sailMesh;
        sail.sailCollider = clothCollider;

        var modules = Modules(go, ship, blocks, "ScrapPart_Air");
        health.modules = modules;
        ShipModule centre = Array.Find(modules, m => m.Part == ShipModule.ModulePart.Center);
        var parus = Scrap(centre, "Balloon", "ScrapPart_Air", ShipPartType.Parus, new Vector3(0f, 4f, 0f), new Vector2(3f, 3f));
        parus.sailSwapScrs = new[] { sail };
        centre.Parts.Add(parus);

        var enemies = new System.Collections.Generic.List<FlyingShip.Enemies>();
        for (int i = 0; i < archers; i++)
        {
            float x = archers == 1 ? 0f : -halfLength + 1f + i * (2f * halfLength - 2f) / (archers - 1);
            var man = Stickman(Kind.Archer, go.transform, new Vector3(x, 1.5f, 0f), waterPoint.transform);
            ShipModule module = ModuleAt(modules, x, halfLength);
            Array.Resize(ref module.Parts[0].stickmanCharacters, module.Parts[0].stickmanCharacters.Length + 1);
            module.Parts[0].stickmanCharacters[module.Parts[0].stickmanCharacters.Length - 1] = man;
            enemies.Add(new FlyingShip.Enemies { enemy = man.gameObject });
        }
        ship.enemies = enemies.ToArray();
        if (bigGun)
        {
            var gun = BigGun(go.transform, new Vector3(-halfLength, 0.5f, 0f), CannonController.CannonTypes.SingleSmallCannon);
            gun.isWithoutCannonier = true;
            centre.Parts[0].cannonMains = new CannonMain[] { gun };
        }
        if (bossGuns > 0) ship.SpecialWeaponSpawns = BossGun(go.transform, new Vector3(0f, 0f, 0f), bossGuns);
        return go;
    }
}
