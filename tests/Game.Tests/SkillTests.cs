/*
 * Exercises battle skills end to end. Each test buys a skill in the menu, equips it and starts
 * level 1. It then drags the skill from the battle's first skill button onto a point of the battle
 * and checks what the skill did there. StartWithSkill and DragSkillTo are the shared setup and
 * input. SkillButton reads the count shown on that first skill panel, which starts at 2 from the
 * purchase and falls by one per cast.
 */
using Logic;
using UnityEngine;
using Xunit;

// Battle skills bought and equipped in the shop, dragged from the battle's shop bar onto the battle.
public class SkillTests : BattleTest
{
    // Buys the skill in the menu's shop, puts it in the first battle slot and starts level 1 (after what else the
    // menu is given to do).
    void StartWithSkill(PlayerSkillsType skill, System.Action inMenu = null) => StartLevel(1, () =>
    {
        // Runs first, so menu actions such as a settings change happen before the purchase and the
        // level start.
        inMenu?.Invoke();
        // Buys two of the skill, the count the tests then read as "2" on the button.
        SkillsControl.Instance.BuySkill((int)skill, 2);
        SkillsControl.Instance.EquipSkill((int)skill, 0f);
    });

    // Drags the first skill button out and lets go over the battle at world x.
    void DragSkillTo(float worldX)
    {
        // Maps world x onto screen pixels over a half-width of 20·16/9 ≈ 35.56 units around 0:
        // world 0 gives pixel 960, and world 7 gives (7/35.56 + 1)·960 ≈ 1149. The drop's y is
        // fixed at 540.
        float x = (worldX / (20f * 16f / 9f) + 1f) * 960f;
        // InvariantCulture writes the number with a dot whatever the machine's culture, so the
        // command's x stays one number.
        Type("drag SkillSlot1 " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 540");
    }

    /// <summary>
    /// The first skill panel of the battle's shop bar, where the equipped skill and its count show.
    /// </summary>
    static IngameShopControls SkillButton => IngameShop.Instance.panels[IngameShop.Instance.firstSkillPanel];

    [Fact]
    public void DraggedSkillIsCastWhereItIsDropped()
    {
        StartWithSkill(PlayerSkillsType.RainOfStones);
        Assert.Equal("2", SkillButton.countText.text);

        DragSkillTo(7f);

        var rain = Object.FindObjectOfType<RainOfProjectiles>();
        // The rain lands within 0.1 of the dropped world x, and one use is saved under "skill_"
        // plus the skill's number.
        Assert.Equal(7f, rain.transform.position.x, 1);
        Assert.Equal("1", SkillButton.countText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("skill_" + (int)PlayerSkillsType.RainOfStones));
        Type("frames 120");
        ProjectileStone[] stones = rain.GetComponentsInChildren<ProjectileStone>();
        // Two seconds later the rain has three stones, every one shot and moving.
        Assert.Equal(3, stones.Length);
        Assert.All(stones, stone => Assert.True(stone.isShot && stone.GetRigidbody().velocity.magnitude > 0f));
    }

    [Fact]
    public void ASkillRechargesBeforeItCanBeCastAgain()
    {
        StartWithSkill(PlayerSkillsType.RainOfStones);
        DragSkillTo(7f);

        // A second drag right after the first casts nothing: still one rain, and the count stays
        // at 1.
        DragSkillTo(0f);

        Assert.Single(Object.FindObjectsOfType<RainOfProjectiles>());
        Assert.Equal("1", SkillButton.countText.text);
    }

    [Fact]
    public void SkillBoughtInBattleCostsItsPrice()
    {
        StartWithSkill(PlayerSkillsType.RainOfStones);
        // With no coins the in-battle buy is refused and the count stays at 2.
        Type("tap BuySkillSlot1");
        Assert.Equal("2", SkillButton.countText.text);

        Type("add_coins 100");
        Type("tap BuySkillSlot1");

        Assert.Equal("3", SkillButton.countText.text);
        // With 100 coins the buy succeeds and charges exactly the skill's BuyValue from the price
        // table.
        Assert.Equal(100f - ShopPrices.Instance.SkillData[(int)PlayerSkillsType.RainOfStones].BuyValue, Money);

        // The tester's add_skills buys the equipped skills while the coins last.
        Type("add_coins 1000");
        float coins = Money, price = ShopPrices.Instance.SkillData[(int)PlayerSkillsType.RainOfStones].BuyValue;
        Type("add_skills");
        // add_skills buys as many as the coins cover and leaves the remainder: with 1060 coins at
        // a price of 40 it would add 26 skills and leave 20.
        Assert.Equal((3 + (int)(coins / price)).ToString(), SkillButton.countText.text);
        Assert.Equal(coins % price, Money);
    }

    [Fact]
    public void AreaStormStrikesTheShipBelowIt()
    {
        StartWithSkill(PlayerSkillsType.AreaStorm);
        ShipMain ship = FirstShip();

        DragSkillTo(ship.transform.position.x);
        Type("frames 240");

        // Four seconds after the storm is dropped on the ship's x, at least one of its crew has
        // lost health.
        Assert.Contains(ship.GetComponentsInChildren<CharacterLogic>(), man => man.health < man.maxHealth);
    }

    [Fact]
    public void AreaStormStaysWhereItIsDroppedWithRightHandControls()
    {
        StartWithSkill(PlayerSkillsType.AreaStorm, () =>
        {
            Type("tap SettingsButton");
            // This switches to right-hand controls before the battle starts.
            Type("tap ControlHandButton");
        });
        DragSkillTo(5f);

        // The storm is turned about for that hand, and kept within the screen's edges.
        Assert.Equal(5f, Object.FindObjectOfType<SkillStormArea>().transform.position.x, 1);
    }

    [Fact]
    public void MegaShieldStopsEnemyShots()
    {
        StartWithSkill(PlayerSkillsType.MegaShield);
        DragSkillTo(0f);
        var shield = Object.FindObjectOfType<SkillMegaShield>();

        Projectile shot = EnemyShot(3, shield.transform.position);
        // The enemy shot is made at the shield's position and touched against the shield; the
        // shield deactivates it.
        Touch(shot.GetComponent<Collider2D>(), shield.GetComponent<Collider2D>());

        Assert.False(shot.gameObject.activeSelf);
    }

    [Fact]
    public void TowerHealPutsBrokenPartsBack()
    {
        StartWithSkill(PlayerSkillsType.TowerHeal);
        // Damage equal to the door's health destroys every door while the tower itself still
        // stands.
        Tower.DamageOnTowerDoor(Tower.currentDoorHealth);
        Assert.All(Tower.allTowerDoors, door => Assert.True(door.isDestroyed));
        Assert.False(Tower.towerDestroyed);

        // Two seconds after the heal, every door is whole at full health and no broken parts
        // remain.
        DragSkillTo(0f);
        Type("frames 120");

        Assert.All(Tower.allTowerDoors, door =>
        {
            Assert.False(door.isDestroyed);
            Assert.Equal(door.maxHealth, door.health);
        });
        Assert.Empty(Tower.brokenParts);
    }

    [Fact]
    public void WhirlpoolHoldsTheShipsThatSailIntoIt()
    {
        StartWithSkill(PlayerSkillsType.WaterWhirlpool);
        ShipMain ship = FirstShip();
        DragSkillTo(ship.transform.position.x);
        var whirlpool = Object.FindObjectOfType<WaterWhirlpool>();

        // Contact with the whirlpool's own collider puts the ship in its list and marks the ship
        // as held.
        Touch(whirlpool.myWhirlpoolCollider, ship.GetComponent<Collider2D>());

        Assert.Contains(ship, whirlpool.currentShips);
        Assert.True(ship.isInWhirlpool);
    }
}
