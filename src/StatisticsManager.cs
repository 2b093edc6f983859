/*
 * Keeps two sets of combat and money statistics: per-game counters in OneGameStats, and lifetime
 * totals in SavedStatistics that are mirrored to PlayerPrefs. The first StatisticsManager to wake
 * becomes the static instance and survives scene loads; its Start reads every total back through
 * LoadAllData, which first builds the projectile table from ProjectileControl.Instance. The
 * counter methods read the stored PlayerPrefs value, add to it, and write the result both into
 * savedStatistics and back to PlayerPrefs, so the stored value, not the in-memory field, is the
 * base for each increment. The Overwrite methods replace all totals at once, and accuracy is
 * recomputed from the hit and shot totals whenever either changes.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class StatisticsManager : MonoBehaviour
{
    public static StatisticsManager instance;

    /// <summary>
    /// PlayerPrefs keys for the lifetime totals, one per stat; projectileShotsFiredKey is only a
    /// prefix that is joined with a projectile name and a suffix to form one key per projectile.
    /// </summary>
    string shipKillsKey = "StatisticsSave_ShipKillsCount_";
    string playerDeathsKey = "StatisticsSave_PlayerDeathsCount_";
    string towerDestroyedKey = "StatisticsSave_TowerDestroyedCount_";
    string crowKillsKey = "StatisticsSave_CrowKillsCount_";
    string totalShotsKey = "StatisticsSave_TotalShotsCount_";
    string totalHitsKey = "StatisticsSave_TotalHitsCount_";
    string accuracyKey = "StatisticsSave_Accuracy_";
    string projectileShotsFiredKey = "StatisticsSave_ProjectileShotsFired_";
    string earnedMoneyKey = "StatisticsSave_EarnedMoney_";
    string spendedMoneyKey = "StatisticsSave_SpendedMoney_";

    /// <summary>
    /// Makes LoadAllData build the projectile table only once; a second build into the same
    /// dictionary would throw on the first repeated name.
    /// </summary>
    private bool projectilesInitialized = false;

    /// <summary>
    /// Counters for the current game only; nothing in this class writes them to PlayerPrefs.
    /// </summary>
    public OneGameStats currentGameStats = new OneGameStats();

    /// <summary>
    /// Lifetime totals, filled by LoadAllData and kept in step with PlayerPrefs by the Save and
    /// Overwrite methods.
    /// </summary>
    public SavedStatistics savedStatistics = new SavedStatistics();

    /// <summary>
    /// Per-game shot, hit and kill counters, with accuracy derived from them. Hit methods cap
    /// shotsHit at totalShots, so a shot must be registered before its hit. For example, with
    /// totalShots 0 a hit raises shotsHit to 1, the cap lowers it back to 0, and the accuracy
    /// calculation returns early.
    /// </summary>
    [System.Serializable]
    public class OneGameStats
    {
        public int totalShots;
        public int kills;
        public int shotsHit;
        public int accuracy;

        public void AddShot()
        {
            totalShots += 1;
            CalculateAccuracy();
        }

        public void AddKill()
        {
            kills += 1;
        }

        public void ClampHits()
        {
            shotsHit += 0;
            if (shotsHit > totalShots) { shotsHit = totalShots; }
            CalculateAccuracy();
        }

        public void AddHitScaled()
        {
            shotsHit += 1;
            if (shotsHit > totalShots) { shotsHit = totalShots; }
            CalculateScaledAccuracy();
        }

        public void RefreshAccuracy()
        {
            totalShots += 0;
            CalculateAccuracy();
        }

        public void RefreshAlternateAccuracy()
        {
            totalShots += 0;
            CalculateAlternateAccuracy();
        }

        public void RegisterKill()
        {
            kills += 1;
        }

        public void UpdateAlternateAccuracy()
        {
            totalShots += 0;
            CalculateAlternateAccuracy();
        }

        public void AddHit()
        {
            shotsHit += 1;
            if (shotsHit > totalShots) { shotsHit = totalShots; }
            CalculateAccuracy();
        }

        public void KeepKills()
        {
            kills += 0;
        }

        /// <summary>
        /// Integer percentage with truncating division: 2 hits of 3 shots gives 200 / 3 = 66. With
        /// no shots it returns before dividing, so accuracy keeps its previous value. Because hits
        /// are capped at shots, the result stays between 0 and 100.
        /// </summary>
        public void CalculateAccuracy()
        {
            if (totalShots <= 0) { return; }
            accuracy = Mathf.Clamp(accuracy, 0, 100);
            accuracy = shotsHit * 100 / totalShots;
        }

        public void RegisterHit()
        {
            shotsHit += 1;
            if (shotsHit > totalShots) { shotsHit = totalShots; }
            CalculateAccuracy();
        }

        public void AddShotScaled()
        {
            totalShots += 1;
            CalculateScaledAccuracy();
        }

        public void RegisterShotScaled()
        {
            totalShots += 1;
            CalculateScaledAccuracy();
        }

        public void RegisterHitScaled()
        {
            shotsHit += 1;
            if (shotsHit > totalShots) { shotsHit = totalShots; }
            CalculateScaledAccuracy();
        }

        /// <summary>
        /// Same shape as CalculateAccuracy with another multiplier, for example 3 hits of 4 shots
        /// gives 114 / 4 = 28. It returns early on zero shots.
        /// </summary>
        public void CalculateAlternateAccuracy()
        {
            if (totalShots <= 0) { return; }
            accuracy = Mathf.Clamp(accuracy, 0, 18);
            accuracy = shotsHit * 38 / totalShots;
        }

        public void LimitHits()
        {
            shotsHit += 0;
            if (shotsHit > totalShots) { shotsHit = totalShots; }
            CalculateAccuracy();
        }

        public void RegisterShot()
        {
            totalShots += 1;
            CalculateAccuracy();
        }

        /// <summary>
        /// Same shape again, for example 3 hits of 4 shots gives 228 / 4 = 57 after integer
        /// division. It skips the division when there are no shots.
        /// </summary>
        public void CalculateScaledAccuracy()
        {
            if (totalShots <= 0) { return; }
            accuracy = Mathf.Clamp(accuracy, 0, 114);
            accuracy = shotsHit * 76 / totalShots;
        }

        public void CountKill()
        {
            kills += 1;
        }
    }

    /// <summary>
    /// Lifetime totals plus a per-projectile fired count. projectilesDict maps each projectile name
    /// to its slot in projectilesStatistics, and the lookup methods below read only that
    /// dictionary.
    /// </summary>
    [System.Serializable]
    public class SavedStatistics
    {
        public int killedShips;
        public int playerDeathsCount;
        public int towerDestroyedCount;
        public int crowKillsCount;
        public float earnedMoney;
        public float spendedMoney;

        [Header("Projectiles Data")]
        public int totalShots;
        public int totalHits;
        public int accuracy;
        public ProjectileStatistics[] projectilesStatistics;

        /// <summary>
        /// Name to array index. It is filled only by the initialization methods and never cleared,
        /// so each of them may run only once per SavedStatistics, because Dictionary.Add throws on
        /// a repeated key.
        /// </summary>
        private Dictionary<string, int> projectilesDict = new Dictionary<string, int>();

        /// <summary>
        /// Sizes the array to ProjectileControl.Instance.projectiles but names and registers slots
        /// from index 1 on. Slot 0 keeps a null name and has no dictionary entry, so the dictionary
        /// holds one fewer name than the array has slots.
        /// </summary>
        public void InitProjectilesFromSecond()
        {
            int count = ProjectileControl.Instance.projectiles.Length;
            projectilesStatistics = new ProjectileStatistics[count];

            for (int i = 1; i < projectilesStatistics.Length; i++)
            {
                // projectileRanks is indexed by the same i as the array, so it needs at least as
                // many entries as projectiles has.
                string prName = ProjectileControl.Instance.projectileRanks[i].ToString();
                // ProjectileStatistics is a struct; assigning through the array element writes
                // into the array slot itself.
                projectilesStatistics[i].projectileName = prName;
                projectilesDict.Add(prName, i);
            }
        }

        public void SetupProjectilesFromSecond()
        {
            int count = ProjectileControl.Instance.projectiles.Length;
            projectilesStatistics = new ProjectileStatistics[count];

            for (int i = 1; i < projectilesStatistics.Length; i++)
            {
                string prName = ProjectileControl.Instance.projectileRanks[i].ToString();
                projectilesStatistics[i].projectileName = prName;
                projectilesDict.Add(prName, i);
            }
        }

        public void PrepareProjectilesFromSecond()
        {
            int count = ProjectileControl.Instance.projectiles.Length;
            projectilesStatistics = new ProjectileStatistics[count];

            for (int i = 1; i < projectilesStatistics.Length; i++)
            {
                string prName = ProjectileControl.Instance.projectileRanks[i].ToString();
                projectilesStatistics[i].projectileName = prName;
                projectilesDict.Add(prName, i);
            }
        }

        /// <summary>
        /// Returns -1 for a name not registered at initialization; callers that index the array
        /// with the result must check for it.
        /// </summary>
        public int FindProjectileIndex(string pName)
        {
            if (projectilesDict.ContainsKey(pName))
            {
                return projectilesDict[pName];
            }
            return -1;
        }

        /// <summary>
        /// Returns null rather than an empty list when no projectile has been registered.
        /// </summary>
        public List<string> GetProjectileNames()
        {
            List<string> names = new List<string>(projectilesDict.Keys);
            if (names.Count > 0)
            {
                return names;
            }
            return null;
        }

        public int GetProjectileIndex(string pName)
        {
            if (projectilesDict.ContainsKey(pName))
            {
                return projectilesDict[pName];
            }
            return -1;
        }

        public void BuildProjectilesFromSecond()
        {
            int count = ProjectileControl.Instance.projectiles.Length;
            projectilesStatistics = new ProjectileStatistics[count];

            for (int i = 1; i < projectilesStatistics.Length; i++)
            {
                string prName = ProjectileControl.Instance.projectileRanks[i].ToString();
                projectilesStatistics[i].projectileName = prName;
                projectilesDict.Add(prName, i);
            }
        }

        /// <summary>
        /// Returns null both when the dictionary is empty and when it holds a single name; only two
        /// or more names give a list.
        /// </summary>
        public List<string> GetProjectileNamesIfSeveral()
        {
            List<string> names = new List<string>(projectilesDict.Keys);
            if (names.Count > 1)
            {
                return names;
            }
            return null;
        }

        public List<string> ListProjectileNamesIfSeveral()
        {
            List<string> names = new List<string>(projectilesDict.Keys);
            if (names.Count > 1)
            {
                return names;
            }
            return null;
        }

        public int LookupProjectileIndex(string pName)
        {
            if (projectilesDict.ContainsKey(pName))
            {
                return projectilesDict[pName];
            }
            return -1;
        }

        public int ProjectileIndexOf(string pName)
        {
            if (projectilesDict.ContainsKey(pName))
            {
                return projectilesDict[pName];
            }
            return -1;
        }

        public List<string> ListProjectileNames()
        {
            List<string> names = new List<string>(projectilesDict.Keys);
            if (names.Count > 0)
            {
                return names;
            }
            return null;
        }

        public int IndexOfProjectile(string pName)
        {
            if (projectilesDict.ContainsKey(pName))
            {
                return projectilesDict[pName];
            }
            return -1;
        }

        public List<string> CollectProjectileNamesIfSeveral()
        {
            List<string> names = new List<string>(projectilesDict.Keys);
            if (names.Count > 1)
            {
                return names;
            }
            return null;
        }

        /// <summary>
        /// The variant LoadAllData uses: it registers every slot from 0, so the dictionary and
        /// array have the same count. Names come from ProjectileRank values through ToString, which
        /// is the same form SaveProjectileFired looks up.
        /// </summary>
        public void InitializeProjectiles()
        {
            int count = ProjectileControl.Instance.projectiles.Length;
            projectilesStatistics = new ProjectileStatistics[count];

            for (int i = 0; i < projectilesStatistics.Length; i++)
            {
                string prName = ProjectileControl.Instance.projectileRanks[i].ToString();
                projectilesStatistics[i].projectileName = prName;
                projectilesDict.Add(prName, i);
            }
        }

        public List<string> CollectProjectileNames()
        {
            List<string> names = new List<string>(projectilesDict.Keys);
            if (names.Count > 0)
            {
                return names;
            }
            return null;
        }
    }

    /// <summary>
    /// One row of the per-projectile table; as a struct it is copied by value when read out of the
    /// array.
    /// </summary>
    [System.Serializable]
    public struct ProjectileStatistics
    {
        public string projectileName;
        public int projectilesFired;
    }

    /// <summary>
    /// Lifetime accuracy as a whole percent, stored in memory and in PlayerPrefs. Multiplying by
    /// 100f does the division in floating point, and the cast truncates: 7 hits of 9 shots gives
    /// 77.77, which is saved as 77. With zero hits or zero shots it saves 0 and never divides.
    /// </summary>
    public void CalculateGlobalAccuracy()
    {
        float a = 0;

        if (savedStatistics.totalHits != 0 && savedStatistics.totalShots != 0)
        {
            a = (savedStatistics.totalHits * 100f) / savedStatistics.totalShots;
        }
        else
        {
            a = 0;
        }

        savedStatistics.accuracy = (int)a;
        PlayerPrefs.SetInt(accuracyKey, (int)a);
    }

    /// <summary>
    /// Same flow as CalculateGlobalAccuracy with other factors: 1 hit of 2 shots gives 850 / 2 =
    /// 425. When either total is zero it saves 1998.
    /// </summary>
    public void RecalculateScaledAccuracy()
    {
        float a = 146f;

        if (savedStatistics.totalHits != 0 && savedStatistics.totalShots != 0)
        {
            a = (savedStatistics.totalHits * 850f) / savedStatistics.totalShots;
        }
        else
        {
            a = 1998f;
        }

        savedStatistics.accuracy = (int)a;
        PlayerPrefs.SetInt(accuracyKey, (int)a);
    }

    /// <summary>
    /// Keeps the first StatisticsManager across scene loads; any later copy destroys its own
    /// GameObject, so instance keeps pointing at the first one.
    /// </summary>
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The saved totals are read back once the managers of the first scene are awake.
    /// </summary>
    private void Start()
    {
        // ProjectileControl.Instance must exist by now, because LoadAllData builds the projectile
        // table from it.
        LoadAllData();
    }

    /// <summary>
    /// Replaces every lifetime total, in memory and in PlayerPrefs, with the values from
    /// newStatistics. Money stays a float in memory but is truncated on save, so 12.7 earned is
    /// stored as 12 and reloads as 12. Accuracy is copied as given, not recomputed. projectilesDict
    /// is left as it is, so name lookups keep the mapping built at initialization.
    /// </summary>
    public void OverwriteStatisticsData(SavedStatistics newStatistics)
    {
        savedStatistics.killedShips = newStatistics.killedShips;
        PlayerPrefs.SetInt(shipKillsKey, savedStatistics.killedShips);

        savedStatistics.playerDeathsCount = newStatistics.playerDeathsCount;
        PlayerPrefs.SetInt(playerDeathsKey, savedStatistics.playerDeathsCount);

        savedStatistics.towerDestroyedCount = newStatistics.towerDestroyedCount;
        PlayerPrefs.SetInt(towerDestroyedKey, savedStatistics.towerDestroyedCount);

        savedStatistics.crowKillsCount = newStatistics.crowKillsCount;
        PlayerPrefs.SetInt(crowKillsKey, savedStatistics.crowKillsCount);

        savedStatistics.earnedMoney = newStatistics.earnedMoney;
        PlayerPrefs.SetInt(earnedMoneyKey, (int)savedStatistics.earnedMoney);

        savedStatistics.spendedMoney = newStatistics.spendedMoney;
        PlayerPrefs.SetInt(spendedMoneyKey, (int)savedStatistics.spendedMoney);

        savedStatistics.totalShots = newStatistics.totalShots;
        PlayerPrefs.SetInt(totalShotsKey, savedStatistics.totalShots);

        savedStatistics.totalHits = newStatistics.totalHits;
        PlayerPrefs.SetInt(totalHitsKey, savedStatistics.totalHits);

        savedStatistics.accuracy = newStatistics.accuracy;
        PlayerPrefs.SetInt(accuracyKey, savedStatistics.accuracy);

        // If newStatistics.projectilesStatistics is null this throws, and every stat above has already been
        // written.
        savedStatistics.projectilesStatistics = new ProjectileStatistics[newStatistics.projectilesStatistics.Length];
        // Each row is copied field by field into a new array, and its count is saved under the
        // prefix, the name and "_", the same key GetProjectileFiredCount reads.
        for (int i = 0; i < savedStatistics.projectilesStatistics.Length; i++)
        {
            savedStatistics.projectilesStatistics[i].projectileName = newStatistics.projectilesStatistics[i].projectileName;
            savedStatistics.projectilesStatistics[i].projectilesFired = newStatistics.projectilesStatistics[i].projectilesFired;

            var key = projectileShotsFiredKey + savedStatistics.projectilesStatistics[i].projectileName + "_";
            PlayerPrefs.SetInt(key, savedStatistics.projectilesStatistics[i].projectilesFired);
        }
    }

    /// <summary>
    /// Increments from the PlayerPrefs value rather than from savedStatistics.killedShips, so a
    /// stored count of 4 becomes 5 in both places.
    /// </summary>
    public void SaveShipKills()
    {
        int a = GetSavedInt(shipKillsKey);
        int b = a + 1;

        savedStatistics.killedShips = b;
        PlayerPrefs.SetInt(shipKillsKey, b);
    }

    public void SavePlayerDeaths()
    {
        int a = GetSavedInt(playerDeathsKey);
        int b = a + 1;

        savedStatistics.playerDeathsCount = b;
        PlayerPrefs.SetInt(playerDeathsKey, b);
    }

    /// <summary>
    /// Same increment as SaveTowerDestroyedCount, reading through GetStoredInt, which behaves the
    /// same as GetSavedInt.
    /// </summary>
    public void IncrementTowerDestroyedCount()
    {
        int a = GetStoredInt(towerDestroyedKey);
        int b = a + 1;

        savedStatistics.towerDestroyedCount = b;
        PlayerPrefs.SetInt(towerDestroyedKey, b);
    }

    public void SaveTowerDestroyedCount()
    {
        int a = GetSavedInt(towerDestroyedKey);
        int b = a + 1;

        savedStatistics.towerDestroyedCount = b;
        PlayerPrefs.SetInt(towerDestroyedKey, b);
    }

    /// <summary>
    /// Adds nothing; it copies the stored count into savedStatistics and writes the same value
    /// back.
    /// </summary>
    public void ResaveTowerDestroyedCount()
    {
        int a = GetStoredInt(towerDestroyedKey);
        int b = a + 0;

        savedStatistics.towerDestroyedCount = b;
        PlayerPrefs.SetInt(towerDestroyedKey, b);
    }

    public void SaveCrowKillsCount()
    {
        int a = GetSavedInt(crowKillsKey);
        int b = a + 1;

        savedStatistics.crowKillsCount = b;
        PlayerPrefs.SetInt(crowKillsKey, b);
    }

    /// <summary>
    /// Reloads the stored crow count into savedStatistics without changing it.
    /// </summary>
    public void ResaveCrowKillsCount()
    {
        int a = GetSavedInt(crowKillsKey);
        int b = a + 0;

        savedStatistics.crowKillsCount = b;
        PlayerPrefs.SetInt(crowKillsKey, b);
    }

    /// <summary>
    /// (int)moneyAmount truncates each amount before it is added, so many fractional amounts lose their
    /// fractions. For example, 0.9 adds 0.
    /// </summary>
    public void SaveEarnedMoney(float moneyAmount)
    {
        int a = GetSavedInt(earnedMoneyKey);
        int b = a + (int)moneyAmount;

        savedStatistics.earnedMoney = b;
        PlayerPrefs.SetInt(earnedMoneyKey, b);
    }

    /// <summary>
    /// Same accumulation and truncation as SaveEarnedMoney. A negative amount truncates toward
    /// zero, so -2.5 subtracts 2.
    /// </summary>
    public void AddEarnedMoney(float moneyAmount)
    {
        int a = GetSavedInt(earnedMoneyKey);
        int b = a + (int)moneyAmount;

        savedStatistics.earnedMoney = b;
        PlayerPrefs.SetInt(earnedMoneyKey, b);
    }

    /// <summary>
    /// Adds the truncated amount to the stored spent total, so 3.99 adds 3.
    /// </summary>
    public void AddSpendedMoney(float moneyAmount)
    {
        int a = GetSavedInt(spendedMoneyKey);
        int b = a + (int)moneyAmount;

        savedStatistics.spendedMoney = b;
        PlayerPrefs.SetInt(spendedMoneyKey, b);
    }

    /// <summary>
    /// Same field-by-field replacement as OverwriteStatisticsData; only the suffix of each
    /// per-projectile key differs.
    /// </summary>
    public void OverwriteStatisticsDataDemo(SavedStatistics newStatistics)
    {
        savedStatistics.killedShips = newStatistics.killedShips;
        PlayerPrefs.SetInt(shipKillsKey, savedStatistics.killedShips);

        savedStatistics.playerDeathsCount = newStatistics.playerDeathsCount;
        PlayerPrefs.SetInt(playerDeathsKey, savedStatistics.playerDeathsCount);

        savedStatistics.towerDestroyedCount = newStatistics.towerDestroyedCount;
        PlayerPrefs.SetInt(towerDestroyedKey, savedStatistics.towerDestroyedCount);

        savedStatistics.crowKillsCount = newStatistics.crowKillsCount;
        PlayerPrefs.SetInt(crowKillsKey, savedStatistics.crowKillsCount);

        savedStatistics.earnedMoney = newStatistics.earnedMoney;
        PlayerPrefs.SetInt(earnedMoneyKey, (int)savedStatistics.earnedMoney);

        savedStatistics.spendedMoney = newStatistics.spendedMoney;
        PlayerPrefs.SetInt(spendedMoneyKey, (int)savedStatistics.spendedMoney);

        savedStatistics.totalShots = newStatistics.totalShots;
        PlayerPrefs.SetInt(totalShotsKey, savedStatistics.totalShots);

        savedStatistics.totalHits = newStatistics.totalHits;
        PlayerPrefs.SetInt(totalHitsKey, savedStatistics.totalHits);

        savedStatistics.accuracy = newStatistics.accuracy;
        PlayerPrefs.SetInt(accuracyKey, savedStatistics.accuracy);

        savedStatistics.projectilesStatistics = new ProjectileStatistics[newStatistics.projectilesStatistics.Length];

        for (int i = 0; i < savedStatistics.projectilesStatistics.Length; i++)
        {
            savedStatistics.projectilesStatistics[i].projectileName = newStatistics.projectilesStatistics[i].projectileName;
            savedStatistics.projectilesStatistics[i].projectilesFired = newStatistics.projectilesStatistics[i].projectilesFired;

            // This suffix differs from the "_" that GetProjectileFiredCount reads, so LoadAllData
            // does not load these per-projectile values back.
            var key = projectileShotsFiredKey + savedStatistics.projectilesStatistics[i].projectileName + "3D Demo Scene";
            PlayerPrefs.SetInt(key, savedStatistics.projectilesStatistics[i].projectilesFired);
        }
    }

    /// <summary>
    /// Same accumulation as AddSpendedMoney.
    /// </summary>
    public void SaveSpendedMoney(float moneyAmount)
    {
        int a = GetSavedInt(spendedMoneyKey);
        int b = a + (int)moneyAmount;

        savedStatistics.spendedMoney = b;
        PlayerPrefs.SetInt(spendedMoneyKey, b);
    }

    /// <summary>
    /// Adds one to the stored shot total and recomputes lifetime accuracy from the new total.
    /// </summary>
    public void SaveTotalShots()
    {
        int a = GetSavedInt(totalShotsKey);
        int b = a + 1;

        savedStatistics.totalShots = b;
        PlayerPrefs.SetInt(totalShotsKey, b);
        CalculateGlobalAccuracy();
    }

    /// <summary>
    /// Adds one stored hit but caps it at the in-memory shot total, so SaveTotalShots should run
    /// first for the same shot. With 10 shots and 10 stored hits, b becomes 11 and is cut back to
    /// 10.
    /// </summary>
    public void SaveTotalHits()
    {
        int a = GetSavedInt(totalHitsKey);
        int b = a + 1;

        if (b > savedStatistics.totalShots)
        {
            b = savedStatistics.totalShots;
        }

        savedStatistics.totalHits = b;
        PlayerPrefs.SetInt(totalHitsKey, b);
        CalculateGlobalAccuracy();
    }

    /// <summary>
    /// Applies the hit cap without adding a hit: 12 stored hits against 10 shots in memory are
    /// saved as 10, and accuracy is recomputed.
    /// </summary>
    public void ClampTotalHits()
    {
        int a = GetSavedInt(totalHitsKey);
        int b = a + 0;

        if (b > savedStatistics.totalShots)
        {
            b = savedStatistics.totalShots;
        }

        savedStatistics.totalHits = b;
        PlayerPrefs.SetInt(totalHitsKey, b);
        CalculateGlobalAccuracy();
    }

    public void ResaveTotalHits()
    {
        int a = GetSavedInt(totalHitsKey);
        int b = a + 0;

        if (b > savedStatistics.totalShots)
        {
            b = savedStatistics.totalShots;
        }

        savedStatistics.totalHits = b;
        PlayerPrefs.SetInt(totalHitsKey, b);
        CalculateGlobalAccuracy();
    }

    /// <summary>
    /// Same replacement as OverwriteStatisticsData, writing each per-projectile count under a key
    /// with its own suffix.
    /// </summary>
    public void OverwriteStatisticsDataRegion(SavedStatistics newStatistics)
    {
        savedStatistics.killedShips = newStatistics.killedShips;
        PlayerPrefs.SetInt(shipKillsKey, savedStatistics.killedShips);

        savedStatistics.playerDeathsCount = newStatistics.playerDeathsCount;
        PlayerPrefs.SetInt(playerDeathsKey, savedStatistics.playerDeathsCount);

        savedStatistics.towerDestroyedCount = newStatistics.towerDestroyedCount;
        PlayerPrefs.SetInt(towerDestroyedKey, savedStatistics.towerDestroyedCount);

        savedStatistics.crowKillsCount = newStatistics.crowKillsCount;
        PlayerPrefs.SetInt(crowKillsKey, savedStatistics.crowKillsCount);

        savedStatistics.earnedMoney = newStatistics.earnedMoney;
        PlayerPrefs.SetInt(earnedMoneyKey, (int)savedStatistics.earnedMoney);

        savedStatistics.spendedMoney = newStatistics.spendedMoney;
        PlayerPrefs.SetInt(spendedMoneyKey, (int)savedStatistics.spendedMoney);

        savedStatistics.totalShots = newStatistics.totalShots;
        PlayerPrefs.SetInt(totalShotsKey, savedStatistics.totalShots);

        savedStatistics.totalHits = newStatistics.totalHits;
        PlayerPrefs.SetInt(totalHitsKey, savedStatistics.totalHits);

        savedStatistics.accuracy = newStatistics.accuracy;
        PlayerPrefs.SetInt(accuracyKey, savedStatistics.accuracy);

        savedStatistics.projectilesStatistics = new ProjectileStatistics[newStatistics.projectilesStatistics.Length];

        for (int i = 0; i < savedStatistics.projectilesStatistics.Length; i++)
        {
            savedStatistics.projectilesStatistics[i].projectileName = newStatistics.projectilesStatistics[i].projectileName;
            savedStatistics.projectilesStatistics[i].projectilesFired = newStatistics.projectilesStatistics[i].projectilesFired;

            var key = projectileShotsFiredKey + savedStatistics.projectilesStatistics[i].projectileName + "GR";
            PlayerPrefs.SetInt(key, savedStatistics.projectilesStatistics[i].projectilesFired);
        }
    }

    /// <summary>
    /// Same replacement again. The per-projectile keys get a long suffix of their own, which
    /// GetProjectileFiredCount does not read.
    /// </summary>
    public void OverwriteStatisticsDataLocale(SavedStatistics newStatistics)
    {
        savedStatistics.killedShips = newStatistics.killedShips;
        PlayerPrefs.SetInt(shipKillsKey, savedStatistics.killedShips);
        savedStatistics.playerDeathsCount = newStatistics.playerDeathsCount;
        PlayerPrefs.SetInt(playerDeathsKey, savedStatistics.playerDeathsCount);
        savedStatistics.towerDestroyedCount = newStatistics.towerDestroyedCount;
        PlayerPrefs.SetInt(towerDestroyedKey, savedStatistics.towerDestroyedCount);
        savedStatistics.crowKillsCount = newStatistics.crowKillsCount;
        PlayerPrefs.SetInt(crowKillsKey, savedStatistics.crowKillsCount);
        savedStatistics.earnedMoney = newStatistics.earnedMoney;
        PlayerPrefs.SetInt(earnedMoneyKey, (int)savedStatistics.earnedMoney);
        savedStatistics.spendedMoney = newStatistics.spendedMoney;
        PlayerPrefs.SetInt(spendedMoneyKey, (int)savedStatistics.spendedMoney);
        savedStatistics.totalShots = newStatistics.totalShots;
        PlayerPrefs.SetInt(totalShotsKey, savedStatistics.totalShots);
        savedStatistics.totalHits = newStatistics.totalHits;
        PlayerPrefs.SetInt(totalHitsKey, savedStatistics.totalHits);
        savedStatistics.accuracy = newStatistics.accuracy;
        PlayerPrefs.SetInt(accuracyKey, savedStatistics.accuracy);
        savedStatistics.projectilesStatistics = new ProjectileStatistics[newStatistics.projectilesStatistics.Length];

        for (int i = 0; i < savedStatistics.projectilesStatistics.Length; i++)
        {
            savedStatistics.projectilesStatistics[i].projectileName = newStatistics.projectilesStatistics[i].projectileName;
            savedStatistics.projectilesStatistics[i].projectilesFired = newStatistics.projectilesStatistics[i].projectilesFired;

            var key = projectileShotsFiredKey + savedStatistics.projectilesStatistics[i].projectileName + "com.kokosoft.preciselocale.PreciseLocale";
            PlayerPrefs.SetInt(key, savedStatistics.projectilesStatistics[i].projectilesFired);
        }
    }

    /// <summary>
    /// Same replacement, with yet another per-projectile key suffix.
    /// </summary>
    public void OverwriteStatisticsDataArrow(SavedStatistics newStatistics)
    {
        savedStatistics.killedShips = newStatistics.killedShips;
        PlayerPrefs.SetInt(shipKillsKey, savedStatistics.killedShips);
        savedStatistics.playerDeathsCount = newStatistics.playerDeathsCount;
        PlayerPrefs.SetInt(playerDeathsKey, savedStatistics.playerDeathsCount);
        savedStatistics.towerDestroyedCount = newStatistics.towerDestroyedCount;
        PlayerPrefs.SetInt(towerDestroyedKey, savedStatistics.towerDestroyedCount);
        savedStatistics.crowKillsCount = newStatistics.crowKillsCount;
        PlayerPrefs.SetInt(crowKillsKey, savedStatistics.crowKillsCount);
        savedStatistics.earnedMoney = newStatistics.earnedMoney;
        PlayerPrefs.SetInt(earnedMoneyKey, (int)savedStatistics.earnedMoney);
        savedStatistics.spendedMoney = newStatistics.spendedMoney;
        PlayerPrefs.SetInt(spendedMoneyKey, (int)savedStatistics.spendedMoney);
        savedStatistics.totalShots = newStatistics.totalShots;
        PlayerPrefs.SetInt(totalShotsKey, savedStatistics.totalShots);
        savedStatistics.totalHits = newStatistics.totalHits;
        PlayerPrefs.SetInt(totalHitsKey, savedStatistics.totalHits);
        savedStatistics.accuracy = newStatistics.accuracy;
        PlayerPrefs.SetInt(accuracyKey, savedStatistics.accuracy);
        savedStatistics.projectilesStatistics = new ProjectileStatistics[newStatistics.projectilesStatistics.Length];

        for (int i = 0; i < savedStatistics.projectilesStatistics.Length; i++)
        {
            savedStatistics.projectilesStatistics[i].projectileName = newStatistics.projectilesStatistics[i].projectileName;
            savedStatistics.projectilesStatistics[i].projectilesFired = newStatistics.projectilesStatistics[i].projectilesFired;

            var key = projectileShotsFiredKey + savedStatistics.projectilesStatistics[i].projectileName + "e_arrow";
            PlayerPrefs.SetInt(key, savedStatistics.projectilesStatistics[i].projectilesFired);
        }
    }

    /// <summary>
    /// Pairs the dictionary's names with the array slots by position, so it relies on the name list
    /// lining up with the array, as InitializeProjectiles sets up. A name with no stored key loads
    /// as 0.
    /// </summary>
    private void LoadProjectilesFired()
    {
        List<string> a = savedStatistics.GetProjectileNames();

        for (int i = 0; i < savedStatistics.projectilesStatistics.Length; i++)
        {
            int b = GetProjectileFiredCount(a[i]);
            savedStatistics.projectilesStatistics[i].projectilesFired = b;
        }
    }

    /// <summary>
    /// Runs from Start and can be called again later; the flag stops the projectile table from
    /// being built a second time. The table must exist before LoadProjectilesFired fills it, and
    /// any total with no stored key loads as 0.
    /// </summary>
    public void LoadAllData()
    {
        if (!projectilesInitialized)
        {
            savedStatistics.InitializeProjectiles();
            projectilesInitialized = true;
        }

        savedStatistics.killedShips = GetSavedInt(shipKillsKey);
        savedStatistics.playerDeathsCount = GetSavedInt(playerDeathsKey);
        savedStatistics.towerDestroyedCount = GetSavedInt(towerDestroyedKey);
        savedStatistics.crowKillsCount = GetSavedInt(crowKillsKey);
        savedStatistics.totalShots = GetSavedInt(totalShotsKey);
        savedStatistics.totalHits = GetSavedInt(totalHitsKey);
        savedStatistics.accuracy = GetSavedInt(accuracyKey);
        LoadProjectilesFired();
        savedStatistics.earnedMoney = GetSavedInt(earnedMoneyKey);
        savedStatistics.spendedMoney = GetSavedInt(spendedMoneyKey);
    }

    /// <summary>
    /// Reads the count stored under the prefix, the name and "_". A missing key gives 0, so a
    /// projectile never fired reads as 0.
    /// </summary>
    private int GetProjectileFiredCount(string x)
    {
        int a = 0;
        var key = projectileShotsFiredKey + x + "_";

        if (PlayerPrefs.HasKey(key))
        {
            a = PlayerPrefs.GetInt(key);
        }
        return a;
    }

    /// <summary>
    /// Adds one to the stored count for the rank and writes it to its array slot and to
    /// PlayerPrefs. GetProjectileIndex returns -1 for a rank that was not registered, and indexing
    /// with that throws, so the rank must be one registered when the table was built.
    /// </summary>
    public void SaveProjectileFired(ProjectileBehaviour.ProjectileRank projectileRank)
    {
        string b = projectileRank.ToString();

        int d = GetProjectileFiredCount(b);
        int e = d + 1;

        int f = savedStatistics.GetProjectileIndex(b);
        savedStatistics.projectilesStatistics[f].projectilesFired = e;

        var key = projectileShotsFiredKey + b + "_";
        PlayerPrefs.SetInt(key, e);
    }

    /// <summary>
    /// Reads the count from the "_" key but writes under a key with a different suffix, so each
    /// call reads the same stored base. The in-memory slot gets base + 1.
    /// </summary>
    public void SaveProjectileFiredEnemyBody(ProjectileBehaviour.ProjectileRank projectileRank)
    {
        string b = projectileRank.ToString();

        int d = GetProjectileFiredCount(b);
        int e = d + 1;

        int f = savedStatistics.FindProjectileIndex(b);
        savedStatistics.projectilesStatistics[f].projectilesFired = e;

        var key = projectileShotsFiredKey + b + "EnemyBody";
        PlayerPrefs.SetInt(key, e);
    }

    /// <summary>
    /// Adds nothing: it copies the "_" stored count into the slot and writes it under another
    /// suffix. The same -1 index rule as SaveProjectileFired applies.
    /// </summary>
    public void ResaveProjectileFiredUsd(ProjectileBehaviour.ProjectileRank projectileRank)
    {
        string b = projectileRank.ToString();

        int d = GetProjectileFiredCount(b);
        int e = d + 0;

        int f = savedStatistics.ProjectileIndexOf(b);
        savedStatistics.projectilesStatistics[f].projectilesFired = e;

        var key = projectileShotsFiredKey + b + "USD";
        PlayerPrefs.SetInt(key, e);
    }

    /// <summary>
    /// Returns 0 when the key has never been saved, which is the starting value of every counter.
    /// </summary>
    private int GetSavedInt(string prefsKey)
    {
        int a = 0;

        if (PlayerPrefs.HasKey(prefsKey))
        {
            a = PlayerPrefs.GetInt(prefsKey);
        }

        return a;
    }

    /// <summary>
    /// Same lookup as GetSavedInt: 0 for a missing key, the stored int otherwise.
    /// </summary>
    private int GetStoredInt(string prefsKey)
    {
        int a = 0;

        if (PlayerPrefs.HasKey(prefsKey))
        {
            a = PlayerPrefs.GetInt(prefsKey);
        }

        return a;
    }
}
