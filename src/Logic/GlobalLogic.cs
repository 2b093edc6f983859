/*
 * Runs one battle: it publishes itself as the static Instance in Awake, puts the game into
 * single-player mode, and resets the score, coins and statistics in Start. GenerateWorld tears
 * down any previous catapult and upgrades and spawns the upgrades again; SpawnPlayer later puts a
 * catapult prefab on the current tower's top point. While the round runs, Update counts down a
 * timer and spawns a bonus bird each time it expires. Enemies ask this object for targets, and
 * ships, missiles and tower stickmen are cleared through it. DestroyPlayer ends the round and
 * shows the revive or end panel after a delay, and ContinueGameAfterDeath tears the catapult down,
 * rebuilds the upgrades and raises the resurrection event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace Logic
{
    public class GlobalLogic : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake without checking for an existing instance, so the GlobalLogic that
        /// wakes last is the one every caller reaches.
        /// </summary>
        public static GlobalLogic Instance;

        public ReferencesHolder m_refs;
        public Leaderboard m_leader;
        public GameMenuControl m_gameMenu;
        /// <summary>
        /// Set by SpawnPlayer and nulled by SpawnLogic. CharacterProperties, ChangeProjectile,
        /// ToggleCatapultLogic, ToggleCatapultAiming and AreAllHumanPlayersDead dereference it
        /// without a check, so SpawnPlayer must have run before they are called.
        /// </summary>
        public CatapultLogic m_catapult;

        public Transform yakCatapult;
        public Transform y7catpult;
        public Transform towers;

        /// <summary>
        /// Indexed by NewDataController's current catapult type in SpawnPlayer, so the array must
        /// hold a prefab at every type number that can be selected, in that order.
        /// </summary>
        public GameObject[] newAddedCatapults;

        /// <summary>
        /// Bird logic -------------------------
        /// </summary>
        public BirdBonusLogic m_bonusBird;
        
        /// <summary>
        /// Rain logic
        /// </summary>
        public RainControl m_rainControl;

        /// <summary>
        /// доспавниваем человека на башню?
        /// </summary>
        private bool m_canSpawnRandomStickma = true;
        /// <summary>
        /// The boss flags are reset together by InitBoss. This class sets m_isBossKilled only in
        /// BossKilled and only reads or resets m_isBossSpawned.
        /// </summary>
        public bool m_isBossLevel;
        public bool m_isBossKilled = false;
        public bool m_isBossSpawned = false;

        public string[] m_specialTowerDecorations;

        /// <summary>
        /// Prefab cloned by PutBirdBonus; it must carry a BirdBonusLogic component, because the
        /// clone's component is used at once.
        /// </summary>
        public GameObject m_birdBonus;
        internal bool m_isCatapultShoot;
        /// <summary>
        /// Projectile type handed to the catapult by ChangeProjectile; Awake puts it back to -1 at
        /// the start of each battle.
        /// </summary>
        internal int m_changeBallType = -1;
        /// <summary>
        /// While true, Update skips the bird timer, just as it does when the round is finished.
        /// </summary>
        internal bool m_animatingWinLevelMode = false;
        /// <summary>
        /// Coins earned in this battle only. Start zeroes it, while AddCoins also adds the same
        /// amount to the persistent money.
        /// </summary>
        private float m_coins;
        /// <summary>
        /// Taken from Camera.main in Awake; the bonus bird's spawn point and the aspect check both
        /// use it.
        /// </summary>
        [HideInInspector]
        public Camera m_camera;
        /// <summary>
        /// Seconds left until the next bonus bird. It is rolled between INGAME_RAVEN_SPAWN_TIME_MIN
        /// and INGAME_RAVEN_SPAWN_TIME_MAX in SpawnLogic and again after every spawn.
        /// </summary>
        private float m_timeToNextRaven;
        /// <summary>
        /// Guard read by PutBirdBonus. Update sets it to true just before calling that method,
        /// which clears it again.
        /// </summary>
        private bool m_canSpawnBirdBonus;
        /// <summary>
        /// Set by DestroyPlayer and cleared in Awake and ContinueGameAfterDeath. While true,
        /// IsGameFinished holds, the target getters return null and Update stops the bird timer.
        /// </summary>
        internal bool m_isTowerDestroyed;

        public delegate void PlayerRessurected();

        /// <summary>
        /// Raised through PlayerRessurectedEvent as the last step of ContinueGameAfterDeath, after
        /// the catapult is gone and the upgrades are rebuilt.
        /// </summary>
        public event PlayerRessurected m_playerRessurected;

        /// <summary>
        /// Filled by AddWarriorStickmanInTower without a duplicate check, and emptied by
        /// DestroyAllWarriorsOnTower, which destroys each entry's parent object.
        /// </summary>
        public List<CharacterLogic> m_charactersOnTower = new List<CharacterLogic>();
        /// <summary>
        /// Filled by AddLaunchedMissile, which skips duplicates, and emptied by ClearEnemyMissiles.
        /// </summary>
        public List<GameObject> m_missilesLaunched = new List<GameObject>();

        /// <summary>
        /// Percent chance, out of 100, that GetRandomEnemyTarget picks the catapult instead of the
        /// tower when the level is not one of the first three.
        /// </summary>
        public float m_ravenSpawnChance = 20f;

        public bool WinLevelModeActive { get; set; }

        /// <summary>
        /// Start of the line along which the enemies look for the tower part in front of the catapult.
        /// </summary>
        public Transform catapultSlotDirectionLeft;

        /// <summary>
        /// Parents of the spike wall and of the water mine slots in the battle.
        /// </summary>
        public Transform spikeWallParent;
        public Transform waterMineSlots;

        /// <summary>
        /// The player's stickman on the catapult.
        /// </summary>
        public CharacterLogic CharacterProperties
        {
            // Throws if no catapult has been spawned or if its seat array is empty.
            get { return m_catapult.m_charOnCatapult[0]; }
        }

        public bool handShowedSkill;
        public bool shootingEnabled = true;
        public bool isUpgradesWindowActivated;
        public bool ImbaCoinsOnDrown;
        public bool bossCanGoUp = true;

        /// <summary>
        /// The round is over: the player died or the level was won.
        /// </summary>
        public bool IsGameFinished { get { return m_isTowerDestroyed || WinLevelModeActive; } }

        public bool IsGameRunning { get { return !IsGameFinished; } }
        /// <summary>
        /// Input is live only while the round runs and shooting has not been switched off
        /// separately.
        /// </summary>
        public bool isControllerOn { get { return IsGameRunning && shootingEnabled; } }

        /// <summary>
        /// Same test Update uses to skip a frame, so a paused game also freezes the bird timer.
        /// </summary>
        public bool isGamePaused { get { return Time.timeScale <= 0f; } }

        public void SetSpawningEnabled(bool spawningEnabled)
        {
            // Start turns this pool flag on after building the world; this method lets other code
            // switch it off and on again.
            InitController.Instance.canSpawnShipFromPool = spawningEnabled;
        }

        public void SetBossCanGoUp(bool canGoUp)
        {
            bossCanGoUp = canGoUp;
        }

        /// <summary>
        /// Stops every enemy ship where it is.
        /// </summary>
        public void TurnAllEnemiesBack()
        {
            // FindObjectsOfType searches the whole scene on each call and returns active objects
            // only.
            foreach (var ship in FindObjectsOfType<ShipMovementController>())
            {
                ship.StopShipMoving();
            }
        }

        internal float Coins
        {
            get { return m_coins; }
            set { m_coins = value; }
        }

        public bool CanSpawnRandomStickman
        {
            get { return m_canSpawnRandomStickma; }
            set { m_canSpawnRandomStickma = value; }
        }

        /// <summary>
        /// Уничтожить все корабли на сцене
        /// </summary>
        /// <param name="forceKill">убить принудительно</param>
        public void DestroyAllShips(bool forceKill = true)
        {
            var shipsPool = m_refs.shipSpawnerManager.spawnPointMove;
            var bonusShipsPool = m_refs.flyingShipSpawnerManager.parentTransform;

            if (shipsPool.childCount > 0)
            {
                for (var i = 0; i < shipsPool.childCount; i++)
                {
                    var ship = shipsPool.GetChild(i).GetComponent<ShipMain>();

                    if (!forceKill && ship.isBonusShip)
                    {
                        continue;
                    }

                    ship.MakeShipOnScrap(0.1f);
                }
            }

            if (bonusShipsPool.childCount > 0)
            {
                for (var i = 0; i < bonusShipsPool.childCount; i++)
                {
                    var ship = bonusShipsPool.transform.GetChild(i).GetComponent<ShipMain>();

                    if (!forceKill && ship.isBonusShip)
                    {
                        continue;
                    }

                    ship.MakeShipOnScrap(0.1f);
                }
            }

        }

        /// <summary>
        /// Scraps only the ships flagged isBonusShip, in both pools, which is exactly the set
        /// DestroyAllShips(false) spares.
        /// </summary>
        public void KillBossOnly()
        {
            var shipsPool = m_refs.shipSpawnerManager.spawnPointMove;
            var bonusShipsPool = m_refs.flyingShipSpawnerManager.parentTransform;

            if (shipsPool.childCount > 0)
            {
                for (var i = 0; i < shipsPool.childCount; i++)
                {
                    var ship = shipsPool.GetChild(i).GetComponent<ShipMain>();

                    if (ship.isBonusShip)
                    {
                        ship.MakeShipOnScrap(0.1f);
                    }
                }
            }

            if (bonusShipsPool.childCount > 0)
            {
                for (var i = 0; i < bonusShipsPool.childCount; i++)
                {
                    var ship = bonusShipsPool.transform.GetChild(i).GetComponent<ShipMain>();

                    if (ship.isBonusShip)
                    {
                        ship.MakeShipOnScrap(0.1f);
                    }

                }
            }

        }

        /// <summary>
        /// The result is whatever NewDataController.SpendMoney reports; this method adds no check
        /// of its own.
        /// </summary>
        public bool BuyIngame(float price)
        {
            if (NewDataController.Instance.SpendMoney(price))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Очищаем ракеты на экране
        /// </summary>
        public void ClearEnemyMissiles()
        {
            if (m_missilesLaunched.Count > 0)
            {
                for (var i = 0; i < m_missilesLaunched.Count; i++)
                {
                    if (m_missilesLaunched[i] != null)
                    {
                        Destroy(m_missilesLaunched[i]);
                    }
                }

                m_missilesLaunched.Clear();
            }
        }

        /// <summary>
        /// Есть ли бонусная птица
        /// </summary>
        /// <returns></returns>
        public bool HasSpawnedBonusBird()
        {
            if (m_bonusBird != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверяем, пройден ли уровень
        /// </summary>
        public void CheckForBirdInLevelMode()
        {
            var scenarioSpawner = m_refs.scenarioSpawner;

            if (scenarioSpawner == null)
            {
                Debug.LogWarning("Scenario spawner is null!");
                return;
            }

            var hasPassLevel = scenarioSpawner.HasPassLevel();

            if (hasPassLevel)
            {
                scenarioSpawner.LevelPassed(true, false);
            }
        }

        /// <summary>
        /// Доспавниваем человека на башню
        /// </summary>
        /// <param name="character"></param>
        public void AddWarriorStickmanInTower(CharacterLogic character)
        {       
            m_charactersOnTower.Add(character);
        }

        /// <summary>
        /// Удаляем человека с башни
        /// </summary>
        /// <param name="characterToRemove"></param>
        public void RemoveWarriorStickmanFromTower(CharacterLogic characterToRemove)
        {
            if (m_charactersOnTower.Contains(characterToRemove))
            {
                m_charactersOnTower.Remove(characterToRemove);
            }
        }

        /// <summary>
        /// Меняем тип пушечного ядра
        /// </summary>
        /// <param name="projectileType"></param>
        public void ChangeProjectile(int projectileType)
        {
            m_changeBallType = projectileType;
            m_catapult.ChangeProjectileTypeAtAiming();
        }

        /// <summary>
        /// Outside debug mode this always allows the spawn; in debug mode only CAN_ENEMIES_SHOOT
        /// equal to 1 allows it. For example, IS_DEBUG_MODE 1 with CAN_ENEMIES_SHOOT 0 gives false,
        /// and Awake uses the result as the starting value of CanSpawnRandomStickman.
        /// </summary>
        private bool PutBird()
        {
            if (GameBalance.data.IS_DEBUG_MODE == 0)
            {
                return true;
            }

            if (GameBalance.data.CAN_ENEMIES_SHOOT == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Получить трансформ вышки
        /// </summary>
        /// <returns></returns>
        public Transform GetTowerAsEnemyTarget()
        {
            if (m_isTowerDestroyed)
            {
                return null;
            }

            if (m_catapult == null)
            {
                return null;
            }

            return UpgradesControl.Instance.currentTower.towerTargetRaycast;
        }

        /// <summary>
        /// Получить таргет - катапульта - для вражин
        /// </summary>
        /// <returns></returns>
        public Transform GetCatapultAsEnemyTarget()
        {
            if (m_isTowerDestroyed)
            {
                return null;
            }

            if (m_catapult == null)
            {
                return null;
            }

            if (m_catapult.m_catapultDead)
            {
                return null;
            }

            return m_catapult.transform;
        }

        /// <summary>
        /// Handles seat arrays of length one or two only. With two seats it returns the second seat
        /// when that character is alive. Seats [alive, dead] pass every check and reach the final
        /// null, and any longer array also ends there.
        /// </summary>
        public Transform GetPlayerTransform()
        {
            if (m_isTowerDestroyed)
            {
                return null;
            }

            if (m_catapult == null)
            {
                return null;
            }

            if (m_catapult.m_charOnCatapult.Length <= 0)
            {
                return null;
            }

            if (m_catapult.m_charOnCatapult.Length == 1 && m_catapult.m_charOnCatapult[0].isDead)
            {
                return null;
            }

            if (m_catapult.m_charOnCatapult.Length == 2 && m_catapult.m_charOnCatapult[0].isDead && m_catapult.m_charOnCatapult[1].isDead)
            {
                return null;
            }

            if (m_catapult.m_charOnCatapult.Length == 1 && !m_catapult.m_charOnCatapult[0].isDead)
            {
                return m_catapult.m_charOnCatapult[0].transform;
            }

            if (m_catapult.m_charOnCatapult.Length == 2 && !m_catapult.m_charOnCatapult[1].isDead)
            {
                return m_catapult.m_charOnCatapult[1].transform;
            }

            return null;
        }

        /// <summary>
        /// For each direct child of the background pool, only the first CharacterLogic found in
        /// that child or its descendants is killed.
        /// </summary>
        public void KillUnparentedStickmans()
        {
            var backgroundPool = m_refs.m_backgroundPool;

            if (backgroundPool.childCount > 0)
            {
                for (var i = 0; i < backgroundPool.childCount; i++)
                {
                    var character = backgroundPool.GetChild(i).GetComponentInChildren<CharacterLogic>();
                    if (character != null)
                    {
                        character.StickmanDeath();
                    }
                }
            }
        }

        /// <summary>
        /// Disabling the component stops Unity from calling the catapult's Update-type methods;
        /// calls made on it directly still run.
        /// </summary>
        public void ToggleCatapultLogic(bool catapultEnabled)
        {
            m_catapult.enabled = catapultEnabled;
        }

        public bool IsBossSpawned()
        {
            return m_isBossSpawned;
        }

        public void BossKilled()
        {
            m_isBossKilled = true;
        }

        public void InitBoss()
        {
            m_isBossKilled = false;
            m_isBossSpawned = false;
        }

        public bool IsBossKilled()
        {
            return m_isBossKilled;
        }

        /// <summary>
        /// Swaps in a fresh per-game statistics record; Start does this once per battle.
        /// </summary>
        public void SetOneGameStatistics()
        {
            StatisticsManager.instance.currentGameStats = null;
            StatisticsManager.instance.currentGameStats = new StatisticsManager.OneGameStats();
        }

        /// <summary>
        /// True only when a tutorial is running, level mode is active and the current level is 1.
        /// </summary>
        public bool IsInLevelTutorial()
        {
            if (!TutorialManager.Instance.IsTutorial)
            {
                return false;
            }
            
            if (!LevelManager.Instance.levelModeActive)
            {
                return false;
            }

            if (LevelManager.Instance.currentLevel != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The seat loop reads m_catapult before the null check below, so a spawned catapult is a
        /// precondition.
        /// </summary>
        public void ContinueGameAfterDeath()
        {
            for (var i = 0; i < m_catapult.m_charOnCatapult.Length; i++)
            {
                if (m_catapult.m_charOnCatapult[i] != null)
                {
                    Destroy(m_catapult.m_charOnCatapult[i].gameObject);
                }
            }

            // Unity's Destroy takes effect at the end of the frame, so m_catapult still refers to
            // a live object for the m_user read below.
            if (m_catapult != null)
            {
                Destroy(m_catapult.gameObject);
            }

            Destroy(m_catapult.m_user);

            UpgradesControl.Instance.RemoveUpgrades();
            UpgradesControl.Instance.SpawnUpgrades();
            IngameShop.Instance.ReInitShield();

            DestroyAllWarriorsOnTower();

            // Clearing the flag restarts the bird timer in Update and lets the target getters
            // return objects again.
            m_isTowerDestroyed = false;

            PlayerRessurectedEvent();
        }

        /// <summary>
        /// The action runs two seconds later only when at least one resurrection has been counted;
        /// otherwise it is never invoked.
        /// </summary>
        public void AwakeEnemiesAfterRessurection(Action action)
        {
            if (m_gameMenu.m_ressurectionsCount > 0)
            {
                this.RunDelayed(action.Invoke, 2f);
            }
        }

        void Awake()
        {
            // Stickman respawning on the tower starts out allowed or refused according to
            // PutBird's debug rules.
            m_canSpawnRandomStickma = PutBird();
            m_camera = Camera.main;
            Instance = this;
            m_isTowerDestroyed = false;
            InitController.Instance.isSeatBossSuccess = false;
            // The loading curtain that brought the battle in blocked input (isInputBlocked) and is gone now.
            InitController.Instance.isInputBlocked = false;
            m_changeBallType = -1;
            m_animatingWinLevelMode = false;
            // The battle is the single-player mode the projectiles, birds and skills check for.
            NewDataController.Instance.SetGameMode(GameMode.Single);
        }

        /// <summary>
        /// Pairs with Awake: the mode stays Single only for as long as this battle object exists.
        /// </summary>
        void OnDestroy()
        {
            NewDataController.Instance.SetGameMode(GameMode.None);
        }

        /// <summary>
        /// m_catapult is null after this call, because SpawnLogic destroys it and nothing here
        /// creates a new one.
        /// </summary>
        public void GenerateWorld()
        {
            SpawnLogic();

            UpgradesControl.Instance.SpawnUpgrades();
        }

        /// <summary>
        /// Points, coins and the world are reset before ship spawning is enabled, and a fresh
        /// statistics record is started last.
        /// </summary>
        void Start()
        {
            InitController.Instance.ResetPoint();
            m_coins = 0;
            GenerateWorld();
            InitController.Instance.canSpawnShipFromPool = true;


            SetOneGameStatistics();
        }

        /// <summary>
        /// The score display is refreshed only outside level mode; the point is added in both
        /// modes.
        /// </summary>
        public void AddPoint()
        {
            InitController.Instance.AddPoint();

            if (!LevelManager.Instance.levelModeActive)
            {
                m_gameMenu.UpdateScore(true);
            }
        }

        /// <summary>
        /// Nothing runs while paused, not even Cheats. Once the timer reaches zero or less, a bird
        /// spawns in that same frame and the timer is rolled again, so one bird appears per
        /// interval. m_bonusBird is overwritten even if the previous bird is still alive.
        /// </summary>
        void Update()
        {
            if (Time.timeScale <= 0)
            {
                return;
            }

            Cheats();

            if (m_animatingWinLevelMode || m_isTowerDestroyed || WinLevelModeActive)
            {
                return;
            }

            if (m_timeToNextRaven > 0)
            {
                m_timeToNextRaven -= Time.deltaTime;
            }
            else
            {
                m_canSpawnBirdBonus = true;
                PutBirdBonus();
            }
        }

        private void Cheats()
        {

        }

        /// <summary>
        /// The flag makes repeat calls do nothing, so a death is saved to the statistics once and
        /// only one panel coroutine starts.
        /// </summary>
        public void DestroyPlayer()
        {
            if (m_isTowerDestroyed)
            {
                return;
            }

            m_isTowerDestroyed = true;
            StatisticsManager.instance.SavePlayerDeaths();

            StartCoroutine(ShowRevivePanelWithDelay());
        }

        /// <summary>
        /// In level mode, levels 1 to 3 always aim at the tower. Otherwise a float from 0 to 100 is
        /// rolled. With the default chance of 20, a roll of 57.3 picks the tower and a roll of 12.8
        /// picks the catapult.
        /// </summary>
        public UnityEngine.Transform GetRandomEnemyTarget()
        {
            if (LevelManager.Instance.levelModeActive && LevelManager.Instance.currentLevel <= 3)
            {
                return GetTowerAsEnemyTarget();
            }
            else
            {
                var randVar = Random.Range(0, 100f);

                if (randVar > m_ravenSpawnChance)
                {
                    return GetTowerAsEnemyTarget();
                }
                else
                {
                    return GetCatapultAsEnemyTarget();
                }
            }
        }

        public void ToggleCatapultAiming(bool aimingEnabled)
        {
            m_catapult.ToggleAllAimings(aimingEnabled);
        }

        /// <summary>
        /// Прошли уровник
        /// </summary>
        public void WinLevelMode()
        {
            WinLevelModeActive = true;
            ToggleCatapultLogic(false);
            KillUnparentedStickmans();
            SoundMgr.Instance.WinSound();
            m_catapult.WinAnimation();
        }

        /// <summary>
        /// бонусная птица
        /// </summary>
        private void PutBirdBonus()
        {
            if (m_canSpawnBirdBonus)
            {


                m_canSpawnBirdBonus = false;
                var birdSpawnPositionRandomizator = 1;
                var birdSpawnPositionRandomizatorDeterminator = 1.15f;

                if (Random.Range(-1f, 1f) < 0)
                {
                    birdSpawnPositionRandomizator = -1;
                    birdSpawnPositionRandomizatorDeterminator = -0.15f;

                }

                var birdSpawnPosition = GetMinorBirdLogicYPosition();

                var bonusBird =
                    Instantiate(m_birdBonus,
                    m_camera.ViewportToWorldPoint(new Vector3(birdSpawnPositionRandomizatorDeterminator, birdSpawnPosition, 10))
                    , Quaternion.identity

                    ).GetComponent<BirdBonusLogic>();

                m_bonusBird = bonusBird;

                m_bonusBird.Init(birdSpawnPositionRandomizator, false, null);

                m_timeToNextRaven = Random.Range(GameBalance.data.INGAME_RAVEN_SPAWN_TIME_MIN, GameBalance.data.INGAME_RAVEN_SPAWN_TIME_MAX);
            }
        }

        /// <summary>
        /// Narrower screens get a lower band. A 4:3 screen, with aspect 1.33, rolls a viewport
        /// height of 0.7 to 0.8; a 16:9 screen, with aspect 1.78, rolls 0.73 to 0.9.
        /// </summary>
        private float GetMinorBirdLogicYPosition()
        {
            var randY = 0f;

            if (m_camera.aspect < 1.4f)
            {
                randY = Random.Range(0.7f, 0.8f);
            }
            else
            {
                randY = Random.Range(0.73f, 0.9f);
            }

            return randY;
        }

        public void AddCoinsOnShipKill(int score)
        {
            AddCoins(score);
        }

        /// <summary>
        /// Every call also writes the persistent money to storage and adds the amount to the
        /// on-screen popup.
        /// </summary>
        public void AddCoins(float score)
        {
            m_coins += score;
            NewDataController.Instance.AddMoney(score);
            NewDataController.Instance.SaveMoney();
            m_gameMenu.AddToPopup(score);
        }

        public void AddLaunchedMissile(GameObject launchedMissile)
        {
            if (!m_missilesLaunched.Contains(launchedMissile))
            {
                m_missilesLaunched.Add(launchedMissile);
            }
        }

        /// <summary>
        /// When the catapult has a parent, the whole parent object is destroyed rather than the
        /// catapult alone.
        /// </summary>
        private void SpawnLogic()
        {
            m_timeToNextRaven = Random.Range(GameBalance.data.INGAME_RAVEN_SPAWN_TIME_MIN, GameBalance.data.INGAME_RAVEN_SPAWN_TIME_MAX);
            m_canSpawnBirdBonus = true;
            m_gameMenu.UpdateScore(false);

            if (m_catapult != null)
            {
                if (m_catapult.transform.parent != null)
                {
                    Destroy(m_catapult.transform.parent.gameObject);
                }
                else
                {
                    Destroy(m_catapult.gameObject);
                }
            }

            // Nulled explicitly because Destroy is deferred; the reference would otherwise stay
            // non-null until the end of the frame.
            m_catapult = null;
            UpgradesControl.Instance.RemoveUpgrades();
        }

        /// <summary>
        /// Убиваем твоих работяг на башне
        /// </summary>
        public void DestroyAllWarriorsOnTower()
        {
            for (var i = 0; i < m_charactersOnTower.Count; i++)
            {
                var charLogic = m_charactersOnTower[i];
                if (charLogic != null)
                {
                    Destroy(charLogic.transform.parent.gameObject); //destroy wr
                }
            }

            m_charactersOnTower.Clear();
        }

        /// <summary>
        /// The catapult root becomes a child of the current tower's top point. CatapultLogic is
        /// looked up with GetComponentInChildren, then set up through the pool and in-game
        /// initialisers and handed to the tower.
        /// </summary>
        public void SpawnPlayer()
        {
            var selectedCatapult = NewDataController.Instance.GetCurrentCatapultType();
            var catapultPrefab = newAddedCatapults[selectedCatapult];

            var towerLogic = UpgradesControl.Instance.currentTower;
            var catapultTransform = towerLogic.towerTopPoint;

            var instantiatedCatapult = Instantiate(catapultPrefab, catapultTransform.position, Quaternion.identity);
            instantiatedCatapult.transform.SetParent(catapultTransform);

            m_catapult = instantiatedCatapult.GetComponentInChildren<CatapultLogic>();
            m_catapult.InitCatapultInPool();
            m_catapult.InitCatapultIngame();

            UpgradesControl.Instance.currentTower.SetCatapult(m_catapult);

            // The tower holder is moved later, through RunAtEndOfFrame, using the player position
            // computed by GetTowerPositionAtCatapult at that time.
            this.RunAtEndOfFrame(() =>
            {
                Singleton<ReferencesHolder>.instance.m_towerHolder.position = GetTowerPositionAtCatapult(towerLogic);
            });
        }

        /// <summary>
        /// Returns zero when the tower is destroyed or the first seat's character is dead.
        /// Otherwise, for a player at (4, 5), the result is x 5.75 to 6, y 2 and z 0.
        /// </summary>
        private Vector3 GetTowerPositionAtCatapult(TowerLogic towerLogic)
        {
            if (towerLogic.towerDestroyed)
            {
                return Vector3.zero;
            }

            var player = m_catapult.m_charOnCatapult[0];

            if (!player.isDead && !towerLogic.towerDestroyed)
            {
                var posVector = new Vector3(player.transform.position.x + Random.Range(1.75f, 2f), player.transform.position.y - 3f, 0);

                return posVector;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// The null check lets the event be raised when nothing is subscribed.
        /// </summary>
        public void PlayerRessurectedEvent()
        {
            if (m_playerRessurected != null)
            {
                m_playerRessurected();
            }
        }

        /// <summary>
        /// проверяем, все ли игроки мертвы?
        /// </summary>
        public bool AreAllHumanPlayersDead()
        {
            return m_catapult.m_charOnCatapult.All(a => a.isDead);
        }

        /// <summary>
        /// ждем две секунды и показываем панель воскрешения или конца уровня
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowRevivePanelWithDelay()
        {
            yield return new WaitForSeconds(2f);

            m_gameMenu.SetRevivePanelOrEndLevelPanel();
        }
    }
}
