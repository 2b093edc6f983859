using Logic;
using Model;
using UnityEngine;
using View;

/// <summary>
/// The shop's catalogue in the menu scene: one ShopSlot array per kind of item, indexed like the
/// saved states, and the slot widgets that show what is equipped (projectiles, shield, skills).
/// </summary>
public class PlayerShop : MonoBehaviour
{
    public ShopSlot[] CatapultSlots;
    public ShopSlot[] HelmetSlots;
    public ShopSlot[] ProjectileSlots;
    public ShopSlot[] ShieldSlots;
    public ShopSlot[] UpgradeSlots;
    public ShopSlot[] SkillsSlots;

    public MenuControl mainControl;
    public ShopControl shopControl;
    public WeaponSlotControl[] weaponSlots;
    public ShieldSlotControl shieldSlot;
    public SkillSlotControl[] skillSlots;
    public GameObject packsPage;

    /// <summary>
    /// Re-reads every slot and fills the equipped widgets from the saved choices.
    /// </summary>
    public void PrepareShop()
    {
        InitSlots(CatapultSlots);
        InitSlots(HelmetSlots);
        InitSlots(ProjectileSlots);
        InitSlots(ShieldSlots);
        InitSlots(UpgradeSlots);
        InitSlots(SkillsSlots);

        for (int i = 0; i < SkillsSlots.Length; i++)
            SkillsSlots[i].isEquipped = false;
        if (skillSlots.Length >= 3)
            SkillsControl.Instance.SetLoadedSkills(SkillsSlots, skillSlots[0], skillSlots[1], skillSlots[2]);

        for (int i = 0; i < weaponSlots.Length; i++)
        {
            int projectile = ProjectileControl.Instance.equippedProjectiles[weaponSlots[i].slotNum];
            weaponSlots[i].SetSprite(projectile > 0 ? GetSprite(ProjectileSlots, projectile) : null);
        }

        if (shieldSlot != null)
            shieldSlot.SetSprite(GetSprite(ShieldSlots, NewDataController.Instance.GetCurrentShield()));
    }

    public void EnterShop(bool showPacks)
    {
        if (packsPage != null)
            packsPage.SetActive(showPacks);
    }

    public void EquipHelmet(int index)
    {
        NewDataController.Instance.SetCurrentHelmet(index);
        NewDataController.Instance.SaveCurrentHelmet();
        // The menu catapult shows the helmet only when it exists.
        if (shopControl != null && mainControl != null && mainControl.menuCatapult != null)
            shopControl.EquipHelmet();
    }

    public void EquipShield(int index)
    {
        NewDataController.Instance.SetCurrentShield(index);
        NewDataController.Instance.SaveCurrentShield();
        if (shieldSlot != null)
            shieldSlot.SetSprite(GetSprite(ShieldSlots, index));
        if (mainControl != null)
            mainControl.RefreshShield();
    }

    /// <summary>
    /// Places the upgrade at its saved level in the menu; a tower is replaced, not stacked.
    /// </summary>
    public void EquipUpgrade(int index, bool newestOnly)
    {
        UpgradesControl upgrades = UpgradesControl.Instance;
        if (index == 2 && upgrades.currentTower != null)
            upgrades.DeleteCurrentTower();
        upgrades.SetUpgradeInGame(index, newestOnly);
        UpgradeSlots[index].UpdateSkillsAndUpgradesUI();
    }

    public void EquipProjectile(int index)
    {
        int slot = ProjectileControl.Instance.EquipProjectile(index);
        if (slot < 0)
            return;
        for (int i = 0; i < weaponSlots.Length; i++)
        {
            if (weaponSlots[i].slotNum == slot)
                weaponSlots[i].SetSprite(GetSprite(ProjectileSlots, index));
        }
    }

    /// <summary>
    /// Puts the skill into the first free battle slot; nothing happens if it is already there or
    /// every slot is taken.
    /// </summary>
    public void EquipSkill(int index)
    {
        int slot = SkillsControl.Instance.EquipSkill(index, 0);
        if (slot < 0)
            return;
        SkillsSlots[index].isEquipped = true;
        for (int i = 0; i < skillSlots.Length; i++)
        {
            if (skillSlots[i].slotNum == slot)
                skillSlots[i].SetSprite(SkillsControl.Instance.GetSpriteByIndex(index));
        }
    }

    /// <summary>
    /// Upgrade button of the current catapult: the cost comes from InitController (-1 at the
    /// maximum level).
    /// </summary>
    public void UpgradeCatapult()
    {
        NewDataController data = NewDataController.Instance;
        float cost = InitController.Instance.GetCurrentCost();
        if (cost == -1f || !data.CheckUpgradeCatapult())
            return;
        if (!data.SpendMoney(cost))
        {
            SoundMgr.Instance.NoCoinsSound(1f);
            return;
        }
        data.SaveMoney();
        SoundMgr.Instance.PurchaseSound();
        data.UpgradeCurrentCatapult();
        RefreshMoney();
        if (shopControl != null)
        {
            shopControl.SetUpgradeCost();
            shopControl.SpawnCatapult();
        }
    }

    public void SpawnCatapult()
    {
        if (shopControl != null)
            shopControl.SpawnCatapult();
    }

    public void RefreshMoney()
    {
        if (shopControl != null)
            shopControl.RefreshMoney();
    }

    public void ClearShieldSlot()
    {
        NewDataController.Instance.SetCurrentShield(-1);
        NewDataController.Instance.SaveCurrentShield();
    }

    public void ClearSkillSlot(int slot)
    {
        int skill = SkillsControl.Instance.slotSkills[slot];
        SkillsControl.Instance.ClearSlot(slot);
        if (skill > -1 && skill < SkillsSlots.Length)
            SkillsSlots[skill].isEquipped = false;
    }

    void InitSlots(ShopSlot[] slots)
    {
        for (int i = 0; i < slots.Length; i++)
            slots[i].Init();
    }

    Sprite GetSprite(ShopSlot[] slots, int index)
    {
        if (index < 0 || index >= slots.Length || slots[index].shopSprite == null)
            return null;
        return slots[index].shopSprite.sprite;
    }
}
