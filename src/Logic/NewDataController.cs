/*
 * Holds the player's money, equipped items, per-item purchase states and settings in one singleton
 * that persists across scenes. Awake loads these from PlayerPrefs and writes a default wherever a
 * key is missing. Gameplay code reads and changes the in-memory fields through the Get, Set, Buy
 * and Upgrade methods. The range-checked setters change memory only, and the Save methods write
 * single keys back to PlayerPrefs. UpdateItemData copies the live state and the PlayerShop slots
 * into the six saved-data records, while the Overwrite methods apply record values back to the
 * live state and PlayerPrefs. Money changes are raised through the static OnMoneyChanged event and
 * reported to StatisticsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Logic
{
    public class NewDataController : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake; any later instance destroys its own GameObject.
        /// </summary>
        public static NewDataController Instance;
        public bool reservedFlag = false;
        /// <summary>
        /// Upper bound for catapult states, which double as catapult levels. SetCatapultState
        /// accepts 0 through this value, and the upgrade methods stop once the current catapult
        /// reaches it.
        /// </summary>
        private int maxCatapultLevel = 11;

        /// <summary>
        /// Balance held in memory. AddMoney, AddBonusMoney, SpendMoney and SetMoney change it, but
        /// the change reaches the Money key only through SaveMoney.
        /// </summary>
        [SerializeField]
        private float _playerMoney;

        /// <summary>
        /// Index into catapultStates; SetCurrentCatapultType accepts only indices inside that
        /// array.
        /// </summary>
        private int currentCatapultType = 0;   // 0 - light (by default)
        /// <summary>
        /// SetCurrentHelmet and SetCurrentShield accept -1 or an index inside helmetStates or
        /// shieldStates respectively; any other value is ignored.
        /// </summary>
        private int currentHelmet; // -1 - nothing (by default)
        private int currentShield; // -1 - no shield (by default); 0 - first shield

        private AimingHelpType aimingHelp;
        private ControlHandednessMode controlHand = ControlHandednessMode.LeftHand;
        private NotificationsState localNotifications;
        private GameMode gameMode;

        /// <summary>
        /// Per-item keys are a prefix followed by the array index, for example catapult/3 or
        /// shield_0.
        /// </summary>
        private string catapultPrefsPrefix = "catapult/";
        private string helmetPrefsPrefix = "helmets_";
        private string shieldPrefsPrefix = "shield_";
        private string upgradePrefsPrefix = "upgrade_";

        /// <summary>
        /// The array lengths come from the inspector. They set how many items of each kind are
        /// loaded and saved and how large the records are, and shop slots are matched to entries by
        /// position.
        /// </summary>
        [Space(5)]
        public int[] helmetStates; // helmet states: 0 - not buyed, 1 - buyed, 2 - playing now
        /// <summary>
        /// SetShieldState and SetHelmetState store only 0 or 1, so the value 2 listed in these
        /// comments is rejected by those setters.
        /// </summary>
        public int[] shieldStates; // shield states: 0 - not buyed, 1 - buyed, 2 - playing now
        /// <summary>
        /// Entries range from 0 to maxCatapultLevel and serve as levels; UpgradeCurrentCatapult
        /// raises the current one by 1 per call.
        /// </summary>
        public int[] catapultStates; // catapult states: 0 - not buyed, 1 - buyed, 2 - playing now
        /// <summary>
        /// SetUpgradesState accepts 0 through 5, but OverwriteUpgradeData writes the record's level
        /// without that check.
        /// </summary>
        public int[] upgradeStates; // upgrades states: 0 - not buyed, 1 - buyed, 3 - purchases 1, 4 - purchases 2, 5 - purchases 3

        /// <summary>
        /// These counts size the projectile and skill records in CreateSavedData, since this class
        /// keeps no state arrays for those kinds.
        /// </summary>
        public int projectileSlots = 0;
        public int skillSlots = 0;
        /// <summary>
        /// AddMoney passes false for isSpending, while SpendMoney and AddBonusMoney pass true.
        /// </summary>
        public delegate void MoneyChangedHandler(float amount, bool isSpending);
        public static event MoneyChangedHandler OnMoneyChanged;
            

        /// <summary>
        /// Awake builds these records fresh in CreateSavedData; UpdateItemData fills them from live
        /// state, and the Overwrite methods read them back.
        /// </summary>
        [SerializeField, Header("==== Save/Load Data ====")]
        public CatapultSavedData catapultsData;
        [SerializeField]
        public ProjectileSavedData projectilesData;
        [SerializeField]
        public ShieldsSavedData shieldsData;
        [SerializeField]
        public UpgradesSavedData upgradesData;
        [SerializeField]
        public SkillsSavedData skillsData;
        [SerializeField]
        public HelmetsSavedData helmetsData;

        /// <summary>
        /// Writes the notifications state under the Sound key; OverwriteMainData routes its
        /// soundState argument into that same state.
        /// </summary>
        public void SaveSound()
        {
            PlayerPrefs.SetInt("Sound", (int)localNotifications);
        }

        /// <summary>
        /// PlayerPrefs.GetInt returns 0 for a missing key, so an install that never stored it reads
        /// intro state 0.
        /// </summary>
        public int GetTutorialIntroState()
        {
            return PlayerPrefs.GetInt("Tutorial_Intro");
        }

        /// <summary>
        /// Stores and saves the state only; the notification manager is not told here, which is
        /// SetNotifications' job.
        /// </summary>
        public void SetNotificationsState(NotificationsState state)
        {
            localNotifications = state;
            SaveLocalNotifications();
        }

        /// <summary>
        /// Returns maxCatapultLevel, as GetMaximumCatapultLevel and GetCatapultLevelCap also do.
        /// </summary>
        public int GetCatapultLevelLimit()
        {
            return maxCatapultLevel;
        }

        public int GetSavedEnemy()
        {
            return PlayerPrefs.GetInt("Enemy");
        }

        /// <summary>
        /// An index outside shieldStates throws.
        /// </summary>
        public void SaveShieldState(int shieldIndex)
        {
            PlayerPrefs.SetInt(shieldPrefsPrefix + shieldIndex, shieldStates[shieldIndex]);
        }

        public int GetCurrentShield()
        {
            return currentShield;
        }

        public void SavePlayer(int playerIndex)
        {
            PlayerPrefs.SetInt("Player", playerIndex);
        }

        public int GetMaximumCatapultLevel()
        {
            return maxCatapultLevel;
        }

        /// <summary>
        /// Copies the current selections, then one entry per PlayerShop slot, into the six records.
        /// When no PlayerShop is in the scene the method returns and the records stay as they were.
        /// </summary>
        public void UpdateItemData()
        {
            // FindObjectOfType looks through the loaded scenes for an active PlayerShop.
            PlayerShop playerShop = FindObjectOfType<PlayerShop>();
            if (playerShop == null)
                return;

            catapultsData.SetCurrentCatapult(GetCurrentCatapultType());

            // Slots are matched to catapultStates by position, so more catapult slots than
            // catapultStates entries makes the lookup throw. The state is passed as both level and
            // progression: state 4 gives level 4 and progression 4.
            for (int i = 0; i < playerShop.CatapultSlots.Length; i++)
            {
                string catapultPurchaseShopId = playerShop.CatapultSlots[i].ItemName;
                int catapultPurchaseLevel = catapultStates[i];
                int catapultPurchaseProgression = catapultPurchaseLevel;

                catapultsData.SetCatapultData(i, catapultPurchaseShopId, catapultPurchaseLevel, catapultPurchaseProgression);
            }

            // Needs ProjectileControl.Instance to exist; it is used without a null check here.
            projectilesData.SetSelectedProjectiles(ProjectileControl.Instance.equippedProjectiles);

            // The count comes from the slot's item count truncated to int, and the flag comes from
            // mIsShown.
            for (int i = 0; i < playerShop.ProjectileSlots.Length; i++)
            {
                string projectileShopId = playerShop.ProjectileSlots[i].ItemName;
                int projectilesCount = (int)playerShop.ProjectileSlots[i].GetItemCount();
                bool isProjectilePurchased = playerShop.ProjectileSlots[i].mIsShown;

                projectilesData.SetProjectileData(i, projectileShopId, projectilesCount, isProjectilePurchased);
            }

            // The shield, upgrade and helmet loops index their state arrays by slot position in
            // the same way as the catapult loop.
            shieldsData.SetCurrentShield(GetCurrentShieldIndex());

            for (int i = 0; i < playerShop.ShieldSlots.Length; i++)
            {
                string shieldPurchasePrefabId = playerShop.ShieldSlots[i].ItemName;
                int shieldPurchaseShopIndex = shieldStates[i];
                bool isShieldPurchased = playerShop.ShieldSlots[i].mIsShown;

                shieldsData.SetShieldData(i, shieldPurchasePrefabId, shieldPurchaseShopIndex, isShieldPurchased);
            }

            for (int i = 0; i < playerShop.UpgradeSlots.Length; i++)
            {
                string upgradePrefabId = playerShop.UpgradeSlots[i].ItemName;
                int upgradeShopIndex = upgradeStates[i];
                // Progression comes from the shop slot, while the level comes from upgradeStates.
                int upgradePurchaseProgression = playerShop.UpgradeSlots[i].purchaseProgression;
                bool isUpgradeLocked = playerShop.UpgradeSlots[i].mIsShown;

                upgradesData.SetUpgradeData(i, upgradePrefabId, upgradeShopIndex, upgradePurchaseProgression, isUpgradeLocked);
            }

            // Needs SkillsControl.Instance to exist; it is used without a null check here.
            skillsData.SetSelectedSkills(SkillsControl.Instance.slotSkills);
            // The skill level comes from the slot's item count, since this class keeps no skill
            // state array.
            for (int i = 0; i < playerShop.SkillsSlots.Length; i++)
            {
                string skillPrefabId = playerShop.SkillsSlots[i].ItemName;
                int skillUpgradeLevel = (int)playerShop.SkillsSlots[i].GetItemCount();
                int skillPurchaseProgression = playerShop.SkillsSlots[i].purchaseProgression;
                bool isSkillPurchased = playerShop.SkillsSlots[i].mIsShown;

                skillsData.SetSkillData(i, skillPrefabId, skillUpgradeLevel, skillPurchaseProgression, isSkillPurchased);
            }

            helmetsData.SetCurrentHelmet(GetCurrentHelmetIndex());
            for (int i = 0; i < playerShop.HelmetSlots.Length; i++)
            {
                string helmetPrefabId = playerShop.HelmetSlots[i].ItemName;
                int helmetShopIndex = helmetStates[i];
                bool isHelmetPurchased = playerShop.HelmetSlots[i].mIsShown;

                helmetsData.SetHelmetData(i, helmetPrefabId, helmetShopIndex, isHelmetPurchased);
            }
        }
      
        public int GetCatapultCount()
        {
            return catapultStates.Length;
        }

        /// <summary>
        /// True while the current catapult is below maxCatapultLevel: level 10 gives true and 11
        /// gives false.
        /// </summary>
        public bool CheckUpgradeCatapult()
        {
            if (GetCurrentCatapultLevel() < maxCatapultLevel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates the record, then the live index, then the CurrentShield key. An index outside -1
        /// to shieldStates.Length - 1 still reaches the record's setter, but the live index and the
        /// saved key stay unchanged.
        /// </summary>
        public void OverwriteCurrentShield(int shieldIndex)
        {
            shieldsData.SetCurrentShield(shieldIndex);

            SetCurrentShield(shieldIndex);
            SaveCurrentShield();
        }

        public void SaveCurrentHelmet()
        {
            PlayerPrefs.SetInt("CurrentHelmet", currentHelmet);
        }

        // default settings and savings data
        private void LoadOrCreateDefaults()
        {
            // MONEY
            if (!PlayerPrefs.HasKey("Money"))
            {
                // SetMoney does not write PlayerPrefs, so the default is stored explicitly.
                SetMoney(0);
                PlayerPrefs.SetFloat("Money", 0);
            }
            else
            {
                // SetMoney ignores a negative stored balance, which leaves the serialized field
                // value in place.
                SetMoney(PlayerPrefs.GetFloat("Money"));
            }

            // CATAPULT
            if (!PlayerPrefs.HasKey("CurrentCatapult"))
            {
                // Catapult 0 is the default selection, which matches LoadCatapultStates marking
                // catapult 0 as owned on a fresh install.
                SetCurrentCatapultType(0);
                PlayerPrefs.SetInt("CurrentCatapult", 0);

            }
            else
            {
                // A stored index outside catapultStates is ignored, so the field keeps its initial
                // 0.
                SetCurrentCatapultType(PlayerPrefs.GetInt("CurrentCatapult"));
            }

            // HELMET
            if (!PlayerPrefs.HasKey("CurrentHelmet"))
            {
                // -1 means nothing is equipped; shields below follow the same convention.
                SetCurrentHelmet(-1);
                PlayerPrefs.SetInt("CurrentHelmet", -1);
            }
            else
            {
                SetCurrentHelmet(PlayerPrefs.GetInt("CurrentHelmet"));
            }

            // SHIELD
            if (!PlayerPrefs.HasKey("CurrentShield"))
            {
                SetCurrentShield(-1);
                PlayerPrefs.SetInt("CurrentShield", -1);
            }
            else
            {
                SetCurrentShield(PlayerPrefs.GetInt("CurrentShield"));
            }

            // AIMING
            if (!PlayerPrefs.HasKey("AimingHelp"))
            {
                // SetAimingHelp saves through SaveAimingType, so the default is written without a
                // separate call.
                SetAimingHelp(AimingHelpType.None);
            }
            else
            {
                SetAimingHelp((AimingHelpType)PlayerPrefs.GetInt("AimingHelp"));
            }

            // CONTROL HAND
            if (!PlayerPrefs.HasKey("ControlHand"))
            {
                SetControlHand(ControlHandednessMode.LeftHand);
                // 0 is the stored form of ControlHandednessMode.LeftHand.
                PlayerPrefs.SetInt("ControlHand", 0);
            }
            else
            {
                SetControlHand((ControlHandednessMode)PlayerPrefs.GetInt("ControlHand"));
            }

            // NOTIFICATION
            if (!PlayerPrefs.HasKey("LocalNotifications"))
            {
                // SetLocalNotifications already writes this key; the next line writes it again, so
                // it ends up holding 1.
                SetLocalNotifications(NotificationsState.On);
                PlayerPrefs.SetInt("LocalNotifications", 1);
            }
            else
            {
                SetLocalNotifications((NotificationsState)PlayerPrefs.GetInt("LocalNotifications"));
            }
        }

        /// <summary>
        /// Zero and negative amounts are ignored. The balance changes in memory only, so callers
        /// need SaveMoney to keep it.
        /// </summary>
        public void AddMoney(float moneyAmount)
        {
            if (moneyAmount > 0)
            {
                _playerMoney += moneyAmount;
                UpdateMoneyEvent(moneyAmount, false);
                // Runs after the event, so listeners see the new balance before statistics are
                // recorded.
                StatisticsManager.instance.SaveEarnedMoney(moneyAmount);
            }
        }

        public int GetCurrentHelmet()
        {
            return currentHelmet;
        }

        /// <summary>
        /// An owned catapult starts at state 1, so level 1 maps to sprite index 0; a current
        /// catapult at state 0 gives -1.
        /// </summary>
        public int GetCurrentCatapultLevelForSprites()
        {
            return catapultStates[currentCatapultType] - 1; // -1 bc there is zero level
        }

        public int GetCurrentCatapultType()
        {
            return currentCatapultType;
        }

        public int GetFirstLevelState()
        {
            return PlayerPrefs.GetInt("Level1");
        }

        ///<summary>
        ///if we are doing this, we need to overwrite datas about item purchases
        ///</summary>
        public void OverwriteCurrentCatapult(int catapultIndex)
        {
            catapultsData.SetCurrentCatapult(catapultIndex);

            SetCurrentCatapultType(catapultIndex);
            // Writes the chosen catapult's state entry; the CurrentCatapult key is written only by
            // SaveCurrentCatapultType.
            SaveCatapultState(catapultIndex);
        }

        public AimingHelpType GetAimingHelp()
        {
            return aimingHelp;
        }

        ///<summary>
        ///When we buy catapult
        ///</summary>
        public void BuyCatapult(int catapultIndex)
        {
            // Sets state 1 without touching the balance; an index outside catapultStates throws.
            catapultStates[catapultIndex] = 1;
            SaveCatapultState(catapultIndex);
        }

        public void OverwriteCurrentHelmet(int helmetIndex)
        {
            helmetsData.SetCurrentHelmet(helmetIndex);

            SetCurrentHelmet(helmetIndex);

            // SaveHelmetState writes the helmet's state entry and skips -1; the CurrentHelmet key
            // is written only by SaveCurrentHelmet.
            SaveHelmetState(helmetIndex);
        }

        public void SetNotifications()
        {
            NotificationsState notifications = GetLocalNotifications();
            // Any value other than Off or On changes nothing.
            if (notifications == NotificationsState.Off)
            {
                Logic.Global.GameNotificationManager.instance.StopNotification();
            }
            else if (notifications == NotificationsState.On)
            {
                Logic.Global.GameNotificationManager.instance.StartNotification();
            }
        }

        public void SetLastOpenedLevel(int lastCompleatedLevelIndex)
        {
            // Stored under ShipsCurrentLevel, the key GetLastOpenedLevel reads.
            PlayerPrefs.SetInt("ShipsCurrentLevel", lastCompleatedLevelIndex);
        }

        public int GetCatapultLevelCap()
        {
            return maxCatapultLevel;
        }

        public void UpgradeCurrentCatapultToLevel(int targetLevel)
        {
            // Targets above maxCatapultLevel are refused outright. Otherwise the target replaces
            // the state whether it is higher or lower: state 4 with target 7 becomes 7, and a
            // catapult already at 11 is left as it is.
            if (targetLevel > maxCatapultLevel)
            {
                return;
            }

            int currentCatapult = GetCurrentCatapultType();
            if (catapultStates[currentCatapult] < maxCatapultLevel)
            {
                catapultStates[currentCatapult] = targetLevel;
                SaveCatapultState(currentCatapult);
            }
        }

        public void OverwriteCatapultsData(int id, string prefabId, int shopIndex, int progression)
        {
            // The record is written first and its catapultPurchasesIndex read back, so the live
            // state and the catapult/<id> key take the record's value. A value outside 0 to 11
            // leaves the live state unchanged, and that unchanged value is what gets saved.
            catapultsData.SetCatapultData(id, prefabId, shopIndex, progression);

            SetCatapultState(id, catapultsData.catapultsData[id].catapultPurchasesIndex);
            SaveCatapultState(id);
        }

        public void OverwriteSkillsData(int id, string prefabId, int skillLevel, int progression, bool isLocked)
        {
            skillsData.SetSkillData(id, prefabId, skillLevel, progression, isLocked);

            // When SkillsControl is absent, only the record changes.
            if (SkillsControl.Instance != null)
            {
                SkillsControl.Instance.OverwriteSkillsData(id, skillsData);
            }
        }

        public void SetShieldState(int index, int state)
        {
            // Accepts only 0 and 1; other values leave the entry unchanged.
            if (state == 0 || state == 1)
            {
                shieldStates[index] = state;
            }
        }

        public void SetAimingHelp(AimingHelpType aimingHelpType)
        {
            aimingHelp = aimingHelpType;
            SaveAimingType();
        }

        ///<summary>
        ///Save requested catapults state value
        ///</summary>
        public void SaveCatapultState(int catapultIndex)
        {
            // Negative indices write nothing; indices past the array end throw.
            if (catapultIndex < 0)
                return;

            PlayerPrefs.SetInt(catapultPrefsPrefix + catapultIndex, catapultStates[catapultIndex]);
        }

        private void LoadCatapultStates()
        {
            // On a fresh install catapult 0 starts at state 1 (owned) and every other catapult at
            // 0. Unlike shields, helmets and upgrades, these defaults are not written to
            // PlayerPrefs here.
            for (int i = 0; i < catapultStates.Length; i++)
            {
                if (!PlayerPrefs.HasKey(catapultPrefsPrefix + i))
                {
                    if (i == 0)
                    {
                        SetCatapultState(i, 1);
                    }
                    else
                    {
                        SetCatapultState(i, 0);
                    }
                }
                else
                {
                    // A stored value outside 0 to maxCatapultLevel is ignored, which leaves the
                    // inspector value.
                    int value = PlayerPrefs.GetInt(catapultPrefsPrefix + i);
                    SetCatapultState(i, value);
                }
            }
        }

        public void SetTutorialIntroState(int newState)
        {
            PlayerPrefs.SetInt("Tutorial_Intro", newState);
        }

        public void SetControlHand(ControlHandednessMode newControlHand)
        {
            controlHand = newControlHand;
            SaveControlHand();
        }


        ///<summary>
        ///Managing money
        ///</summary>

        public void SpendAllMoney()
        {
            float playerMoney = GetMoney();

            // Spending exactly the balance always succeeds, so the balance is saved every time.
            if (SpendMoney(playerMoney))
            {
                SaveMoney();
            }
        }

        public void SaveMoney()
        {
            PlayerPrefs.SetFloat("Money", _playerMoney);
        }

        public ControlHandednessMode GetControlHand()
        {
            return controlHand;
        }

        public int GetShieldState(int index)
        {
            return shieldStates[index];
        }

        public int GetShieldCount()
        {
            return shieldStates.Length;
        }

        public void DoubleCoins()
        {
            // Adds the current balance to itself and saves, so 150 becomes 300. At a balance of 0
            // AddMoney does nothing, but the save still runs, and the added amount is reported as
            // earned.
            float money = GetMoney();
            AddMoney(money);
            SaveMoney();
        }

        public bool SpendMoney(float moneyAmount)
        {
            // A price above the balance is refused and nothing is spent; every caller has a no-coins
            // branch for the false result.
            if (moneyAmount > _playerMoney)
                return false;
            // Subtracts before raising the event, so listeners read the reduced balance.
            _playerMoney -= moneyAmount;
            UpdateMoneyEvent(moneyAmount, true);
            StatisticsManager.instance.SaveSpendedMoney(moneyAmount);
            return true;
        }

        public bool HasFinishedTutorialIntro()
        {
            int tutorialIntroState = GetTutorialIntroState();

            // Only state 1 counts as finished; 0 from a missing key and any other value do not.
            if (tutorialIntroState == 1)
                return true;
            
            return false;
        }

        public void SetCurrentHelmet(int helmetIndex)
        {
            // -1 clears the helmet; out-of-range indices are ignored without error.
            if (helmetIndex >= -1 && helmetIndex < helmetStates.Length)
            {
                currentHelmet = helmetIndex;
            }
        }

        public int GetTowerUpgradeState()
        {
            // Reads upgrade entry 2 directly, so upgradeStates needs at least three entries.
            return upgradeStates[2];
        }

        public int GetHelmetState(int index)
        {
            return helmetStates[index];
        }

        public void SetGameMode(GameMode newGameMode)
        {
            // Kept in memory only; InitializeData resets it to None on each start because it has
            // no PlayerPrefs key here.
            gameMode = newGameMode;
        }

        public bool CheckMaxLevel(int id)
        {
            // True only at exactly maxCatapultLevel, e.g. 11.
            return catapultStates[id] == maxCatapultLevel;
        }

        /// <summary>
        /// LoadOrCreateDefaults has to run before SetNotifications so the manager gets the loaded
        /// state. When that state is On or Off, GameNotificationManager.instance must already
        /// exist.
        /// </summary>
        private void InitializeData()
        {
            // create default save values, if no save
            LoadOrCreateDefaults();
            // the saved notification setting reaches the notification manager
            SetNotifications();
            // catapults
            LoadCatapultStates();
            // shields
            LoadShieldStates();
            // upgrades
            LoadUpgradeStates();
            // helmets
            LoadHelmetStates();
            // game mode
            SetGameMode(GameMode.None);
        }

        public int GetLastOpenedLevel()
        {
            // 0 when ShipsCurrentLevel has never been written.
            int result = PlayerPrefs.GetInt("ShipsCurrentLevel");
            return result;
        }

        public void SetCatapultState(int index, int state)
        {
            // Accepts 0 through maxCatapultLevel; out-of-range states are ignored.
            if (state >= 0 && state <= maxCatapultLevel)
            {
                catapultStates[index] = state;
            }
        }

        public void SetCurrentShield(int shieldIndex)
        {
            if (shieldIndex >= -1 && shieldIndex < shieldStates.Length)
            {
                currentShield = shieldIndex;
            }
        }

        public void SaveAimingType()
        {
            PlayerPrefs.SetInt("AimingHelp", (int)aimingHelp);
        }

        public int GetCurrentHelmetIndex()
        {
            return currentHelmet;
        }

        public void SaveCurrentCatapultType()
        {
            PlayerPrefs.SetInt("CurrentCatapult", currentCatapultType);
        }

        /// <summary>
        /// Money is saved here, and the aiming, hand and notification setters save themselves,
        /// while the level goes to LevelManager. A negative money value is ignored, but the old
        /// balance is still saved; the int arguments are cast to enums without a check.
        /// </summary>
        public void OverwriteMainData(float playerMoney, int aimingHelp, int controlHand, int lastLevel, int soundState)
        {
            SetMoney(playerMoney);
            SaveMoney();
            SetAimingHelp((AimingHelpType)aimingHelp);
            SetControlHand((ControlHandednessMode)controlHand);
            LevelManager.OverrideLevel(lastLevel);
            SetLocalNotifications((NotificationsState)soundState);
        }

        private void CreateSavedData()
        {
            // Replaces any serialized records with new ones sized from the state arrays and the
            // two slot counts, so the arrays must be assigned in the inspector before Awake.
            catapultsData = new CatapultSavedData(catapultStates.Length);
            projectilesData = new ProjectileSavedData(projectileSlots);
            shieldsData = new ShieldsSavedData(shieldStates.Length);
            upgradesData = new UpgradesSavedData(upgradeStates.Length);
            skillsData = new SkillsSavedData(skillSlots);
            helmetsData = new HelmetsSavedData(helmetStates.Length);
        }

        public void OverwriteTutorialData(int tutorIntroState, int tutorMainState)
        {
            SetTutorialIntroState(tutorIntroState);
            PlayerPrefs.SetInt("Tutorial_Main", tutorMainState);
        }
        ///<summary>
        ///Save requested element state value
        ///</summary>
        public void SaveCurrentShield()
        {
            PlayerPrefs.SetInt("CurrentShield", currentShield);
        }

        public float GetMoney()
        {
            return _playerMoney;
        }

        ///<summary>
        ///Save requested helmet state value
        ///</summary>
        public void SaveHelmetState(int helmetIndex)
        {
            // Negative indices, such as -1 for no helmet, write nothing.
            if (helmetIndex < 0)
                return;

            PlayerPrefs.SetInt(helmetPrefsPrefix + helmetIndex, helmetStates[helmetIndex]);
        }

        public void UpdateMoneyEvent(float changeAmount, bool spending)
        {
            // The event is null when nothing subscribes, so handlers are invoked only when at
            // least one exists.
            if (NewDataController.OnMoneyChanged != null)
            {
                NewDataController.OnMoneyChanged(changeAmount, spending);
            }
        }

        public void AddBonusMoney(float moneyAmount)
        {
            // Only positive amounts are credited; the event reports the gain with isSpending set
            // to true.
            if (moneyAmount > 0)
            {
                _playerMoney += moneyAmount;
                UpdateMoneyEvent(moneyAmount, true);
                StatisticsManager.instance.SaveEarnedMoney(moneyAmount);
            }
        }

        public void SetTutorialLevelState(int newState)
        {
            PlayerPrefs.SetInt("Tutorial_Level", newState);
        }

        ///<summary>
        ///Save requested upgrade state value
        ///</summary>
        public void SaveUpgradesState(int index)
        {
            // No index check: a negative or too-large index throws.
            PlayerPrefs.SetInt(upgradePrefsPrefix + index, upgradeStates[index]);
        }

        public void SetCurrentCatapultType(int catapultType)
        {
            // Out-of-range types are ignored and the previous selection is kept.
            if (catapultType >= 0 && catapultType < catapultStates.Length)
            {
                currentCatapultType = catapultType;
            }
        }

        public int GetHelmetCount()
        {
            return helmetStates.Length;
        }

        public int GetUpgradesState(int index)
        {
            return upgradeStates[index];
        }

        public void OverwriteUpgradeData(int id, string prefab_id, int shopIndex, int progression, bool isLocked)
        {
            upgradesData.SetUpgradeData(id, prefab_id, shopIndex, progression, isLocked);
            // Copies the record's level straight into upgradeStates, skipping the 0 to 5 check in
            // SetUpgradesState.
            upgradeStates[id] = upgradesData.upgradesData[id].upgradeLevel;

            SaveUpgradesState(id);

            // Slot unlock keys take the form unlockedShopSlot_<kind>_<id>, holding 0 for a locked
            // record and 1 otherwise.
            string shopSlotName = "unlockedShopSlot_" + "Upgrade" + "_" + upgradesData.upgradesData[id].upgradeId;
            var unlockedShopSlot = upgradesData.upgradesData[id].isLocked ? 0 : 1;
            PlayerPrefs.SetInt(shopSlotName, unlockedShopSlot);
        }

        /// <summary>
        /// Returns the same entry as GetUpgradesState.
        /// </summary>
        public int GetUpgradeLevel(int index)
        {
            return upgradeStates[index];
        }

        public int GetCatapultState(int index)
        {
            return catapultStates[index];
        }

        public int GetCurrentShieldIndex()
        {
            return currentShield;
        }

        public NotificationsState GetLocalNotifications()
        {
            return localNotifications;
        }

        public void SaveControlHand()
        {
            PlayerPrefs.SetInt("ControlHand", (int)controlHand);
        }

        public GameMode GetGameMode()
        {
            return gameMode;
        }

        public void OverwriteCurrentUsedProjectiles(ProjectileSavedData projectileSlotsData)
        {
            // Needs ProjectileControl.Instance to exist; the record is then refilled from its current
            // slots.
            ProjectileControl.Instance.SetCurrentSlots(projectileSlotsData);
            // Reading equippedProjectiles back makes the record reflect the controller's slots
            // after SetCurrentSlots.
            projectilesData.SetSelectedProjectiles(ProjectileControl.Instance.equippedProjectiles);
        }

        public void OverwriteProjectileData(int id, string projectilePrefabId, int projectileIndex, bool projectileIsLocked)
        {
            projectilesData.SetProjectileData(id, projectilePrefabId, projectileIndex, projectileIsLocked);

            // When ProjectileControl is absent, only the record changes.
            if (ProjectileControl.Instance != null)
            {
                ProjectileControl.Instance.OverwriteProjectileData(id, projectilesData);
            }
        }

        private void LoadUpgradeStates()
        {
            // A missing key is created with 0, so every upgrade has a stored entry after the first
            // run.
            for (int i = 0; i < upgradeStates.Length; i++)
            {
                if (!PlayerPrefs.HasKey(upgradePrefsPrefix + i))
                {
                    PlayerPrefs.SetInt(upgradePrefsPrefix + i, 0);
                    SetUpgradesState(i, 0);
                }
                else
                {
                    int value = PlayerPrefs.GetInt(upgradePrefsPrefix + i);
                    SetUpgradesState(i, value);
                }
            }
        }

        public int GetTutorialMainState()
        {
            return PlayerPrefs.GetInt("Tutorial_Main");
        }

        /// <summary>
        /// Writes the single-value settings and selections only; the per-item state arrays are not
        /// written here.
        /// </summary>
        public void SaveAllData()
        {
            SaveMoney();
            SaveCurrentCatapultType();
            SaveCurrentHelmet();
            SaveCurrentShield();
            SaveAimingType();
            SaveControlHand();
            SaveLocalNotifications();
        }

        /// <summary>
        /// Needs SkillsControl.Instance; the record then takes the controller's slotSkills.
        /// </summary>
        public void OverrideCurrentUsedSkillSlots(SkillsSavedData skillSlotsData)
        {
            SkillsControl.Instance.SetCurrentSlots(skillSlotsData);
            skillsData.SetSelectedSkills(SkillsControl.Instance.slotSkills);
        }

        public void SetLocalNotifications(NotificationsState notificationsState)
        {
            localNotifications = notificationsState;
            SaveLocalNotifications();
        }

        private void LoadShieldStates()
        {
            for (int i = 0; i < shieldStates.Length; i++)
            {
                // A missing entry is written as 0 (not bought). A stored value other than 0 or 1
                // is ignored, which leaves the inspector value.
                if (!PlayerPrefs.HasKey(shieldPrefsPrefix + i))
                {
                    PlayerPrefs.SetInt(shieldPrefsPrefix + i, 0);
                    SetShieldState(i, 0); // not buyed
                }
                else
                {
                    // if we already buyed this item
                    // get last elementState
                    int value = PlayerPrefs.GetInt(shieldPrefsPrefix + i);
                    // set this state to current shield
                    SetShieldState(i, value);

                }
            }
        }

        public void SetUpgradesState(int index, int state)
        {
            // Accepts 0 through 5; other values leave the entry unchanged.
            if (state >= 0 && state <= 5)
            {
                upgradeStates[index] = state;
            }
        }

        public GameMode GetCurrentGameMode()
        {
            return gameMode;
        }

        private void SetMoney(float playerMoney)
        {
            // Negative amounts are ignored and the old balance is kept.
            if (playerMoney >= 0)
            {
                _playerMoney = playerMoney;
            }
        }

        private void LoadHelmetStates()
        {
            for (int i = 0; i < helmetStates.Length; i++)
            {
                // Same scheme as LoadShieldStates, under the helmets_ prefix.
                if (!PlayerPrefs.HasKey(helmetPrefsPrefix + i))
                {
                    PlayerPrefs.SetInt(helmetPrefsPrefix + i, 0);
                    SetHelmetState(i, 0); // not buyed
                }
                else
                {
                    // if we already buyed this item
                    // get last elementState
                    int value = PlayerPrefs.GetInt(helmetPrefsPrefix + i);
                    // set this state to current helm
                    SetHelmetState(i, value);

                }
            }
        }

        public void OverwriteShieldsData(int id, string prefabId, int shopIndex, bool isLocked)
        {
            shieldsData.SetShieldData(id, prefabId, shopIndex, isLocked);
            // The live state comes from the record's shieldPurchasesIndex and passes through
            // SetShieldState, so only 0 or 1 take effect. The current shield then follows the
            // record's currentShield.
            SetShieldState(id, shieldsData.shieldsData[id].shieldPurchasesIndex);

            SetCurrentShield(shieldsData.currentShield);

            // Saves the live entry, which keeps its old value if the record's index was rejected.
            SaveShieldState(id);

            string shopSlotName = "unlockedShopSlot_" + "Shield" + "_" + shieldsData.shieldsData[id].shieldId;
            var unlockedShopSlot = shieldsData.shieldsData[id].isLocked ? 0 : 1;
            PlayerPrefs.SetInt(shopSlotName, unlockedShopSlot);
        }

        public void SaveLocalNotifications()
        {
            PlayerPrefs.SetInt("LocalNotifications", (int)localNotifications);
        }

        public void OverwriteHelmetsData(int id, string prefabId, int shopIndex, bool isLocked)
        {
            helmetsData.SetHelmetData(id, prefabId, shopIndex, isLocked);
            // Same order as OverwriteShieldsData: the record is written, the state and current
            // helmet are read back, and the entry and unlock key are saved.
            SetHelmetState(id, helmetsData.helmetsData[id].helmetPurchasesIndex);

            SetCurrentHelmet(helmetsData.currentHelmet);

            SaveHelmetState(id);

            string shopSlotName = "unlockedShopSlot_" + "Helmet" + "_" + helmetsData.helmetsData[id].helmetID;
            var unlockedShopSlot = helmetsData.helmetsData[id].isLocked ? 0 : 1;
            PlayerPrefs.SetInt(shopSlotName, unlockedShopSlot);
        }

        public void SetHelmetState(int index, int state)
        {
            if (state == 0 || state == 1)
            {
                helmetStates[index] = state;
            }
        }

        ///<summary>
        ///Initializing savings and settings
        ///</summary>
        private void Awake()
        {
            // A UnityEngine.Object converts to false when it is null or destroyed, so the first
            // live instance claims Instance.
            if (Instance == false)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Destroy(gameObject);
            }

            // The records are created before the PlayerPrefs load, and both calls run whichever
            // branch above was taken.
            CreateSavedData();
            InitializeData();
        }

        public int GetCurrentCatapultLevel()
        {
            // The current catapult's state, which is its level; 0 means not bought.
            return catapultStates[currentCatapultType];
        }

        public void UpgradeCurrentCatapult()
        {
            int currentCatapult = GetCurrentCatapultType();
            // Raises the level by 1 and saves it, so 10 becomes 11; at 11 nothing changes.
            if (catapultStates[currentCatapult] < maxCatapultLevel)
            {
                catapultStates[currentCatapult]++;
                SaveCatapultState(currentCatapult);
            }
        }

        /// <summary>
        /// Takes the same snapshot as UpdateItemData, step for step. It likewise needs
        /// ProjectileControl.Instance and SkillsControl.Instance to exist and returns early when no
        /// PlayerShop is found.
        /// </summary>
        public void UpdateItemDataAlternate()
        {
            PlayerShop playerShop = FindObjectOfType<PlayerShop>();
            if (playerShop == null)
                return;

            catapultsData.SetCurrentCatapult(GetCurrentCatapultType());

            for (int i = 0; i < playerShop.CatapultSlots.Length; i++)
            {
                string catapultPurchaseShopId = playerShop.CatapultSlots[i].ItemName;
                int catapultPurchaseLevel = catapultStates[i];
                int catapultPurchaseProgression = catapultPurchaseLevel;

                catapultsData.SetCatapultData(i, catapultPurchaseShopId, catapultPurchaseLevel, catapultPurchaseProgression);
            }

            projectilesData.SetSelectedProjectiles(ProjectileControl.Instance.equippedProjectiles);

            for (int i = 0; i < playerShop.ProjectileSlots.Length; i++)
            {
                string projectileShopId = playerShop.ProjectileSlots[i].ItemName;
                int projectilesCount = (int)playerShop.ProjectileSlots[i].GetItemCount();
                bool isProjectilePurchased = playerShop.ProjectileSlots[i].mIsShown;

                projectilesData.SetProjectileData(i, projectileShopId, projectilesCount, isProjectilePurchased);
            }

            shieldsData.SetCurrentShield(GetCurrentShieldIndex());

            for (int i = 0; i < playerShop.ShieldSlots.Length; i++)
            {
                string shieldPurchasePrefabId = playerShop.ShieldSlots[i].ItemName;
                int shieldPurchaseShopIndex = shieldStates[i];
                bool isShieldPurchased = playerShop.ShieldSlots[i].mIsShown;

                shieldsData.SetShieldData(i, shieldPurchasePrefabId, shieldPurchaseShopIndex, isShieldPurchased);
            }

            for (int i = 0; i < playerShop.UpgradeSlots.Length; i++)
            {
                string upgradePrefabId = playerShop.UpgradeSlots[i].ItemName;
                int upgradeShopIndex = upgradeStates[i];
                int upgradePurchaseProgression = playerShop.UpgradeSlots[i].purchaseProgression;
                bool isUpgradeLocked = playerShop.UpgradeSlots[i].mIsShown;

                upgradesData.SetUpgradeData(i, upgradePrefabId, upgradeShopIndex, upgradePurchaseProgression, isUpgradeLocked);
            }

            skillsData.SetSelectedSkills(SkillsControl.Instance.slotSkills);
            for (int i = 0; i < playerShop.SkillsSlots.Length; i++)
            {
                string skillPrefabId = playerShop.SkillsSlots[i].ItemName;
                int skillUpgradeLevel = (int)playerShop.SkillsSlots[i].GetItemCount();
                int skillPurchaseProgression = playerShop.SkillsSlots[i].purchaseProgression;
                bool isSkillPurchased = playerShop.SkillsSlots[i].mIsShown;

                skillsData.SetSkillData(i, skillPrefabId, skillUpgradeLevel, skillPurchaseProgression, isSkillPurchased);
            }

            helmetsData.SetCurrentHelmet(GetCurrentHelmetIndex());
            for (int i = 0; i < playerShop.HelmetSlots.Length; i++)
            {
                string helmetPrefabId = playerShop.HelmetSlots[i].ItemName;
                int helmetShopIndex = helmetStates[i];
                bool isHelmetPurchased = playerShop.HelmetSlots[i].mIsShown;

                helmetsData.SetHelmetData(i, helmetPrefabId, helmetShopIndex, isHelmetPurchased);
            }
        }
    }
}
