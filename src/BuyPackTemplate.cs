/*
 * Holds the contents of one purchasable pack as an inspector-edited asset: an ad-removal flag and
 * arrays of coin, catapult, projectile, shield, upgrade, skill and helmet entries. Callers read it
 * through getters that either return a stored field or map an entry's enum value to a fixed
 * integer through a switch. Getters with an index parameter look up that element of the matching
 * array. The parameterless ones read a fixed element: element 0, or element 1 for the Rem shield
 * and helmet getters and orw. An index past an array's end throws IndexOutOfRangeException, and no
 * getter checks lengths first.
 */
using System;

using UnityEngine;

/// <summary>
/// Adds a "BuyPack" entry to Unity's asset creation menu, so designers create packs as assets whose
/// default file name is "New BuyPack".
/// </summary>
[CreateAssetMenu(fileName = "New BuyPack", menuName = "BuyPack")]
public class BuyPackTemplate : ScriptableObject
{
    private const int MAX_SIZE = 1;

    /// <summary>
    /// The Header attributes only label groups of fields in the inspector and have no effect at
    /// runtime.
    /// </summary>
    [Header("############  Set Buy Ads ############")]
    public bool Buy_Ads;

    [Header("############  Set Coins Amount  ############")]
    public CoinsData[] coinsData;

    /// <summary>
    /// The catapult getters read only catapult[0], so further elements are stored but never
    /// returned.
    /// </summary>
    [Header("############  Set Catapult Type  ############")]
    public CatapultData[] catapult;

    [Header("############  Set Projectiles  ############")]
    public ProjectilesData[] projectiles;

    /// <summary>
    /// GetShieldIndex reads element 0, while GetShieldIndexRem and orw read element 1, so a pack
    /// used with those two needs at least two shield entries.
    /// </summary>
    [Header("############  Set Shield  ############")]
    public ShieldsData[] shieldData;

    [Header("############  Set Upgrades  ############")]
    public UpgradesData[] upgradesData;

    [Header("############  Set Skills  ############")]
    public SkillsData[] skillsData;

    /// <summary>
    /// Both helmet getters index directly, so GetHelmetIndexRem needs a second element.
    /// </summary>
    [Header("############  Set Helmet  ############")]
    public HelmetsData[] helmetsData;

    /// <summary>
    /// Maps the skill of the given entry to a fixed number. Several skills share a result:
    /// RainOfArrows, RainOfStones, RainOfFireArrows and AreaStorm all give 1. Any enum value not
    /// listed gives -46.
    /// </summary>
    public int osw(int skillIndex)
    {
        switch (skillsData[skillIndex].skill)
        {
            case PlayerSkillsType.RainOfArrows:
                return 1;
            case PlayerSkillsType.RainOfStones:
                return 1;
            case PlayerSkillsType.RainOfBombs:
                return 5;
            case PlayerSkillsType.WaterWhirlpool:
                return 8;
            case PlayerSkillsType.RainOfFireArrows:
                return 1;
            case PlayerSkillsType.AreaStorm:
                return 1;
            case PlayerSkillsType.FullMapStorm:
                return 4;
            case PlayerSkillsType.MegaShield:
                return 0;
            case PlayerSkillsType.TowerHeal:
                return 5;
            default:
                return -46;
        }
    }

    /// <summary>
    /// Numbers the nine listed skills 0 to 8, one value each, so the result identifies the skill.
    /// For example, if skillsData[1].skill is WaterWhirlpool, it returns 3. Unlisted values return
    /// -9999, so callers that use the result as an index must reject negatives.
    /// </summary>
    public int GetSkillIndex(int skillIndex)
    {
        switch (skillsData[skillIndex].skill)
        {
            case PlayerSkillsType.RainOfArrows:
                return 0;
            case PlayerSkillsType.RainOfStones:
                return 1;
            case PlayerSkillsType.RainOfBombs:
                return 2;
            case PlayerSkillsType.WaterWhirlpool:
                return 3;
            case PlayerSkillsType.RainOfFireArrows:
                return 4;
            case PlayerSkillsType.AreaStorm:
                return 5;
            case PlayerSkillsType.FullMapStorm:
                return 6;
            case PlayerSkillsType.MegaShield:
                return 7;
            case PlayerSkillsType.TowerHeal:
                return 8;
            default:
                return -9999;
        }
    }

    /// <summary>
    /// Uses a different table from GetSkillIndex in which values repeat: RainOfArrows, RainOfStones
    /// and FullMapStorm all give 0, and AreaStorm and MegaShield both give 4. The result cannot be
    /// mapped back to one skill, and unlisted values give -171.
    /// </summary>
    public int GetSkillIndexRem(int skillIndex)
    {
        switch (skillsData[skillIndex].skill)
        {
            case PlayerSkillsType.RainOfArrows:
                return 0;
            case PlayerSkillsType.RainOfStones:
                return 0;
            case PlayerSkillsType.RainOfBombs:
                return 3;
            case PlayerSkillsType.WaterWhirlpool:
                return 7;
            case PlayerSkillsType.RainOfFireArrows:
                return 2;
            case PlayerSkillsType.AreaStorm:
                return 4;
            case PlayerSkillsType.FullMapStorm:
                return 0;
            case PlayerSkillsType.MegaShield:
                return 4;
            case PlayerSkillsType.TowerHeal:
                return 2;
            default:
                return -171;
        }
    }

    /// <summary>
    /// Returns the stored level unchanged, the same read as GetPackUpgradeLevel.
    /// </summary>
    public int GetRawUpgradeLevel(int upgradeIndex)
    {
        return upgradesData[upgradeIndex].upgradeLevel;
    }
    /// <summary>
    /// Returns the stored int of the first helmet entry directly, with no enum mapping.
    /// </summary>
    public int GetHelmetIndex()
    {
        return helmetsData[0].helmet;
    }

    public int GetHelmetIndexRem()
    {
        return helmetsData[1].helmet;
    }

    /// <summary>
    /// Maps the given projectile entry through its own table. Tripple and Bomb both give 1, and
    /// BarrelAcid and StoneFire both give 0. Any unlisted type returns -166.
    /// </summary>
    public int GetProjectileSlotRem(int projectileIndex)
    {
        switch (projectiles[projectileIndex].projectile)
        {
            case ProjectilesType.Tripple:
                return 1;
            case ProjectilesType.Bomb:
                return 1;
            case ProjectilesType.StoneThorns:
                return 4;
            case ProjectilesType.Steel:
                return 5;
            case ProjectilesType.StoneShoot:
                return 3;
            case ProjectilesType.BombThorns:
                return 6;
            case ProjectilesType.Barrel:
                return -97;
            case ProjectilesType.BarrelAcid:
                return 0;
            case ProjectilesType.StoneFire:
                return 0;
            default:
                return -166;
        }
    }

    /// <summary>
    /// Returns the same value as GetPackCoins; both read only coinsData[0], and any further coin entries are
    /// ignored.
    /// </summary>
    public int GetCoins()
    {
        return coinsData[0].coins;
    }

    public int GetPackCoins()
    {
        return coinsData[0].coins;
    }

    /// <summary>
    /// Gives each of the six shield types of the first entry a distinct number from 0 to 5, and -1
    /// otherwise. For example, SpoonReflect in shieldData[0] returns 4.
    /// </summary>
    public int GetShieldIndex()
    {
        switch (shieldData[0].shield)
        {
            case ShieldType.FullDestroy:
                return 0;
            case ShieldType.SpoonDestroy:
                return 1;
            case ShieldType.SpinDestroy:
                return 2;
            case ShieldType.FullReflect:
                return 3;
            case ShieldType.SpoonReflect:
                return 4;
            case ShieldType.SpinReflect:
                return 5;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Reads the second shield entry. FullDestroy, FullReflect and SpoonReflect all map to 0, so a
    /// 0 result does not tell which of those shields is set.
    /// </summary>
    public int GetShieldIndexRem()
    {
        switch (shieldData[1].shield)
        {
            case ShieldType.FullDestroy:
                return 0;
            case ShieldType.SpoonDestroy:
                return 1;
            case ShieldType.SpinDestroy:
                return 7;
            case ShieldType.FullReflect:
                return 0;
            case ShieldType.SpoonReflect:
                return 0;
            case ShieldType.SpinReflect:
                return 5;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Also reads shieldData[1]. The three Destroy types give 0, FullReflect gives 3, SpoonReflect
    /// and SpinReflect give 2, and anything else gives -1.
    /// </summary>
    public int orw()
    {
        switch (shieldData[1].shield)
        {
            case ShieldType.FullDestroy:
                return 0;
            case ShieldType.SpoonDestroy:
                return 0;
            case ShieldType.SpinDestroy:
                return 0;
            case ShieldType.FullReflect:
                return 3;
            case ShieldType.SpoonReflect:
                return 2;
            case ShieldType.SpinReflect:
                return 2;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Gives the nine listed projectile types distinct values 1 to 9. The order of the cases does
    /// not matter, since each label matches one value. For example, Barrel returns 7, and an
    /// unlisted type returns -9999.
    /// </summary>
    public int GetProjectileSlot(int projectileIndex)
    {
        switch (projectiles[projectileIndex].projectile)
        {
            case ProjectilesType.Steel:
                return 4;
            case ProjectilesType.Tripple:
                return 1;
            case ProjectilesType.Bomb:
                return 2;
            case ProjectilesType.StoneThorns:
                return 3;
            case ProjectilesType.StoneShoot:
                return 5;
            case ProjectilesType.BombThorns:
                return 6;
            case ProjectilesType.StoneFire:
                return 9;
            case ProjectilesType.Barrel:
                return 7;
            case ProjectilesType.BarrelAcid:
                return 8;
            default:
                return -9999;
        }
    }

    /// <summary>
    /// Same read as GetCatapultUpgrade; only the first catapult entry is used.
    /// </summary>
    public int GetCatapultUpgradeRem()
    {
        return catapult[0].catapultUpgrade;
    }

    /// <summary>
    /// Tells apart only SpikeWall (1) and Tower (6). Every other upgrade value, None included,
    /// returns 90.
    /// </summary>
    public int ose(int upgradeIndex)
    {
        switch (upgradesData[upgradeIndex].upgrade)
        {
            case UpgradeType.SpikeWall:
                return 1;
            case UpgradeType.Tower:
                return 6;
            default:
                return 90;
        }
    }

    /// <summary>
    /// None, Cannon and WaterMine all return 1, and every other upgrade returns 154.
    /// </summary>
    public int orp(int upgradeIndex)
    {
        switch (upgradesData[upgradeIndex].upgrade)
        {
            case UpgradeType.None:
                return 1;
            case UpgradeType.Cannon:
                return 1;
            case UpgradeType.WaterMine:
                return 1;
            default:
                return 154;
        }
    }

    /// <summary>
    /// GetBuyAds and IsBuyAds both return Buy_Ads unchanged.
    /// </summary>
    public bool GetBuyAds()
    {
        return Buy_Ads;
    }

    public bool IsBuyAds()
    {
        return Buy_Ads;
    }

    /// <summary>
    /// Only SpikeWall, WaterMine and Tower get slots 0 to 2. Any other upgrade, including None,
    /// returns -9999, so callers need to test for a negative result before indexing.
    /// </summary>
    public int GetUpgradeSlotIndex(int upgradeIndex)
    {
        switch (upgradesData[upgradeIndex].upgrade)
        {
            case UpgradeType.SpikeWall:
                return 0;
            case UpgradeType.WaterMine:
                return 1;
            case UpgradeType.Tower:
                return 2;
            default:
                return -9999;
        }
    }

    /// <summary>
    /// GetProjectileAmount, GetProjectileAmountRem and GetProjectileQuantity all return the same amount field for the given index.
    /// </summary>
    public int GetProjectileAmount(int projectileIndex) => projectiles[projectileIndex].amount;

    public int GetCatapultUpgrade()
    {
        return catapult[0].catapultUpgrade;
    }

    public int GetProjectileAmountRem(int projectileIndex)
    {
        return projectiles[projectileIndex].amount;
    }

    /// <summary>
    /// SimpleCatapult and the default both return -1, so -1 does not mean an unknown value.
    /// Trebuchet returns 1 and Ballista returns 0.
    /// </summary>
    public int GetCatapultIndexRem()
    {
        switch (catapult[0].catapult)
        {
            case CatapultType.SimpleCatapult:
                return -1;
            case CatapultType.Trebuchet:
                return 1;
            case CatapultType.Ballista:
                return 0;
            default:
                return -1;
        }
    }

    public int GetProjectileQuantity(int projectileIndex) => projectiles[projectileIndex].amount;

    /// <summary>
    /// None and Archers return 1, WaterMine returns 5, and every other upgrade returns -62.
    /// </summary>
    public int orq(int upgradeIndex)
    {
        switch (upgradesData[upgradeIndex].upgrade)
        {
            case UpgradeType.None:
                return 1;
            case UpgradeType.Archers:
                return 1;
            case UpgradeType.WaterMine:
                return 5;
            default:
                return -62;
        }
    }

    /// <summary>
    /// Values repeat here too: StoneThorns and Steel both give 3, and Tripple and Barrel both give
    /// 0. StoneFire gives -103 and unlisted types give -138.
    /// </summary>
    public int osl(int projectileIndex)
    {
        switch (projectiles[projectileIndex].projectile)
        {
            case ProjectilesType.Tripple:
                return 0;
            case ProjectilesType.Bomb:
                return 1;
            case ProjectilesType.StoneThorns:
                return 3;
            case ProjectilesType.Steel:
                return 3;
            case ProjectilesType.StoneShoot:
                return 2;
            case ProjectilesType.BombThorns:
                return 8;
            case ProjectilesType.StoneFire:
                return -103;
            case ProjectilesType.Barrel:
                return 0;
            case ProjectilesType.BarrelAcid:
                return 1;
            default:
                return -138;
        }
    }

    /// <summary>
    /// Returns the stored skill fields unchanged, with no enum mapping.
    /// </summary>
    public int GetSkillAmount(int skillIndex) => skillsData[skillIndex].amount;

    public int GetSkillUpgradeLevel(int skillIndex) => skillsData[skillIndex].skillUpgradeLevel;

    /// <summary>
    /// None maps to 0, Tower to 1 and Cannon to 5. Every other upgrade, including the slot upgrades
    /// SpikeWall and WaterMine, returns 153.
    /// </summary>
    public int GetUpgradeSlotIndexRem(int upgradeIndex)
    {
        switch (upgradesData[upgradeIndex].upgrade)
        {
            case UpgradeType.None:
                return 0;
            case UpgradeType.Tower:
                return 1;
            case UpgradeType.Cannon:
                return 5;
            default:
                return 153;
        }
    }

    /// <summary>
    /// Same read as GetRawUpgradeLevel.
    /// </summary>
    public int GetPackUpgradeLevel(int upgradeIndex) => upgradesData[upgradeIndex].upgradeLevel;

    /// <summary>
    /// Has no default case, so unmatched values fall through to the final return of -1, the same
    /// value as SimpleCatapult. Ballista is not listed here, so it gives -1, while
    /// GetCatapultIndexRem gives 0 for it.
    /// </summary>
    public int GetCatapultIndex()
    {
        switch (catapult[0].catapult)
        {
            case CatapultType.SimpleCatapult:
                return -1;
            case CatapultType.Trebuchet:
                return 1;
            case CatapultType.DoubleCatapult:
                return 2;
        }

        return -1;
    }

    /// <summary>
    /// Serializable lets Unity show and save these structs as array elements in the inspector.
    /// </summary>
    [Serializable]
    public struct CatapultData
    {
        public CatapultType catapult;
        public int catapultUpgrade;
    }

    [Serializable]
    public struct CoinsData
    {
        public int coins;
    }

    [Serializable]
    public struct HelmetsData
    {
        public int helmet;
    }

    [Serializable]
    public struct ProjectilesData
    {
        public ProjectilesType projectile;
        public int amount;
    }

    [Serializable]
    public struct ShieldsData
    {
        public ShieldType shield;
    }

    /// <summary>
    /// Each skill entry carries its type, its upgrade level and an amount, and these are read
    /// separately by the switch getters, GetSkillUpgradeLevel and GetSkillAmount.
    /// </summary>
    [Serializable]
    public struct SkillsData
    {
        public PlayerSkillsType skill;
        public int skillUpgradeLevel;
        public int amount;
    }

    [Serializable]
    public struct UpgradesData
    {
        public UpgradeType upgrade;
        public int upgradeLevel;
    }
}
