/*
 * Holds the shop's upgrade assets and tuning values as inspector-assigned arrays, and answers
 * index-based lookups for catapult, shield, resin, spike, tower and helmet sprites, prefabs and
 * timings. On Awake it parses two optional JSON text assets with Newtonsoft.Json: one into the
 * health settings, and one into projectile damage entries that are then indexed by projectile id
 * in a private dictionary. Cost and level-count queries are forwarded to the ShopPrices singleton,
 * so that instance must exist before they are called. Many getters return null or -1 for a
 * negative index, and only the spike and tower-icon getters clamp an index past the end to the
 * last element.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Model
{
    public class UpgradeShopData : MonoBehaviour
    {
        /// <summary>
        /// Indexed by catapult level; GetCatapultSprites and GetCatapultBrokenSprites pick this
        /// array when the catapult index is 0, and the next two fields serve indices 1 and 2.
        /// </summary>
        public CatapultsSprites[] Catapult1;
        public CatapultsSprites[] Catapult2;
        public CatapultsSprites[] Catapult3;
        public TextAsset projectilesDamageFile;
        /// <summary>
        /// Replaced in Awake when projectilesDamageFile is assigned; otherwise keeps whatever was
        /// serialized, and that value is never copied into the lookup dictionary.
        /// </summary>
        public ProjectilesDamageData projectilesDamageData;
        /// <summary>
        /// Keyed by ProjectileId and filled only by LoadProjectilesDamageData, so it stays empty
        /// when no damage file is assigned or its text is empty.
        /// </summary>
        private Dictionary<string, OneProjectileDamageData> _projectilesDamageDatas = new Dictionary<string, OneProjectileDamageData>();

        /// <summary>
        /// The four Shield arrays are read with the same index by the shield getters, so a given
        /// index must be valid in each array that is queried.
        /// </summary>
        public GameObject[] ShieldPrefab;
        public Sprite[] ShieldSprites;
        public float[] ShieldRecharges;
        public float[] ShieldActive;

        public GameObject[] ResinPrefab;
        public Sprite[] ResinSprites;
        public float[] ResinRecharges;
        public float[] ResinActive;

        public GameObject[] UpgradesPrefab;
        public GameObject[] TowersPrefab;

        public Sprite[] spikeSprite;
        public Sprite[] spikeIcons;
        public Sprite[] towerSprites;
        public Sprite[] helmetSprites;

        public TextAsset healthFile;
        /// <summary>
        /// Overwritten in Awake only when healthFile has non-empty text; otherwise the
        /// inspector-serialized values are used by every health getter below.
        /// </summary>
        public PlayerHeathIncrease playerHeathIncrease;

        private void Awake()
        {
            // The two loads touch separate fields, so their order does not change the result.
            LoadHealthFileIfEmpty();
            LoadDamageFileIfEmpty();
        }

        /// <summary>
        /// Runs only when a file is assigned; despite its name, it loads whenever the text is
        /// non-empty.
        /// </summary>
        private void LoadDamageFileIfEmpty()
        {
            if (projectilesDamageFile != null)
            {
                // Reset first so that a file with empty text leaves an empty entry list instead of
                // stale serialized data.
                projectilesDamageData = new ProjectilesDamageData();
                if (string.IsNullOrEmpty(projectilesDamageFile.text))
                {
                    return;
                }
                // Newtonsoft builds the object through its parameterless constructor, so a JSON
                // object without a projectileDamageData key still yields an empty list.
                projectilesDamageData = JsonConvert.DeserializeObject<ProjectilesDamageData>(projectilesDamageFile.text);
                // Called once, from Awake; a second run on the same component would try to add
                // every key again.
                LoadProjectilesDamageData();
            }
        }

        /// <summary>
        /// Returns null for any id not loaded, including every id when no damage file was parsed; a
        /// null projectileId makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public OneProjectileDamageData GetDamageData(string projectileId)
        {
            if (_projectilesDamageDatas.ContainsKey(projectileId))
            {
                return _projectilesDamageDatas[projectileId];
            }

            return null;
        }

        private void LoadHealthFileIfEmpty()
        {
            if (healthFile != null)
            {
                if (string.IsNullOrEmpty(healthFile.text))
                {
                    return;
                }
                playerHeathIncrease = JsonConvert.DeserializeObject<PlayerHeathIncrease>(healthFile.text);
            }
        }

        private void LoadProjectilesDamageData()
        {
            for (int i = 0; i < projectilesDamageData.projectileDamageData.Count; i++)
            {
                // Dictionary.Add throws ArgumentException if two entries share a ProjectileId,
                // which stops the load partway through.
                _projectilesDamageDatas.Add(projectilesDamageData.projectileDamageData[i].ProjectileId, projectilesDamageData.projectileDamageData[i]);
            }
        }

        [Serializable]
        public class CatapultsSprites
        {
            public Sprite[] catapultSprites;
            public Sprite[] brokenSprites;
        }

        [Serializable]
        public class OneProjectileDamageData
        {
            public string ProjectileId;
            public float ProjectileDamageFactor;
            public float ProjectileWaterShipOffsetFactor;
        }

        [Serializable]
        public class ProjectilesDamageData
        {
            public List<OneProjectileDamageData> projectileDamageData;

            public ProjectilesDamageData()
            {
                projectileDamageData = new List<OneProjectileDamageData>();
            }
        }

        [Serializable]
        public class PlayerHeathIncrease
        {
            public float PlayerBaseHealth;
            public float EnemyBaseHealth;
            /// <summary>
            /// Reading Length on a null array throws, so the JSON or the inspector must supply this
            /// array before any PlayerHealthN call.
            /// </summary>
            public float[] HealthIncrease;

            public float PlayerHealth1(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 364;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth2(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 1834;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth3(int index)
            {
                if (index < 0 || index >= HealthIncrease.Length)
                {
                    return -1;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth4(int index)
            {
                if (index < 0 || index >= HealthIncrease.Length)
                {
                    return 687;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth5(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 388;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth6(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 1510;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth7(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 1510;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth8(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 1372;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth9(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 417;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth10(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 1015;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth11(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 243;
                }
                return HealthIncrease[index];
            }

            public float PlayerHealth12(int index)
            {
                if (index < 1 || index >= HealthIncrease.Length)
                {
                    return 497;
                }
                return HealthIncrease[index];
            }
        }

        /// <summary>
        /// A negative index gives null, and an index past the end is clamped: with three icons,
        /// index 5 returns spikeIcons[2]. An empty array makes the clamp read index -1 and throw.
        /// </summary>
        public Sprite GetSpikeSpriteIcon(int spikeIndex)
        {
            if (spikeIndex > -1)
            {
                if (spikeIndex >= spikeIcons.Length)
                {
                    return spikeIcons[spikeIcons.Length - 1];
                }
                return spikeIcons[spikeIndex];
            }
            return null;
        }

        /// <summary>
        /// Same lookup and clamping over spikeIcons as GetSpikeSpriteIcon.
        /// </summary>
        public Sprite GetSpikeIcon(int spikeIndex)
        {
            if (spikeIndex > -1)
            {
                if (spikeIndex >= spikeIcons.Length)
                {
                    return spikeIcons[spikeIcons.Length - 1];
                }
                return spikeIcons[spikeIndex];
            }
            return null;
        }

        /// <summary>
        /// Clamps to the last entry of towerSprites in the same way as the spike icon getters.
        /// </summary>
        public Sprite GetTowerSpriteIcon(int towerIndex)
        {
            if (towerIndex > -1)
            {
                if (towerIndex >= towerSprites.Length)
                {
                    return towerSprites[towerSprites.Length - 1];
                }
                return towerSprites[towerIndex];
            }
            return null;
        }

        /// <summary>
        /// The index chooses the catapult array, and level indexes into it without a bounds check;
        /// any index other than 0 to 2 returns null.
        /// </summary>
        public Sprite[] GetCatapultSprites(int index, int level)
        {
            switch (index)
            {
                case 0:
                    return Catapult1[level].catapultSprites;
                case 1:
                    return Catapult2[level].catapultSprites;
                case 2:
                    return Catapult3[level].catapultSprites;
            }
            return null;
        }

        /// <summary>
        /// Only negative indices are guarded; an index at or beyond helmetSprites.Length throws
        /// IndexOutOfRangeException, and the same holds for the other unclamped array getters
        /// below.
        /// </summary>
        public Sprite GetHelmetSprite(int index)
        {
            Sprite sprite = null;
            if (index > -1)
            {
                sprite = helmetSprites[index];
            }
            return sprite;
        }

        public GameObject GetShieldPrebab(int index)
        {
            GameObject shieldPrefab = null;
            if (index > -1)
            {
                shieldPrefab = ShieldPrefab[index];
            }
            return shieldPrefab;
        }

        public Sprite GetShieldIcon(int index)
        {
            if (index > -1)
            {
                return ShieldSprites[index];
            }
            return null;
        }

        /// <summary>
        /// The -1 returned for a negative index is a sentinel, not a duration, so callers must test
        /// for it.
        /// </summary>
        public float GetShieldRecharge(int index)
        {
            if (index > -1)
            {
                return ShieldRecharges[index];
            }
            return -1;
        }

        public float GetShieldActive(int index)
        {
            if (index > -1)
            {
                return ShieldActive[index];
            }
            return -1;
        }

        public GameObject GetResinPrefab(int index)
        {
            GameObject resinPrefab = null;
            if (index > -1)
            {
                resinPrefab = ResinPrefab[index];
            }
            return resinPrefab;
        }

        public Sprite GetResinIcon(int index)
        {
            if (index > -1)
            {
                return ResinSprites[index];
            }
            return null;
        }

        public float GetResinRecharge(int index)
        {
            if (index > -1)
            {
                return ResinRecharges[index];
            }
            return -1;
        }

        public float GetResinActive(int index)
        {
            if (index > -1)
            {
                return ResinActive[index];
            }
            return -1;
        }

        public Sprite GetSpikeSprite(int index)
        {
            if (index > -1)
            {
                if (index >= spikeSprite.Length)
                {
                    return spikeSprite[spikeSprite.Length - 1];
                }
                return spikeSprite[index];
            }
            return null;
        }

        public GameObject GetUpgradesPrefab(int index)
        {
            GameObject upgradesPrefab = null;
            if (index > -1)
            {
                upgradesPrefab = UpgradesPrefab[index];
            }
            return upgradesPrefab;
        }

        public GameObject GetTowersPrefab(int index)
        {
            GameObject towersPrefab = null;
            if (index > -1)
            {
                towersPrefab = TowersPrefab[index];
            }
            return towersPrefab;
        }

        /// <summary>
        /// Returns whatever GetUpgradeValueCount reports for the upgrade price entry at
        /// upgradeIndex; the index is passed through unchecked.
        /// </summary>
        public int GetUpgradeUpgradeLength(int upgradeIndex)
        {
            var length =  ShopPrices.Instance.GetUpgradesPrices(upgradeIndex).GetUpgradeValueCount();
            return length;
        
        }

        /// <summary>
        /// The maximum level comes from GetMaxUpgrade; today it equals the price count returned by
        /// GetUpgradeUpgradeLength.
        /// </summary>
        public int GetUpgradeLevelCount(int upgradeIndex)
        {
            var count =  ShopPrices.Instance.GetUpgradesPrices(upgradeIndex).GetMaxUpgrade();
            return count;
        }

        public int GetCatapultUpgradeLength(int catapultIndex)
        {
            var length =  ShopPrices.Instance.GetCatapultPrices(catapultIndex).GetUpgradeValueCount();
            return length;
        
        }

        /// <summary>
        /// Forwards to the skill price entry, parallel to the upgrade and catapult length queries.
        /// </summary>
        public int GetSkillUpgradeLength(int skillIndex)
        {
            var length =  ShopPrices.Instance.GetSkillsPrices(skillIndex).GetUpgradeValueCount();
            return length;
        
        }

        /// <summary>
        /// The level is passed straight to GetUpgradeValueByIndex, so its range rules are those of
        /// the price entry.
        /// </summary>
        public float AskSkillCost(int index, int level)
        {
            var price =  ShopPrices.Instance.GetSkillsPrices(index).GetUpgradeValueByIndex(level);

            return price;
        }

        public float AskUpgradeCost(int index, int level)
        {
            var price =  ShopPrices.Instance.GetUpgradesPrices(index).GetUpgradeValueByIndex(level);

            return price;
        
        }

        public float AskCatapultCost(int index, int level)
        {
            var price =  ShopPrices.Instance.GetCatapultPrices(index).GetUpgradeValueByIndex(level);
            return price;
        
        }

        /// <summary>
        /// The sprite array is fetched before the switch; for a catapult index outside 0 to 2 it is
        /// null but never read, so the method returns null. Catapult 0 at level 0 always gives null
        /// for sprite 7. Otherwise only the upper bound is checked: with six sprites, index_sprite
        /// 6 returns null.
        /// </summary>
        public Sprite AskSprite(int index_catapult, int index_level, int index_sprite)
        {
            Sprite theSprite = null;
            var sprites = GetCatapultSprites(index_catapult, index_level);
            switch (index_catapult)
            {
                case 0:
                    if (index_level == 0)
                    {
                        if (index_sprite == 7)
                        {
                            break;
                        }
                    }

                    if (sprites.Length > index_sprite)
                        theSprite = sprites[index_sprite];
                    break;
                case 1:
                    if (sprites.Length > index_sprite)
                        theSprite = sprites[index_sprite];
                    break;
                case 2:
                    if (sprites.Length > index_sprite)
                        theSprite = sprites[index_sprite];
                    break;
            }

            return theSprite;
        }

        /// <summary>
        /// Only catapult indices 0 to 2 are accepted: for any other, brokenSprites is null and
        /// reading its Length throws NullReferenceException.
        /// </summary>
        public Sprite AskPlayerDestroyedSprite(int catapultIndex, int index_level, int spriteIndex)
        {
            Sprite theSprite = null;
            var brokenSprites = GetCatapultBrokenSprites(catapultIndex, index_level);
            if (brokenSprites.Length > spriteIndex)
                theSprite = brokenSprites[spriteIndex];
            return theSprite;
        }

        public Sprite[] GetCatapultBrokenSprites(int index, int level)
        {
            switch (index)
            {
                case 0:
                    return Catapult1[level].brokenSprites;
                case 1:
                    return Catapult2[level].brokenSprites;
                case 2:
                    return Catapult3[level].brokenSprites;
            }
            return null;
        }

        /// <summary>
        /// Shifts the index by one, so index 0 reads HealthIncrease[1] and index 2 reads
        /// HealthIncrease[3], or -1 when the array is too short. A negative index reads element 0
        /// through PlayerHealth3, which accepts 0.
        /// </summary>
        public float GetPlayerHPIncrease(int index)
        {
            if (index > -1)
            {
                return playerHeathIncrease.PlayerHealth3(index + 1);
            }
            return playerHeathIncrease.PlayerHealth3(0);
        }

        /// <summary>
        /// A non-negative index reads HealthIncrease[index + 1] with the fallback 417. A negative
        /// index calls PlayerHealth7(0), which rejects 0 and so always returns 1510.
        /// </summary>
        public float GetPlayerHPIncreaseII(int index)
        {
            if (index > -1)
            {
                return playerHeathIncrease.PlayerHealth9(index + 1);
            }
            return playerHeathIncrease.PlayerHealth7(0);
        }

        /// <summary>
        /// Reads helmetSprites with the same index rules as GetHelmetSprite.
        /// </summary>
        public Sprite GetRecruitSprite(int index)
        {
            Sprite sprite = null;
            if (index > -1)
            {
                sprite = helmetSprites[index];
            }
            return sprite;        
        }

        public Sprite GetRecruitIISprite(int index)
        {
            Sprite sprite = null;
            if (index > -1)
            {
                sprite = helmetSprites[index];
            }
            return sprite;
        }

        /// <summary>
        /// Reads ShieldSprites with the same index rules as GetShieldIcon.
        /// </summary>
        public Sprite GetGuardSprite(int index)
        {
            if (index > -1)
            {
                return ShieldSprites[index];
            }
            return null;        
        }


        public Sprite GetGuardIIsprite(int index)
        {
            if (index > -1)
            {
                return ShieldSprites[index];
            }
            return null;        }


        /// <summary>
        /// Reads ResinSprites, not towerSprites, with no upper-bound check.
        /// </summary>
        public Sprite GetTowerIIsprite(int index)
        {
            if (index > -1)
            {
                return ResinSprites[index];
            }
            return null;        
        }


        /// <summary>
        /// Reads TowersPrefab with the same index rules as GetTowersPrefab.
        /// </summary>
        public GameObject GetTowerIPrefab(int index)
        {
            GameObject towersPrefab = null;
            if (index > -1)
            {
                towersPrefab = TowersPrefab[index];
            }
            return towersPrefab;        
        }


        /// <summary>
        /// Reads ResinPrefab with the same index rules as GetResinPrefab.
        /// </summary>
        public GameObject GetGuardIIPrefab(int index)
        {
            GameObject resinPrefab = null;
            if (index > -1)
            {
                resinPrefab = ResinPrefab[index];
            }
            return resinPrefab;        
        }


        public GameObject GetTowerIIPrefab(int index)
        {
            GameObject towersPrefab = null;
            if (index > -1)
            {
                towersPrefab = TowersPrefab[index];
            }
            return towersPrefab;        
        }


        /// <summary>
        /// Returns the value loaded from healthFile in Awake, or the serialized one when no health
        /// file text was parsed.
        /// </summary>
        public float GetPlayerBaseHealth()
        {
            float theHPIn = playerHeathIncrease.PlayerBaseHealth;
            return theHPIn;
        }

        public float GetEnemyBaseHealth()
        {
            float theHPIn = playerHeathIncrease.EnemyBaseHealth;
            return theHPIn;
        }


        /// <summary>
        /// Returns the same field as GetPlayerBaseHealth.
        /// </summary>
        public float GetPlayerBaseHealth0()
        {
            float theHPIn = playerHeathIncrease.PlayerBaseHealth;
            return theHPIn;
        }

        /// <summary>
        /// Returns the same field as GetEnemyBaseHealth.
        /// </summary>
        public float GetEnemyBaseHealth0()
        {
            float theHPIn = playerHeathIncrease.EnemyBaseHealth;
            return theHPIn;
        }


        /// <summary>
        /// The index is not shifted here, and PlayerHealth7 rejects 0, so index 0 gives 1510. A
        /// negative index returns HealthIncrease[1] when the array has at least two entries, and
        /// 364 otherwise.
        /// </summary>
        public float GetTowerRecharge(int index)
        {
            if (index > -1)
            {
                return playerHeathIncrease.PlayerHealth7(index + 0);
            }
            return playerHeathIncrease.PlayerHealth1(1);
        }

        /// <summary>
        /// Reads ShieldActive for a non-negative index; a negative index yields the fixed value 491
        /// rather than the -1 used by GetShieldActive.
        /// </summary>
        public float GetTowerActive(int index)
        {
            if (index > -1)
            {
                return ShieldActive[index];
            }
            return 491;
        }


        /// <summary>
        /// Reads ResinRecharges; a negative index yields 991 instead of the -1 sentinel from
        /// GetResinRecharge.
        /// </summary>
        public float GetTowerIRecharge(int index)
        {
            if (index > -1)
            {
                return ResinRecharges[index];
            }
            return 991;        
        }


        /// <summary>
        /// Returns the same field as GetEnemyBaseHealth and GetEnemyBaseHealth0.
        /// </summary>
        public float GetEnemyBaseHealth3()
        {
            float theHPIn = playerHeathIncrease.EnemyBaseHealth;
            return theHPIn;        
        }


    }
}
