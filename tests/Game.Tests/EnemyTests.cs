using System.Linq;
using Logic;
using UnityEngine;
using Xunit;

// Jobs 4 (level waves), 5 (ships), 6 (enemy weapons and boarders) and 9 (endless mode): the enemy side of the battle
// as GameEnemies.cs builds it. Bodies move by their velocities, but the engine finds no contacts: a test sends the
// contact message the engine would send, or, to save frames, moves a body to where its velocity takes it.
public class EnemyTests : BattleTest
{
    static ReferencesHolder Refs => ReferencesHolder.instance;
    static Transform WaterPool => Refs.shipSpawnerManager.spawnPointMove;
    static Transform AirPool => Refs.flyingShipSpawnerManager.parentTransform;

    // A level started by a player past the tutorial.
    void StartLevel(int level) => StartLevel(level, SkipTutorial);

    void StartEndless()
    {
        ToMenu();
        SkipTutorial();
        Type("set_currentLevel " + GameBalance.data.MINIMUM_LEVEL_TO_UNLOCK_ENDLESS_MODE);
        Type("tap EndlessButton");
        WaitForScene("GameScene");
    }

    [Fact]
    public void EndlessModeIsRefusedBelowTheBalancesLevelThenStarts()
    {
        ToMenu();
        SkipTutorial();
        int level = GameBalance.data.MINIMUM_LEVEL_TO_UNLOCK_ENDLESS_MODE;
        Type("set_currentLevel " + (level - 1));
        Type("tap EndlessButton");
        Assert.Equal(UITexts.EndlessModeLocked, Object.FindObjectOfType<PopupMenu>().Title.text);
        Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Type("tap OkButton");

        Type("set_currentLevel " + level);
        Type("tap EndlessButton");
        WaitForScene("GameScene");
        Assert.True(Refs.endlessSpawner.enabled);
        Assert.False(LevelManager.Instance.levelModeActive);
    }

    // Runs frames until a live ship of the kind is in the pool (null if none comes).
    static T WaitForShip<T>(Transform pool, string id, int maxFrames = 3000) where T : ShipMain
    {
        for (int i = 0; i < maxFrames; i++)
        {
            foreach (Transform t in pool)
            {
                var ship = t.GetComponent<T>();
                if (ship != null && ship.shipId == id && !ship.IsOnScrapAlready) return ship;
            }
            Engine.RunFrame();
        }
        return null;
    }

    // The debug panel's spawn (DebugOnly): a ship of the kind, now.
    static DrownShip SpawnWaterShip(string id)
    {
        Refs.shipSpawnerManager.DebugAISpawn(id);
        return Refs.shipSpawnerManager.spawnedShip.GetComponent<DrownShip>();
    }

    // The physics step carries a sailing ship to its slot.
    static void ArriveAtSlot(DrownShip ship)
    {
        ship.transform.position = ship._movementController.position.position;
        Engine.RunFrames(3);
    }

    // A stone from the catapult's catalogue, in flight, meeting the part (the trigger contact the engine reports).
    static void HitWithStone(ShipScrap part)
    {
        var stone = ProjectileControl.Instance.GetProjectile(0);
        stone.Shoot();
        stone.GetComponent<Rigidbody2D>().velocity = new Vector2(15f, -5f);
        stone.gameObject.SendMessage("OnTriggerEnter2D", part.scrapCollider);
    }

    static ShipScrap Hull(ShipMain ship, ShipModule.ModulePart side = ShipModule.ModulePart.Center) =>
        ship._shipModules.GetModule(side).Parts.First(p => p.shipPart == ShipPartType.Critical);


    // ---- level scenario waves ----

    [Fact]
    public void ALevelsFirstWaveSailsInFromItsData()
    {
        StartLevel(10);
        Engine.RunFrames(1800);

        // Level_10's first wave: Ship_2B_Flying, Ship_2B_Water, Ship_2B_Flying, Ship_2B_Water; each kind goes to its
        // own spawner.
        var water = WaterPool.Cast<Transform>().Select(t => t.GetComponent<ShipMain>().shipId).ToArray();
        var air = AirPool.Cast<Transform>().Select(t => t.GetComponent<ShipMain>().shipId).ToArray();
        Assert.Equal(new[] { "Ship_2B_Water", "Ship_2B_Water" }, water);
        Assert.Equal(new[] { "Ship_2B_Flying", "Ship_2B_Flying" }, air);
        Assert.Equal(1, Refs.scenarioSpawner.wave);
        Assert.Equal(4, Refs.scenarioSpawner.ScenarioShipsOnScreen);
        Assert.Equal(14, Refs.scenarioSpawner.TotalShipsInScenario);
    }

    [Fact]
    public void KillingAWaveStartsTheNextAndTheLastWavePassesTheLevel()
    {
        StartLevel(4);
        var scenario = Refs.scenarioSpawner;
        Assert.NotNull(WaitForShip<DrownShip>(WaterPool, "Ship_2B_Water"));
        Engine.RunFrames(600);

        Type("kill_All_Spawned_Ships");
        Engine.RunFrames(120);
        Assert.Equal(2, scenario.wave);
        Assert.NotNull(WaitForShip<FlyingShip>(AirPool, "Ship_1B_Flying"));
        Assert.False(LevelManager.Instance.GetLevelPassed(4));

        for (int i = 0; i < 10 && !scenario.IsLevelPassed(); i++)
        {
            Engine.RunFrames(600);
            Type("kill_All_Spawned_Ships");
            LetTheBonusBirdLeave();
        }
        Assert.True(scenario.IsLevelPassed());
        Assert.Equal(4, scenario.KilledScenarioShips);
        Assert.True(LevelManager.Instance.GetLevelPassed(4));
        Assert.True(GlobalLogic.Instance.WinLevelModeActive);
    }

    [Fact]
    public void TheBossTakesTheReservedSlotsAndItsDeathSinksTheRestAndPassesTheLevel()
    {
        StartLevel(10);
        DrownShip boss = null;
        for (int i = 0; i < 20 && boss == null; i++)
        {
            boss = WaitForShip<DrownShip>(WaterPool, "Ship_4B_Water_Boss1", 600);
            if (boss == null) Type("kill_All_Spawned_Ships");
        }
        Assert.NotNull(boss);
        Assert.True(GlobalLogic.Instance.IsBossSpawned());
        // The five rightmost of the 13 grid blocks are reserved for bosses.
        var blocks = boss._movementController.occupiedBlocks.Select(b => b.blockPosition).ToArray();
        Assert.Equal(4, blocks.Length);
        Assert.All(blocks, b => Assert.InRange(b, 8, 12));
        Assert.True(boss.isInReserve);
        Engine.RunFrames(300);
        var others = WaterPool.Cast<Transform>().Select(t => t.GetComponent<ShipMain>()).Where(s => s != boss && !s.IsOnScrapAlready).ToArray();
        Assert.NotEmpty(others);

        // Its guns are its special weapons: with all of them shot off the boss goes down.
        foreach (var gun in boss.GetComponentsInChildren<BossCannonComponent>()) gun.DealDamageOnCannonPart(1000f);
        Engine.RunFrames(180);
        Assert.True(boss.IsOnScrapAlready);
        Assert.True(GlobalLogic.Instance.IsBossKilled());
        // Level_10's boss wave has ifBossDieKillAll: every other ship goes down with it and the level is won.
        Assert.All(others, s => Assert.True(s.IsOnScrapAlready));
        LetTheBonusBirdLeave();
        Assert.True(Refs.scenarioSpawner.IsLevelPassed());
        Assert.True(LevelManager.Instance.GetLevelPassed(10));
    }

    [Fact]
    public void WaterShipsHoldSeparateGridRunsAndFreeThemWhenTheySink()
    {
        StartLevel(6);
        Engine.RunFrames(600);
        var a = SpawnWaterShip("Ship_3B_Water");
        var b = SpawnWaterShip("Ship_2B_Water");
        Engine.RunFrames(2);
        var blocksA = a._movementController.occupiedBlocks.Select(x => x.blockPosition).ToArray();
        var blocksB = b._movementController.occupiedBlocks.Select(x => x.blockPosition).ToArray();
        // A block's id is its place in the row; each ship holds a run as long as the ship, apart from the other.
        Assert.Equal(Enumerable.Range(blocksA[0], 3), blocksA);
        Assert.Equal(Enumerable.Range(blocksB[0], 2), blocksB);
        Assert.Empty(blocksA.Intersect(blocksB));
        Assert.Equal(Refs.shipSpawnerManager.gridBuilder.spawnedPositions[blocksA[0]], a._movementController.position);

        for (int i = 0; i < 5 && !a.IsOnScrapAlready; i++) HitWithStone(Hull(a));
        Engine.RunFrames(2);
        Assert.True(a.IsOnScrapAlready);
        Assert.All(blocksA, id => Assert.False(Refs.shipSpawnerManager.gridBuilder.spawnedPositions[id].GetComponent<GridBlock>().toggled));
        Assert.All(blocksB, id => Assert.True(Refs.shipSpawnerManager.gridBuilder.spawnedPositions[id].GetComponent<GridBlock>().toggled));
    }

    [Fact]
    public void ABossComesEvenWhenShipsHoldItsReservedSlots()
    {
        StartLevel(6);
        Engine.RunFrames(600);
        var spawner = Refs.shipSpawnerManager;
        // Ordinary ships fill the row, reserved blocks included, until no five free blocks are left in a row.
        for (int i = 0; i < 10 && spawner.HasSpaceForShip("Ship_5B_Water_Boss3"); i++) SpawnWaterShip("Ship_1B_Water");
        Assert.False(spawner.HasSpaceForShip("Ship_5B_Water_Boss3"));
        Assert.Contains(spawner.gridBuilder.spawnedPositions, b => b.GetComponent<GridBlock>().reserved && b.GetComponent<GridBlock>().toggled);

        // The boss wave's spawn (ScenarioSpawner.SpawnWaterBoss): the boss goes onto the reserved slots all the same.
        spawner.AISpawn(true, "Ship_5B_Water_Boss3");
        var boss = spawner.spawnedShip.GetComponent<DrownShip>();
        Assert.Equal("Ship_5B_Water_Boss3", boss.shipId);
        Assert.Equal(Enumerable.Range(8, 5), boss._movementController.occupiedBlocks.Select(b => b.blockPosition));
    }

    // ---- ships ----

    [Fact]
    public void StonesBreakAShipPartByPartUntilItSinksForItsPrize()
    {
        StartLevel(2);
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_2B_Water");
        Assert.NotNull(ship);
        Engine.RunFrames(5);
        float coins = Money;
        var hull = Hull(ship);
        var deck = ship._shipModules.GetModule(ShipModule.ModulePart.Left).Parts.First(p => p.shipPart == ShipPartType.Light);

        HitWithStone(deck);
        Engine.RunFrames(2);
        Assert.True(deck.died);
        Assert.False(ship.isDrowning);

        HitWithStone(hull);
        Engine.RunFrames(2);
        Assert.True(hull.health < hull.maxHealth);
        Assert.False(ship.isDrowning);

        HitWithStone(hull);
        Engine.RunFrames(2);
        Assert.True(ship.isDrowning);
        Assert.Equal(coins + ship.Properties.destroyShipPrize, Money);
        Assert.Equal(1, Refs.scenarioSpawner.KilledScenarioShips);
        // It sinks for ShipDrownTime, then it is gone.
        Engine.RunFrames((int)(ship.ShipDrownTime * 60) + 10);
        Assert.True(ship == null);
    }

    [Fact]
    public void AWaterShipSailsToItsSlotAndAnchorsThere()
    {
        StartLevel(6);
        Engine.RunFrames(600);
        var ship = SpawnWaterShip("Ship_2B_Water");
        var move = ship._movementController;
        Engine.RunFrames(2);
        Vector2 towardSlot = (Vector2)(move.position.position - ship.transform.position);
        Assert.True(Vector2.Dot(move.rb.velocity, towardSlot) > 0f);
        Assert.False(move.isStationary);

        ArriveAtSlot(ship);
        Assert.True(move.isStationary);
        Assert.True(move.canDestoySafe);
        Assert.Equal(Vector2.zero, move.rb.velocity);
    }

    [Fact]
    public void AFlyingShipWhoseBalloonBurstsFallsAndPays()
    {
        StartLevel(4);
        Engine.RunFrames(600);
        Type("kill_All_Spawned_Ships");
        // Level_4's second wave: two Ship_1B_Flying.
        var ship = WaitForShip<FlyingShip>(AirPool, "Ship_1B_Flying");
        Assert.NotNull(ship);
        // It flies to its spot in the air box: the physics step carries it there.
        Engine.RunFrames(2);
        Assert.NotEqual(Vector2.zero, ship.GetComponent<Rigidbody2D>().velocity);
        ship.transform.position = ship.moveToPos;
        Engine.RunFrames(2);
        Assert.Equal(Vector2.zero, ship.GetComponent<Rigidbody2D>().velocity);
        float coins = Money;

        var balloon = ship._shipModules.GetModule(ShipModule.ModulePart.Center).Parts.First(p => p.shipPart == ShipPartType.Parus);
        HitWithStone(balloon);
        Engine.RunFrames(2);
        Assert.True(balloon.died);
        Assert.True(ship.bEndGame);
        Engine.RunFrames(120);
        Assert.True(ship.IsOnScrapAlready);
        Assert.Equal(coins + ship.Properties.destroyShipPrize, Money);
        Engine.RunFrames((int)(ship.floatingTimeValues * 60));
        Assert.True(ship == null);
    }

    [Fact]
    public void ASinkingKamikazeBoatsBombSinksItsNeighbour()
    {
        StartLevel(6);
        Engine.RunFrames(600);
        var boat = SpawnWaterShip("Ship_1B_Water_KamikadzeRower");
        var neighbour = SpawnWaterShip("Ship_1B_Water");
        Engine.RunFrames(2);
        neighbour.transform.position = boat.transform.position + new Vector3(2f, 0f, 0f);

        HitWithStone(Hull(boat));
        HitWithStone(Hull(boat));
        Engine.RunFrames(12);
        Assert.True(boat.GetComponent<KamikadzeShip>()._bomb.isExploded);
        Assert.True(neighbour.IsOnScrapAlready);
    }

    [Fact]
    public void ASubmarineRisesToItsSlotAndSinksOnceItsGunIsLost()
    {
        StartLevel(6);
        Engine.RunFrames(600);
        var sub = SpawnWaterShip("Submarine_1B_Water");
        var move = sub._movementController;
        var slot = Refs.shipSpawnerManager.gridBuilder.spawnedPositions[move.occupiedBlocks[0].blockPosition];
        // It comes up from the depth to a point 2.5 under its slot, and dives to a point 10 below that.
        Assert.Equal(-30f, sub.transform.position.y);
        Assert.Equal(slot, move.position);
        Assert.Equal(-17f - 2.5f, move.position.position.y, 3);
        Assert.Equal(-17f - 12.5f, move.submarineDrownPosition.transform.position.y, 3);
        ArriveAtSlot(sub);
        float coins = Money;

        var gun = sub.GetComponentInChildren<BigCannonLogic>();
        gun.DealDamage(1000f);
        Assert.True(gun.cannonierLogic.isDead);
        Engine.RunFrames(120);
        Assert.True(move.isMovingToDrownPoint);
        Assert.Equal(coins + sub.Properties.destroyShipPrize, Money);
    }

    [Fact]
    public void AShipBelowTheBottomWallIsDestroyedAndCounted()
    {
        StartLevel(2);
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_2B_Water");
        Engine.RunFrames(5);
        ship.transform.position = new Vector3(ship.transform.position.x, -45f, 0f);
        Engine.RunFrames(2);
        Assert.True(ship == null);
        Assert.Equal(1, Refs.scenarioSpawner.KilledScenarioShips);
    }

    // ---- enemy weapons and boarders ----

    [Fact]
    public void AnArcherInSightShootsTheCatapultsCrew()
    {
        StartLevel(2);
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_2B_Water");
        Engine.RunFrames(5);
        ArriveAtSlot(ship);
        var archer = ship.GetComponentInChildren<EnemyAimingD>();
        var crew = GlobalLogic.Instance.m_catapult.m_charOnCatapult[0];
        Engine.RunFrames(600);
        Assert.Empty(Object.FindObjectsOfType<ArrowLogic>());

        // It starts aiming once its body has come out past the right wall (the trigger exit the engine reports).
        var wall = Refs.walls.First(w => w.wallType == BlockWall.WallType.Right);
        wall.gameObject.SendMessage("OnTriggerExit2D", archer.GetComponent<CharacterLogic>().mComponentParts[1].GetComponent<Collider2D>());
        Engine.RunFrames(600);
        var arrow = Object.FindObjectsOfType<ArrowLogic>().FirstOrDefault();
        Assert.NotNull(arrow);
        Assert.Equal(Side.AI, arrow.arrowSide);
        Assert.True(arrow.rb2d.velocity.x < 0f);

        // The arrow reaches the crew: without a helmet a stickman dies of it, and with him the round.
        arrow.SendMessage("OnTriggerEnter2D", crew.mComponentParts.First(p => p.ItsBodyPart).GetComponent<Collider2D>());
        Assert.True(arrow.ArrowHited);
        Assert.True(crew.isDead);
    }

    [Fact]
    public void AnArrowWoundsAnUpgradedCatapult()
    {
        StartLevel(2, () => { SkipTutorial(); NewDataController.Instance.UpgradeCurrentCatapult(); });
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_2B_Water");
        Engine.RunFrames(5);
        var archer = ship.GetComponentInChildren<EnemyAimingD>();
        var body = Catapult.catapult.GetComponent<Collider2D>();

        // The archer's arrow, as he looses it, reaching the catapult fast enough to break its 100 health.
        var arrow = Object.Instantiate(archer.currentArrow, body.transform.position, Quaternion.identity).GetComponent<ArrowLogic>();
        Engine.RunFrames(1);
        arrow.rb2d.velocity = new Vector2(-120f, -5f);
        arrow.SendMessage("OnTriggerEnter2D", body);
        Assert.True(arrow.ArrowHited);
        Assert.True(Catapult.m_catapultDead);
    }

    [Fact]
    public void ShipGunsFireShellsAndAMortarShipSinksWhenItsMortarIsShotOff()
    {
        StartLevel(6);
        Engine.RunFrames(600);
        var ship = SpawnWaterShip("Ship_3B_Water_Mortier_1");
        ArriveAtSlot(ship);
        var mortar = ship.GetComponentInChildren<BigCannonLogic>();
        Assert.Equal(new CannonMain[] { mortar }, ship.SpecialWeaponSpawns);
        Engine.RunFrames(60 * 10);
        var shell = Object.FindObjectsOfType<ProjectileBomb>().FirstOrDefault(b => b.projectileSide == Side.AI && b.isShot);
        Assert.NotNull(shell);
        Assert.True(shell.GetRigidbody().velocity.x < 0f);

        mortar.DealDamage(mortar.cannonHealth);
        Assert.True(mortar.cannonPartsConstructive);
        Engine.RunFrames(150);
        Assert.True(ship.IsOnScrapAlready);
    }

    [Fact]
    public void AWarriorLeavesHisAnchoredShipSwimsToTheTowerAndBreaksTheDoor()
    {
        StartLevel(5);
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_3B_Water");
        Engine.RunFrames(20);
        var warrior = ship.GetComponentInChildren<EnemyMeleeAttack>().GetComponent<StickmanAnimationController>();
        int crew = ship.NumberOfEnemiesOnShip;
        Assert.False(warrior.mJumpStarted);

        // Once the ship anchors at its slot, its warriors decide to jump.
        ArriveAtSlot(ship);
        Assert.True(warrior.mJumpStarted);
        Assert.Equal(crew - 1, ship.NumberOfEnemiesOnShip);

        // The sea's trigger meets his body: he swims for the tower.
        warrior.OnHitWater();
        Engine.RunFrames(3);
        var swim = warrior.GetComponent<StickmanSwimController>();
        Assert.True(swim.isSwimming);
        Assert.Equal(Refs.swimToTowerPoint, swim.target);
        Assert.Equal(Refs.m_backgroundPool, warrior.transform.parent.parent);
        Assert.True(swim.body.velocity.x < 0f);
        warrior.transform.position = swim.target.position;
        Engine.RunFrames(2);
        Assert.True(swim.hasArrived);
        Assert.True(warrior.mAnimator.GetBool(AnimationsNames.StepTwoCharFinished));

        // From here his animation clips drive him; their events reach him as the engine sends them.
        var tower = UpgradesControl.Instance.currentTower;
        warrior.gameObject.SendMessage("MoveWarriorToSpikeOrDoor");
        Assert.True(warrior.mAnimator.GetBool(AnimationsNames.GoToDoor));
        float door = tower.currentDoorHealth;
        warrior.gameObject.SendMessage("OnWorriorAttack");
        Assert.Equal(door - 1f, tower.currentDoorHealth);
        for (int i = 0; i < door; i++) warrior.gameObject.SendMessage("OnWorriorAttack");
        Assert.True(tower.towerDoorDestroyed);

        warrior.gameObject.SendMessage("MoveOnDoorOrInTower");
        Assert.True(warrior.mStMainLogic.mIsInsideTower);
        Engine.RunFrames(60 * 4);
        Assert.Equal(warrior.mStMainLogic, tower.characterInTower);
        Assert.True(warrior.mEnemyMeleeAttack.isOnTower);
        Assert.Equal(Refs.mWeaponRef.position, warrior.transform.position);
    }

    [Fact]
    public void AWarriorHewsAtAStandingSpikeWallAndAtTheDoorOnlyOnceItIsDown()
    {
        StartLevel(5, () => { SkipTutorial(); NewDataController.Instance.SetUpgradesState(0, 1); });
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_3B_Water");
        Engine.RunFrames(20);
        var warrior = ship.GetComponentInChildren<EnemyMeleeAttack>().gameObject;
        var wall = UpgradesControl.Instance.currentSpikeWall;
        var tower = UpgradesControl.Instance.currentTower;
        float health = wall.m_health, door = tower.currentDoorHealth;

        warrior.SendMessage("MoveWarriorToSpikeOrDoor");
        warrior.SendMessage("OnWorriorAttack");
        Assert.Equal(health - 1f, wall.m_health);
        Assert.Equal(door, tower.currentDoorHealth);

        Type("kill_spikeWall");
        warrior.SendMessage("MoveWarriorToSpikeOrDoor");
        warrior.SendMessage("OnWorriorAttack");
        Assert.Equal(door - 1f, tower.currentDoorHealth);
    }

    [Fact]
    public void AShotPastASmallBoatScaresItsRowerOverboard()
    {
        StartLevel(2);
        var ship = WaitForShip<DrownShip>(WaterPool, "Ship_1B_Water");
        Engine.RunFrames(5);
        var rower = ship.enemies.Select(e => e.characterLogic).First(c => c.animationController.mCurrentAnimation == StickmanAnimationController.Animations.Rower);
        int crew = ship.NumberOfEnemiesOnShip;

        var stone = ProjectileControl.Instance.GetProjectile(0);
        stone.Shoot();
        rower.animationController.mScareTriggerControl.gameObject.SendMessage("OnTriggerEnter2D", stone.GetComponent<Collider2D>());
        Assert.True(rower.animationController.mJumpStarted);
        Assert.Equal(crew - 1, ship.NumberOfEnemiesOnShip);
        Assert.True(ship._movementController.isStationary);
        Assert.Equal(Refs.m_backgroundPool, rower.transform.parent);

        // The tester's console kills the stickmen that have left their ships.
        Type("kill_unparented_stickmans");
        Assert.True(rower.isDead);
    }

    // ---- endless mode ----

    [Fact]
    public void EndlessModeDrawsEachScenarioFromTheScoresSegment_ABossSegmentPlaysItsBossWave()
    {
        StartEndless();
        var endless = Refs.endlessSpawner;
        Assert.True(endless.enabled);
        Assert.False(Refs.scenarioSpawner.enabled);
        // No points yet: the first segment, which plays scenario 0 or 1, one wave.
        Assert.Equal(0, endless.currentBalance.segmentIndex);
        Assert.InRange(endless.scenarioIndex, 0, 1);
        Engine.RunFrames(60 * 8);
        Assert.True(WaterPool.childCount + AirPool.childCount > 0);

        // A scenario played out, the next is drawn from the segment the score has reached: ten kills make the second.
        KillScenariosUntilSegment(endless, 1);
        Assert.InRange(InitController.Instance.GetPoint(), 10, 24);
        Assert.InRange(endless.scenarioIndex, 0, 3);

        KillScenariosUntilSegment(endless, 2);
        // The third segment (score 25 to 40) has a boss: its boss level, cut down to the boss wave alone.
        Assert.Equal(6, endless.scenarioIndex);
        Assert.Single(endless.waveData);
        Assert.True(endless.isBossWave);
        var boss = WaitForShip<DrownShip>(WaterPool, "Ship_4B_Water_Boss1");
        Assert.NotNull(boss);
        Engine.RunFrames(300);
        var others = WaterPool.Cast<Transform>().Select(t => t.GetComponent<ShipMain>()).Where(x => x != boss && !x.IsOnScrapAlready).ToArray();
        int points = InitController.Instance.GetPoint();

        // The tester's console: kill the bosses on screen.
        Type("kill_boss_only");
        Assert.True(boss.IsOnScrapAlready);
        // The boss wave ends with its boss: the ships still afloat go down, and with the segment's boss beaten the next
        // scenario is a level of the segment without its boss wave.
        Assert.All(others, x => Assert.True(x.IsOnScrapAlready));
        Assert.True(InitController.Instance.GetPoint() >= points + 1 + others.Length);
        Assert.True(endless.currentBalance.bossKilled);
        Assert.True(endless.isScenarioRunning);
        Assert.False(endless.isBossWave);
        Assert.False(GlobalLogic.Instance.IsBossSpawned());
        Engine.RunFrames(60 * 10);
        Assert.DoesNotContain(WaterPool.Cast<Transform>(), t => t.GetComponent<ShipMain>().IsBossShip && !t.GetComponent<ShipMain>().IsOnScrapAlready);
    }

    void KillScenariosUntilSegment(EndlessSpawner endless, int segment)
    {
        for (int i = 0; i < 60 && endless.currentBalance.segmentIndex < segment; i++)
        {
            Type("kill_All_Spawned_Ships");
            Engine.RunFrames(60 * 8);
        }
        Assert.Equal(segment, endless.currentBalance.segmentIndex);
    }
}
