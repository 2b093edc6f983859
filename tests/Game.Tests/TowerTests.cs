/*
 * Checks how the tower, its catapult and its shield react in battle: which hits hurt the tower's
 * parts, what brings the tower or the catapult down, and what a shot that leaves the play area or
 * a bird hit leads to. Each test starts a level through BattleTest's StartLevel, often with a menu
 * action first. It then either types console commands or makes shots and puts their colliders in
 * contact with the tower's through Touch, and reads health, flags and UI state afterwards.
 */
using Logic;
using UnityEngine;
using Xunit;

// The tower and its defences take damage, heal and fall.
public class TowerTests : BattleTest
{
    [Fact]
    public void BreakingTheCriticalPartBringsTheTowerDownWithItsCrew()
    {
        StartLevel();

        // Destroying the critical part takes down all three tower parts and kills every crewman on
        // the catapult; two seconds later the revive panel shows.
        Type("kill_tower_critPart");

        Assert.True(Tower.towerDestroyed);
        Assert.True(TowerPart("Base").isDestroyed);
        Assert.True(TowerPart("Middle").isDestroyed);
        Assert.True(TowerPart("Top").isDestroyed);
        Assert.All(Catapult.m_charOnCatapult, man => Assert.True(man.isDead));
        Type("frames 120");
        Assert.True(Menu.revivePanel.gameObject.activeSelf);
    }

    [Fact]
    public void AnEnemyShellFliesTowardTheTowerAndHurtsTheCriticalPartItMeets()
    {
        StartLevel(13);
        TowerComponent basePart = TowerPart("Base");
        GameObject shell = null;
        // Waits up to 900 frames, 15 seconds, for the first cannonball; if none appears, shell
        // stays null and reading its Rigidbody2D fails the test.
        for (int i = 0; i < 900 && shell == null; i++)
        {
            Engine.RunFrame();
            shell = GameObject.Find("CannonBall(Clone)");
        }
        Vector2 velocity = shell.GetComponent<Rigidbody2D>().velocity;
        // The shell moves left and upward, each component within 40 units per second.
        Assert.InRange(velocity.x, -40f, 0f);
        Assert.InRange(velocity.y, 0f, 40f);

        Type("contact CannonBall(Clone) Base");

        Assert.True(basePart.health < basePart.maxHealth);
    }

    [Fact]
    public void OnlyEnemyBombsHurtTheTower()
    {
        StartLevel();
        TowerComponent middle = TowerPart("Middle");
        Collider2D target = middle.GetComponent<Collider2D>();
        // The player's own thrown shot explodes on the middle part but leaves its health full; an
        // enemy shot on the same part hurts it.
        Projectile own = ThrowEquipped(2);
        own.transform.position = middle.transform.position;
        Touch(own.GetComponent<Collider2D>(), target, new Vector2(-10f, 0f));
        Assert.True(own.isExploded);
        Assert.Equal(middle.maxHealth, middle.health);

        Projectile enemy = EnemyShot(2, middle.transform.position);
        Touch(enemy.GetComponent<Collider2D>(), target, new Vector2(10f, 0f));

        Assert.True(enemy.isExploded);
        Assert.True(middle.health < middle.maxHealth);
    }

    [Fact]
    public void SlowEnemyStonesLeaveTheTowerWhole()
    {
        StartLevel();
        TowerComponent top = TowerPart("Top");
        var slow = (ProjectileStone)EnemyShot(3, top.transform.position);
        // A slow stone, about 4.2 units per second, leaves the top part at full health; a fast
        // one, about 20.6, damages it.
        slow.GetRigidbody().velocity = new Vector2(-3f, -3f);
        Touch(slow.circleCollider, top.GetComponent<Collider2D>());
        Assert.Equal(top.maxHealth, top.health);
        Engine.RunFrame();

        var fast = (ProjectileStone)EnemyShot(3, top.transform.position);
        fast.GetRigidbody().velocity = new Vector2(-20f, -5f);
        Touch(fast.circleCollider, top.GetComponent<Collider2D>());

        Assert.True(top.health < top.maxHealth);
    }

    [Fact]
    public void ShieldRaisedByItsButtonStopsEnemyShots()
    {
        // The shield type is set in the menu before the level loads.
        StartLevel(1, () => NewDataController.Instance.SetCurrentShield((int)ShieldType.FullDestroy));
        PvEShield shield = Object.FindObjectOfType<PvEShield>();
        Projectile early = EnemyShot(3, shield.transform.position);
        Touch(early.GetComponent<Collider2D>(), shield.GetComponent<Collider2D>());
        // Before the shield button is tapped, an enemy shot touching the shield stays active.
        Assert.True(early.gameObject.activeSelf);

        Type("tap ShieldButton");
        Projectile late = EnemyShot(3, shield.transform.position);
        Touch(late.GetComponent<Collider2D>(), shield.GetComponent<Collider2D>());

        Assert.False(late.gameObject.activeSelf);
    }

    [Fact]
    public void ShootingDownTheBirdPaysTheBattleBonus()
    {
        // Right-hand controls: there the game's bird flies across the battle (BirdBonusLogic.Init).
        StartLevel(1, () => { Type("tap SettingsButton"); Type("tap ControlHandButton"); });
        float before = Money;
        Type("press 900 500");
        Type("press 540 500");
        // The game sends the bird at a random time within the balance's raven interval; a second later it is in view.
        for (int i = 0; i < 3700 && GlobalLogic.Instance.m_bonusBird == null; i++) Engine.RunFrame();
        BirdBonusLogic bird = GlobalLogic.Instance.m_bonusBird;
        Type("frames 60");
        Type("release");
        Type("frames 30");
        Type("contact Stone(Clone) " + bird.name);

        // Unity's == reports a destroyed object as null, so this checks the bird was destroyed by
        // the stone.
        Assert.True(bird == null);
        // The hit pays exactly the balance's bird bonus and shows it as "+" and that amount in the
        // coins popup.
        Assert.Equal(before + GameBalance.data.INGAME_BIRD_BONUS_COINS, Money);
        Assert.Equal("+" + GameBalance.data.INGAME_BIRD_BONUS_COINS, Menu.coinsPopupText.text);
    }

    [Fact]
    public void ShotsLeavingThePlayAreaGoBackToThePool()
    {
        StartLevel();
        // Captured before the throw, because the catapult's loaded projectile changes once this
        // one is thrown.
        Projectile stone = Catapult.m_loadedProjectile;
        Throw(8);
        BlockWall right = System.Array.Find(ReferencesHolder.instance.walls, w => w.wallType == BlockWall.WallType.Right);

        Touch(stone.GetComponent<Collider2D>(), right.GetComponent<Collider2D>());
        Type("frames 60");

        // A second after touching the right wall, the stone is inactive and back under
        // ProjectileControl's transform.
        Assert.False(stone.gameObject.activeSelf);
        Assert.Same(ProjectileControl.Instance.transform, stone.transform.parent);
    }

    [Fact]
    public void CatapultFallingOntoTheShoreBlowsUp()
    {
        StartLevel();

        // Contact between the catapult and the ground collider, with a velocity of 8 units per
        // second downward, kills the catapult; two seconds later the revive panel shows.
        Touch(Catapult.catapult.GetComponent<Collider2D>(), ReferencesHolder.instance.groundCollider, new Vector2(0f, -8f));

        Assert.True(Catapult.m_catapultDead);
        Type("frames 120");
        Assert.True(Menu.revivePanel.gameObject.activeSelf);
    }
}
