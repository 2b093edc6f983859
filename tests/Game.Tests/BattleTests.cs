using Logic;
using UnityEngine;
using Xunit;

// Battles started the game's way: boot, the menu, then a campaign level from the map (opened by
// the tester console's set_currentLevel).
public abstract class BattleTest : GameTest
{
    // inMenu: what the player did at the menu before (bought, equipped, skipped the tutorial...).
    protected void StartLevel(int level = 1, System.Action inMenu = null)
    {
        ToMenu();
        inMenu?.Invoke();
        if (level > 1) Type("set_currentLevel " + level);
        Type("tap CampaignButton");
        Type("tap Level_" + level);
        WaitForScene("GameScene");
        Engine.RunFrames(2);
    }

    protected static CatapultLogic Catapult => GlobalLogic.Instance.m_catapult;
    protected static TowerLogic Tower => UpgradesControl.Instance.currentTower;
    protected static GameMenuControl Menu => GameMenuControl.Instance;
    protected static float Money => NewDataController.Instance.GetMoney();

    protected static TowerComponent TowerPart(string name) => System.Array.Find(Tower.allParts, part => part.name == name);

    // A contact as the engine reports it: the scripts of both objects hear of the other, as a trigger when either
    // collider is one, else as a collision at the midpoint with the given relative velocity; disabled colliders and
    // inactive objects touch nothing.
    protected static void Touch(Collider2D a, Collider2D b, Vector2 relativeVelocity = default)
    {
        if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) return;
        if (a.isTrigger || b.isTrigger)
        {
            a.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
            return;
        }
        var contact = new ContactPoint2D { point = (a.transform.position + b.transform.position) * 0.5f };
        a.SendMessage("OnCollisionEnter2D", new Collision2D(b, relativeVelocity, contact), SendMessageOptions.DontRequireReceiver);
        b.SendMessage("OnCollisionEnter2D", new Collision2D(a, -relativeVelocity, contact), SendMessageOptions.DontRequireReceiver);
    }

    // A shot from an enemy cannon, as BigCannonLogic makes one: a catalogue projectile lent by the battle shop.
    protected static Projectile EnemyShot(int catalogueIndex, Vector3 position)
    {
        GameObject go = IngameShop.Instance.BorrowProjectile(catalogueIndex, false);
        go.transform.position = position;
        var shot = go.GetComponent<Projectile>();
        shot.InitEnemyProjectile(true, 5);
        return shot;
    }

    // A bonus bird in flight (they come at random times) puts a win off until it has flown out past a side wall; no
    // physics runs here, so the wall's contact is sent as the engine would send it.
    protected static void LetTheBonusBirdLeave()
    {
        BirdBonusLogic bird = GlobalLogic.Instance.m_bonusBird;
        if (bird == null) return;
        BlockWall left = System.Array.Find(ReferencesHolder.instance.walls, w => w.wallType == BlockWall.WallType.Left);
        Touch(bird.GetComponent<Collider2D>(), left.GetComponent<Collider2D>());
        Engine.RunFrames(2);
    }

    // Aims and throws as a player does: a finger pressed, dragged power / 12 of half the screen's height away, lifted.
    protected void Throw(int power)
    {
        Type("press 900 500");
        Type("press " + (900 - power * 45) + " 500");
        Type("release");
    }

    // One of the catalogue's projectiles bought and equipped, taken from the first weapon slot and thrown.
    protected Projectile ThrowEquipped(int catalogueIndex)
    {
        ProjectileControl.Instance.BuyProjectile(catalogueIndex, 1);
        ProjectileControl.Instance.EquipProjectile(catalogueIndex);
        Type("tap WeaponSlot1");
        Projectile shot = Catapult.m_loadedProjectile;
        Throw(6);
        return shot;
    }

    // A ship's first breakable part (its deck).
    protected static Collider2D Deck(ShipMain ship) => ship.GetComponentsInChildren<ShipScrap>()[0].GetComponent<Collider2D>();

    // The first ship of the level's wave.
    protected static ShipMain FirstShip()
    {
        Transform pool = ReferencesHolder.instance.shipSpawnerManager.spawnPointMove;
        for (int i = 0; i < 600 && pool.childCount == 0; i++) Engine.RunFrame();
        return pool.GetChild(0).GetComponent<ShipMain>();
    }
}

public class BattleTests : BattleTest
{
    [Fact]
    public void DraggingThePointerAimsAndReleasingThrowsTheShotAlongItsFlight()
    {
        StartLevel();
        Projectile shot = Catapult.m_loadedProjectile;

        Type("press 900 500");
        Type("press 540 500");
        Assert.Equal(8f, Catapult.m_power, 3);
        Assert.False(shot.isShot);
        Type("release");

        Assert.True(shot.isShot);
        Assert.Null(shot.transform.parent);
        Rigidbody2D body = shot.GetRigidbody();
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        // Power 8 gives the player's direction (20, 12.8) times 5 + 7 * 1.82 for a body of mass 10, less what gravity
        // took from the upward speed in the whole fixed steps since.
        Assert.Equal(20f * 17.74f / 10f, body.velocity.x, 3);
        float steps = (12.8f * 17.74f / 10f - body.velocity.y) / (9.81f * body.gravityScale * Time.fixedDeltaTime);
        Assert.InRange(steps, 1f, 30f);
        Assert.Equal(Mathf.Round(steps), steps, 2);
        Vector2 from = shot.transform.position;
        Type("frames 30");
        Assert.Equal(from.x + 20f * 17.74f / 10f * 0.5f, shot.transform.position.x, 2);
        Assert.NotNull(Catapult.m_loadedProjectile);
        Assert.NotSame(shot, Catapult.m_loadedProjectile);
    }

    [Fact]
    public void StonesMeetingAHullBreakItAndSinkTheShipForItsPrize()
    {
        StartLevel();
        ShipMain ship = FirstShip();
        ShipScrap hull = System.Array.Find(ship.GetComponentsInChildren<ShipScrap>(), part => part.name == "Hull");
        float before = Money;

        Throw(8);
        Type("frames 30");
        Type("contact Stone(Clone) " + ship.name + "/ModuleCenter/Hull");
        Assert.True(hull.health < hull.maxHealth);
        Assert.False(ship.IsOnScrapAlready);
        Throw(8);
        Type("frames 30");
        Type("contact Stone(Clone) " + ship.name + "/ModuleCenter/Hull");

        Assert.True(ship.IsOnScrapAlready);
        Assert.True(Money > before);
        Assert.Equal("+" + (Money - before), Menu.coinsPopupText.text);
    }

    [Fact]
    public void WeaponSlotThrowsTheEquippedProjectileWhileAnyAreLeft()
    {
        StartLevel();

        Projectile bomb = ThrowEquipped(2);

        Assert.IsType<ProjectileBomb>(bomb);
        Assert.True(bomb.isShot);
        Assert.Equal(0, ProjectileControl.Instance.GetProjectileCount(2));
        Type("frames 5");
        Assert.IsType<ProjectileStone>(Catapult.m_loadedProjectile);
    }

    [Fact]
    public void BombExplodesOnContactAndKillsTheCrewInItsBlast()
    {
        StartLevel();
        ShipMain ship = FirstShip();
        Projectile bomb = ThrowEquipped(2);

        Collider2D deck = Deck(ship);
        bomb.transform.position = deck.transform.position + Vector3.up * 0.5f;
        Touch(bomb.GetComponent<Collider2D>(), deck, new Vector2(10f, -5f));
        Engine.RunFrame();

        Assert.True(bomb.isExploded);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.All(ship.GetComponentsInChildren<CharacterLogic>(), man => Assert.True(man.isDead));
    }

    [Fact]
    public void BombFallingIntoTheSeaSinksWithoutExploding()
    {
        StartLevel();
        Projectile bomb = ThrowEquipped(2);
        float speed = bomb.GetRigidbody().velocity.magnitude;

        Touch(bomb.GetComponent<Collider2D>(), ReferencesHolder.instance.waterChanger.GetCurrentWater().col);

        Assert.True(bomb.isHarmless);
        Assert.Equal(speed * 0.25f, bomb.GetRigidbody().velocity.magnitude, 3);
        Type("frames 120");
        Assert.False(bomb.isExploded);
        Assert.False(bomb.gameObject.activeSelf);
    }

    [Fact]
    public void SplitShotFansItsPartsOutPastTheTopOfItsArc()
    {
        StartLevel();
        var shot = (ProjectileShoot)ThrowEquipped(5);
        ProjectileShootPart[] parts = shot.parts;
        Assert.All(parts, part => Assert.False(part.gameObject.activeSelf));

        float speed = shot.GetRigidbody().velocity.x;

        // Past the top of the arc, as gravity turns the flight downwards.
        for (int i = 0; i < 120 && shot != null; i++) Type("frames 1");

        Assert.All(parts, part =>
        {
            Assert.True(part.gameObject.activeSelf);
            Assert.Null(part.transform.parent);
            Assert.Equal(ProjectileKind.ShootPart, part.projectileKind);
            Assert.Equal(shot.damage / 3f, part.damage);
            Assert.True(part.GetComponent<Rigidbody2D>().velocity.x > speed);
        });
        Assert.True(shot == null);
    }

    [Fact]
    public void FireStoneBurstsIntoDebrisThatSetsEnemiesAlight()
    {
        StartLevel();
        ShipMain ship = FirstShip();
        Projectile stone = ThrowEquipped(9);

        Collider2D deck = Deck(ship);
        stone.transform.position = deck.transform.position;
        Touch(stone.GetComponent<Collider2D>(), deck, new Vector2(10f, -5f));
        FireDebris[] debris = Object.FindObjectsOfType<FireDebris>();
        Assert.Equal(3, debris.Length);
        Assert.False(stone.gameObject.activeSelf);

        CharacterLogic rower = ship.GetComponentsInChildren<CharacterLogic>()[0];
        Touch(debris[0].GetComponent<Collider2D>(), rower.GetComponentInChildren<CharacterPart>().GetComponent<Collider2D>());
        Assert.True(rower.isFire);
        Type("frames 120");
        Assert.True(rower.isDead);
    }

    [Fact]
    public void AcidBarrelPoisonsTheCrewItSplashesWithoutSettingThemAlight()
    {
        StartLevel();
        ShipMain ship = FirstShip();
        Projectile barrel = ThrowEquipped(8);
        Collider2D deck = Deck(ship);
        barrel.transform.position = deck.transform.position;
        Touch(barrel.GetComponent<Collider2D>(), deck, new Vector2(10f, -5f));
        AcidParticle[] drops = Object.FindObjectsOfType<AcidParticle>();
        Assert.Equal(5, drops.Length);

        CharacterLogic rower = ship.GetComponentsInChildren<CharacterLogic>()[0];
        Touch(drops[0].GetComponent<Collider2D>(), rower.GetComponentInChildren<CharacterPart>().GetComponent<Collider2D>());
        Type("frames 30");

        Assert.False(rower.isFire);
        Assert.True(rower.health < rower.maxHealth);
    }

    [Fact]
    public void EnemyShotLandingByTheCatapultIsClearedAway()
    {
        StartLevel();
        Collider2D zone = Catapult.GetComponentInChildren<CatapultClearZone>().GetComponent<Collider2D>();
        Projectile shot = EnemyShot(3, zone.transform.position);
        // Landed: the ground holds it up (the stand-in's contacts push nothing).
        shot.GetRigidbody().gravityScale = 0f;

        Touch(shot.GetComponent<Collider2D>(), zone);
        Type("frames 150");
        Assert.True(shot.gameObject.activeSelf);
        Type("frames 90");

        Assert.False(shot.gameObject.activeSelf);
    }

    [Fact]
    public void WinTypedOnTheLineAfterTheLevelStartsPassesIt()
    {
        ToMenu();
        Type("tap CampaignButton");
        Type("tap Level_1");
        Type("win");

        Assert.True(LevelManager.Instance.GetLevelPassed(1));
    }

    [Fact]
    public void ALineThatFailsIsToldAndTheCoinsBeforeItAreKept()
    {
        Boot();
        Type("add_coins 500");
        Type("contact Nowhere LeftWall");
        Assert.Contains("Error: No active object Nowhere", Log);

        Restart();
        Assert.Equal(500f, Money);
    }

    [Fact]
    public void WinningPaysTheLevelsCoinsAndOpensTheNextLevel_BothKeptAfterAQuit()
    {
        StartLevel(1);
        float before = Money;

        Type("win 1");
        Type("frames 120");

        Assert.True(Menu.levelCompletePanel.activeSelf);
        Assert.Equal(2f, Menu.progressBar.maxProgress);
        Assert.True(Menu.progressBar.progress > 0f);
        Assert.True(Money > before);
        Assert.Equal((Money - before).ToString(), Menu.endLevelCoinsText.text);
        Assert.True(LevelManager.Instance.GetLevelPassed(1));
        float earned = Money;

        Restart();

        Assert.Equal(earned, Money);
        Assert.NotEqual(MapLevel.LevelState.Locked, LevelManager.Instance.levels[1].levelState);
    }

    [Fact]
    public void ReviveNotTakenInTimeEndsTheLevel()
    {
        StartLevel(1);
        Type("die");
        Type("frames 120");
        Assert.True(Menu.revivePanel.gameObject.activeSelf);

        // Ads are started only through a hidden method name, so no video is loaded: the game says so and keeps the offer.
        Type("tap YesButton");
        Assert.NotNull(Object.FindObjectOfType<PopupMenu>());
        Assert.True(Catapult.m_catapultDead);
        Assert.True(Menu.revivePanel.gameObject.activeSelf);

        Type("frames 660");

        Assert.False(Menu.revivePanel.gameObject.activeSelf);
        Assert.True(Menu.levelFailedPanel.activeSelf);
    }
}
