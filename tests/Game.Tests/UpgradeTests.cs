/*
 * Tests that upgrade levels set while a level loads show up and act in the battle. Each test calls
 * StartWithUpgrades, which hands StartLevel a callback that writes the three upgrade states. It
 * then reads the resulting objects through the UpgradesControl, GlobalLogic and IngameShop
 * singletons, and drives play with Touch contacts or Type commands.
 */
using Logic;
using UnityEngine;
using Xunit;

// The battle upgrades bought in the shop: spike wall, water mines, a stronger tower; and the tower's resin.
public class UpgradeTests : BattleTest
{
    // Buys the upgrades at the given levels in the menu (spike wall, water mines, tower) and starts level n.
    void StartWithUpgrades(int spikeWall, int waterMines, int tower, int level = 1)
    {
        StartLevel(level, () =>
        {
            // Slots 0, 1 and 2 take the spike wall, water mine and tower levels in that order.
            NewDataController.Instance.SetUpgradesState(0, spikeWall);
            NewDataController.Instance.SetUpgradesState(1, waterMines);
            NewDataController.Instance.SetUpgradesState(2, tower);
        });
    }

    [Fact]
    public void BoughtUpgradesStandInTheBattle()
    {
        StartWithUpgrades(2, 2, 1);

        UpgradeSpikeWall wall = UpgradesControl.Instance.currentSpikeWall;
        // Spike wall level 2 is checked against spikeWallHealths[1], so the health table is
        // indexed by level minus one.
        Assert.Equal(UpgradesControl.Instance.spikeWallHealths[1], wall.m_maxHealth);
        Assert.Same(GlobalLogic.Instance.spikeWallParent, wall.transform.parent);
        // Water mine level 2 is expected to spawn two mines, with slot 1 filled and slot 2 left
        // empty.
        Assert.Equal(2, UpgradesControl.Instance.spawnedWaterMines.Count);
        Assert.Equal(1, GlobalLogic.Instance.waterMineSlots.GetChild(1).childCount);
        Assert.Equal(0, GlobalLogic.Instance.waterMineSlots.GetChild(2).childCount);
        // Tower level 1 is expected to give the tower base stone protection.
        Assert.Equal(GameMaterials.Stone, TowerPart("Base").protectionMaterial);
        Assert.Same(Tower, Catapult.GetComponentInParent<TowerLogic>());

        Type("kill_spikeWall");
        Assert.True(wall.m_isDestroyed);
    }

    [Fact]
    public void OnlyAnEnemyBlastBreaksTheSpikeWall()
    {
        StartWithUpgrades(1, 0, 0);
        UpgradeSpikeWall wall = UpgradesControl.Instance.currentSpikeWall;
        Collider2D spikes = wall.m_spriteObject.GetComponent<Collider2D>();
        Projectile own = ThrowEquipped(2);
        own.transform.position = spikes.transform.position;
        // The player's own projectile hits the spikes first, and the wall must still be standing
        // afterwards.
        Touch(own.GetComponent<Collider2D>(), spikes, new Vector2(5f, -5f));
        Assert.False(wall.m_isDestroyed);

        Projectile enemy = EnemyShot(2, spikes.transform.position);
        Touch(enemy.GetComponent<Collider2D>(), spikes, new Vector2(-5f, -5f));

        Assert.True(wall.m_isDestroyed);
        // When the wall breaks, its sprite object is expected to be hidden and its first spike
        // object to be active.
        Assert.False(wall.m_spriteObject.gameObject.activeSelf);
        Assert.True(wall.m_spikeObjects[0].activeSelf);
    }

    [Fact]
    public void WaterMineGoesOffUnderAShip()
    {
        StartWithUpgrades(0, 1, 0);
        ShipMain ship = FirstShip();
        UpgradeWaterMine mine = UpgradesControl.Instance.spawnedWaterMines[0];
        Collider2D hull = Deck(ship);
        // One unit down places the mine under the hull before the contact.
        mine.transform.position = hull.transform.position + Vector3.down;

        Touch(mine.wtrMnCollider, hull, new Vector2(-2f, 1f));

        Assert.True(mine.GetComponent<ProjectileBomb>().isExploded);
        // Once the mine has exploded, the test expects it to be gone from spawnedWaterMines.
        Assert.Empty(UpgradesControl.Instance.spawnedWaterMines);
        Assert.All(ship.GetComponentsInChildren<CharacterLogic>(), man => Assert.True(man.health < man.maxHealth));
    }

    [Fact]
    public void ResinPouredFromTheTowerBurnsWarriorsAtItsDoor()
    {
        // The resin test starts level 3, while the hidden-slot test below starts level 1.
        StartWithUpgrades(0, 0, 0, 3);
        ShipMain ship = FirstShip();
        CharacterLogic warrior = ship.GetComponentsInChildren<CharacterLogic>()[0];
        warrior.transform.position = Tower.towerDoorCollider.transform.position;

        Type("tap ResinButton");
        Assert.NotNull(Object.FindObjectOfType<TowerResin>());
        // 90 frames give the poured resin time to reach the warrior at the door.
        Type("frames 90");

        Assert.True(warrior.isFire);
        Assert.True(warrior.isDead);
    }

    [Fact]
    public void ResinSlotIsHiddenBeforeWarriorsAppear()
    {
        StartWithUpgrades(0, 0, 0, 1);

        Assert.False(IngameShop.Instance.resinControl.gameObject.activeSelf);
    }
}
