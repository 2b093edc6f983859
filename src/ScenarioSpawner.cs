/*
 * Loads a level's JSON array of wave descriptions from Resources and runs enemy spawning from it.
 * Each wave's ship tags are split into water, air, kamikaze and boss lists, which are handed to
 * the water and flying spawner managers and drained by coroutines started after per-wave delays.
 * Kill reports from KillWaveShip and KillBossShip update shared counters. Depending on the wave,
 * they then advance to the next wave, refill repeating lists in a boss wave, or finish the level
 * through LevelPassed. Start must load Data before StartScenario reads it, and NextWave reloads
 * wave state before rescheduling the loops.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Logic;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

public class ScenarioSpawner : Singleton<ScenarioSpawner>
{
    /// <summary>
    /// Every wave parsed from the level file. It is indexed by wave number minus one and set to
    /// null by ResetScenario.
    /// </summary>
    public ScenarioSpawner.ScenarioData[] Data;
    /// <summary>
    /// Working copy of the current wave. Its Ships list is trimmed as ships die in non-boss waves
    /// and as bosses die, while Data keeps the full list.
    /// </summary>
    public ScenarioSpawner.ScenarioData Scenario;
    [Space(10)]
    public int AirShipsOnScreen;
    public int TotalAirShipsInCurrentWave;
    /// <summary>
    /// Raised by every water, kamikaze, air and boss spawn and lowered per counted kill, never
    /// below zero. Zero is one of the conditions for passing a boss level.
    /// </summary>
    public int ScenarioShipsOnScreen = 0;
    /// <summary>
    /// Counts regular water and air spawns only; kamikaze and boss spawns leave it unchanged.
    /// </summary>
    public int SpawnedShipsInCurrentWave;
    /// <summary>
    /// Ships in the wave minus the boss tag. It grows when repeat logic refills the water or air
    /// lists.
    /// </summary>
    public int TotalShipsInCurrentWave;
    public int KilledScenarioShips;
    public int TotalAlreadySpawnedScenarioShips;
    /// <summary>
    /// Sum over all waves, with repeating parts of boss waves multiplied by 10000, so ScenarioEnds
    /// and ScenarioShipsEnds effectively cannot trigger in such a level.
    /// </summary>
    public int TotalShipsInScenario;
    /// <summary>
    /// Raw count of all ship tags across waves. Used as the progress bar total when any boss wave
    /// exists.
    /// </summary>
    private int totalShipsWithoutRepeats;
    /// <summary>
    /// True while a SpawningAirShip attempt is retrying. It keeps SpawningWaveAir from starting a
    /// second attempt.
    /// </summary>
    public bool IsTryingToSpawnAirShip;

    [Space(10)]
    public bool canSpawn;
    /// <summary>
    /// When true, ScenarioShipKilled ignores kills.
    /// </summary>
    public bool canSpawnInSpecialMode;
    /// <summary>
    /// Set by GetTotalShipsInScenario when any wave is a boss wave. It selects the progress bar
    /// total.
    /// </summary>
    public bool hasBossWave;
    public bool isBossWave = false;
    /// <summary>
    /// Set by GetBossTag. None means no boss is spawned, which is the case when a wave lists both
    /// water and air bosses or none.
    /// </summary>
    public BossTypes SpawnBossShipsType;
    /// <summary>
    /// One-based wave number. NextWave loads Data[wave - 1].
    /// </summary>
    public int wave = 0;
    public int totalwaves = 0;

    public bool waterShipSpawned;
    public bool airShipSpawned;
    public bool airSpawnPaused;
    public bool repeatWaterShips;
    public bool repeatAirShips;
    public bool hasSpecialShips = false;
    /// <summary>
    /// Set when the boss dies. Update polls it to pass the level once the field is empty.
    /// </summary>
    public bool bossKilled;

    /// <summary>
    /// Seconds after a wave is set up before the water, kamikaze and air loops start.
    /// </summary>
    public float waterWaveMinDelay;
    public float kamikadzeWaveMinDelay;
    public float airWaveMinDelay;
    /// <summary>
    /// Random value between the wave's kamikaze min and max times, picked once per wave.
    /// </summary>
    public float destroyTotalDelay;
    /// <summary>
    /// Random boss delay for the wave. SpawnBoss adds the matching wave start delay to it.
    /// </summary>
    public float bossDelayTotal;
    /// <summary>
    /// Picked once per wave, so spacing stays constant within a wave. For example, a min of 2 and a
    /// max of 4 might give 3.1 seconds for every water spawn.
    /// </summary>
    public float water_delay_between_spawn;
    public float fly_delay_between_spawn;

    /// <summary>
    /// Water kills counted in a repeating boss wave. The lists refill when it reaches the combined
    /// size of the two memory lists.
    /// </summary>
    private int repeatWaterCount;
    private int repeatAirCount;

    /// <summary>
    /// Snapshots of the boss wave's water and kamikaze lists, used to refill them for repeats.
    /// </summary>
    private List<string> waterShipsMemory;
    private List<string> kamikadzeShipsMemory;

    /// <summary>
    /// Kept so each loop can be stopped on its own. The per-ship air coroutine is not stored.
    /// </summary>
    private Coroutine spawningWaterCoroutine;
    private Coroutine spawningAirCoroutine;
    private Coroutine spawningKamikadzeCoroutine;
    private ShipSpawnerManager _shipSpawnerManager;
    private FlyingShipSpawnerManager _flyingShipSpawnerManager;
    private bool _levelPassed = false;
    public int currentLevelPrefs;

    public List<string> waterShips = new List<string>();
    public List<string> airShips = new List<string>();
    public List<string> waterBosses = new List<string>();
    public List<string> AirBosses = new List<string>();
    public List<string> kamikadzeShips = new List<string>();

    /// <summary>
    /// Overwritten by SetLevelName in Start before loading.
    /// </summary>
    private string scenariofileName = "Level";

    /// <summary>
    /// Order matters: the file name needs currentLevelPrefs, and StartScenario reads Data.Length.
    /// </summary>
    void Start()
    {
        _shipSpawnerManager = Singleton<ReferencesHolder>.instance.shipSpawnerManager;
        _flyingShipSpawnerManager = Singleton<ReferencesHolder>.instance.flyingShipSpawnerManager;
        currentLevelPrefs = LevelManager.Instance.GetCurrentLevelPrefs();
        SetLevelName(currentLevelPrefs);
        DeserializeScenarioData(scenariofileName);
        StartScenario();
    }

    private void Awake()
    {
        // Disabling the component here keeps Start and Update from running, so nothing loads or
        // spawns while level mode is off.
        enabled = LevelManager.Instance.levelModeActive;
    }

    /// <summary>
    /// After the boss dies, waits each frame until both spawner parent transforms have no children,
    /// then passes the level. It also retries a LevelPassed call that returned early because a
    /// bonus bird was present.
    /// </summary>
    private void Update()
    {
        if(isBossWave && !_levelPassed && bossKilled) {
            if(IsPlayerOut()) {
                LevelPassed(true, true);
            }
        }
    }

    /// <summary>
    /// Totals are computed before wave 0 is set up. SetupWaveData must run before SpawnBoss and the
    /// delayed starts, because those read isBossWave, the boss lists and the delays it fills.
    /// </summary>
    private void StartScenario()
    {
        canSpawn = true;
        totalwaves = GetWavesCount();
        TotalShipsInScenario = GetTotalShipsInScenario();
        GlobalLogic.Instance.InitBoss();
        _levelPassed = false;
        SetupWaveData(0);
        SpawnBoss();
        _flyingShipSpawnerManager.ChangeBoundingBoxesDimensions(this);
        this.RunDelayed(StartWaterWave, waterWaveMinDelay);
        this.RunDelayed(StartKamikadzeWave, kamikadzeWaveMinDelay);
        this.RunDelayed(StartAirWave, airWaveMinDelay);
        InitProgressBar();
    }

    /// <summary>
    /// With a boss wave, the multiplied scenario total would be meaningless for a bar. For example,
    /// two waves of three tags with repeating water in the second give 6 here instead of a total
    /// over 30000.
    /// </summary>
    private void InitProgressBar()
    {
        if (hasBossWave)
        {
            GameMenuControl.Instance.InitProgressBar(totalShipsWithoutRepeats);
        }
        else
        {
            GameMenuControl.Instance.InitProgressBar(TotalShipsInScenario);
        }
    }

    /// <summary>
    /// For example, index 4 gives "Level_4", loaded from Resources/Levels/Level_4.
    /// </summary>
    private void SetLevelName(int index)
    {
        scenariofileName = $"Level_{index}";
    }

    #region Deserialization
    /// <summary>
    /// Expects a JSON array of ScenarioData objects. Empty text returns early and leaves Data as it
    /// was.
    /// </summary>
    public void DeserializeScenarioData(string fileName)
    {
        string path = string.Format("Levels/{0}", fileName);
        
        TextAsset wakjson = Resources.Load<TextAsset>(path);
        
        if(string.IsNullOrEmpty(wakjson.text))
        {
            return;
        }
        Data = JsonConvert.DeserializeObject<ScenarioSpawner.ScenarioData[]>(wakjson.text);
    }
    #endregion

    #region Ship filters
    /// <summary>
    /// The filters split tags into the wave lists. A tag that is both water and kamikaze goes only
    /// to the kamikaze list, and boss tags never reach the regular lists.
    /// </summary>
    private static bool IsRegularWaterShip(string shipTag)
    {
        return GameExtensions.GameSettings.IsWater(shipTag) && !GameExtensions.GameSettings.IsKamikadze(shipTag) && !GameExtensions.GameSettings.IsBoss(shipTag);
    }

    private static bool IsRegularAirShip(string shipTag)
    {
        return GameExtensions.GameSettings.IsFlying(shipTag) && !GameExtensions.GameSettings.IsKamikadze(shipTag) && !GameExtensions.GameSettings.IsBoss(shipTag);
    }

    private static bool IsKamikadzeShip(string shipTag)
    {
        return GameExtensions.GameSettings.IsKamikadze(shipTag) && !GameExtensions.GameSettings.IsBoss(shipTag);
    }

    /// <summary>
    /// Boss filters ignore the kamikaze flag, unlike InitializeData, which skips kamikaze bosses.
    /// </summary>
    private static bool IsWaterBoss(string shipTag)
    {
        return GameExtensions.GameSettings.IsBoss(shipTag) && GameExtensions.GameSettings.IsWater(shipTag);
    }

    private static bool IsAirBoss(string shipTag)
    {
        return GameExtensions.GameSettings.IsBoss(shipTag) && GameExtensions.GameSettings.IsFlying(shipTag);
    }
    #endregion

    #region Wave setup
    private int GetWavesCount()
    {
        return Data.Length;
    }

    /// <summary>
    /// Counts water tags and all other tags per wave and resets both after each wave. In a boss
    /// wave with 2 water tags, a water boss and 1 air tag, with repeating water, this gives 3 ×
    /// 10000 + 1 = 30001 for that wave.
    /// </summary>
    private int GetTotalShipsInScenario()
    {
        if (Data == null)
        {
            return 0;
        }

        int total = 0;
        int waterCount = 0;
        int otherCount = 0;
        int repeatMultiplier = 10000;
        for (int i = 0; i < Data.Length; i++)
        {
            for (int j = 0; j < Data[i].Ships.Count; j++)
            {
                string shipTag = Data[i].Ships[j];
                if (GameExtensions.GameSettings.IsWater(shipTag))
                {
                    waterCount++;
                }
                else
                {
                    otherCount++;
                }
                // Counted before any multiplier, so it stays the plain number of tags.
                totalShipsWithoutRepeats++;
            }

            if (Data[i].isBossWave)
            {
                if (Data[i].is_repeat_waterShips)
                {
                    waterCount *= repeatMultiplier;
                }
                if (Data[i].is_repeat_airShips)
                {
                    otherCount *= repeatMultiplier;
                }
                hasBossWave = true;
            }

            total += waterCount + otherCount;
            waterCount = 0;
            otherCount = 0;
        }

        return total;
    }

    /// <summary>
    /// Negative indexes become 0. The boss wave snapshots are taken after InitializeWaveData has
    /// built the lists they copy.
    /// </summary>
    private void SetupWaveData(int index = 0) {
        if(Data == null || Data.Length == 0 || index >= Data.Length) return;

        if(index <= 0) {
            index = 0;
        }
        
        InitializeWaveData(index);
        InitializeData();
        if(isBossWave) {
            waterShipsMemory = new List<string>(waterShips);
            kamikadzeShipsMemory = new List<string>(kamikadzeShips);
        }
    }

    public void InitializeWaveData(int waveIndex = 0) {
        // Guards indices at or above Length, so CopyShipsToScenariesData only sees valid indices.
        if(waveIndex >= this.Data.Length) return;

        if(waveIndex == 0) {
            wave = 1;
        } else {
            try {
                // The JSON wave number becomes the current wave. Because NextWave loads wave - 1
                // after incrementing, Data[1].wave = 2 leads to Data[2] next.
                wave = this.Data[waveIndex].wave;
            } catch (System.Exception) {
            }
        }
        // The copy must exist before Scenario is read. Shuffling happens before the split, so
        // every list inherits the shuffled order.
        CopyShipsToScenariesData(waveIndex);
        isBossWave = Scenario.isBossWave;
        SetupDelays();
        ShuffleShipsIfRandom();

        waterShips = Scenario.Ships.Where(IsRegularWaterShip).ToList();
        airShips = Scenario.Ships.Where(IsRegularAirShip).ToList();
        // The air cap is only set for boss waves, where repeat spawning can otherwise keep adding
        // air ships.
        if(isBossWave) {
            TotalAirShipsInCurrentWave = airShips.Count;
            AirShipsOnScreen = 0;
        }
        kamikadzeShips = Scenario.Ships.Where(IsKamikadzeShip).ToList();
        waterBosses = Scenario.Ships.Where(IsWaterBoss).ToList();
        AirBosses = Scenario.Ships.Where(IsAirBoss).ToList();

        // Excludes the boss tag in boss waves.
        TotalShipsInCurrentWave = GetCountOfShipshInCurrentScenario(Scenario);
        // This method only sets hasSpecialShips to true and never back to false.
        HasSpecialShipsInWave();
        SetupRepeatFlags();
    }

    /// <summary>
    /// Copies field by field into a new list, so removals from Scenario.Ships do not change Data.
    /// </summary>
    private void CopyShipsToScenariesData(int dataIndex) {
        Scenario = null;
        ScenarioData wave = Data[dataIndex];

        Scenario = new ScenarioData();

        Scenario.wave = wave.wave;
        Scenario.randomSpawn = wave.randomSpawn;
        Scenario.isBossWave = wave.isBossWave;
        Scenario.ifBossDieKillAll = wave.ifBossDieKillAll;
        Scenario.is_repeat_waterShips = wave.is_repeat_waterShips;
        Scenario.is_repeat_airShips = wave.is_repeat_airShips;
        Scenario.min_BossDelayTime = wave.min_BossDelayTime;
        Scenario.max_BossDelayTime = wave.max_BossDelayTime;
        Scenario.waterWaveDelay = wave.waterWaveDelay;
        Scenario.kamikadzeWaveDelay = wave.kamikadzeWaveDelay;
        Scenario.airWaveDelay = wave.airWaveDelay;

        Scenario.water_minDelayTime = wave.water_minDelayTime;
        Scenario.water_maxDelayTime = wave.water_maxDelayTime;

        Scenario.fly_minDelayTime = wave.fly_minDelayTime;
        Scenario.fly_maxDelayTime = wave.fly_maxDelayTime;

        Scenario.min_KamikadzeTime = wave.min_KamikadzeTime;
        Scenario.max_KamikadzeTime = wave.max_KamikadzeTime;

        for (int i = 0; i < wave.Ships.Count; i++)
        {
            Scenario.Ships.Add(wave.Ships[i]);
        }
    }

    private void SetupDelays() {
        if(Scenario == null) return;

        waterWaveMinDelay = Scenario.waterWaveDelay;
        // Tutorial levels 1 and 3 start the water loop with no delay.
        if(TutorialManager.Instance.IsTutorial) {
            if(currentLevelPrefs == 3 || currentLevelPrefs == 1) {
               waterWaveMinDelay = 0f;
            }
        }
        kamikadzeWaveMinDelay = Scenario.kamikadzeWaveDelay;
        airWaveMinDelay = Scenario.airWaveDelay;

        float water_minDelay = Scenario.water_minDelayTime;
        float water_maxDelay = Scenario.water_maxDelayTime;
        water_delay_between_spawn = Random.Range(water_minDelay, water_maxDelay);
        float fly_minDelay = Scenario.fly_minDelayTime;
        float fly_maxDelay = Scenario.fly_maxDelayTime;
        fly_delay_between_spawn = Random.Range(fly_minDelay, fly_maxDelay);

        float min_destroy = Scenario.min_KamikadzeTime;
        float max_destroy = Scenario.max_KamikadzeTime;
        destroyTotalDelay = Random.Range(min_destroy, max_destroy);
        
        float bossDelayMin = Scenario.min_BossDelayTime;
        float bossDelayMax = Scenario.max_BossDelayTime;
        bossDelayTotal = Random.Range(bossDelayMin, bossDelayMax);
    }

    private void ShuffleShipsIfRandom()
    {
        // Reorders Scenario.Ships in place; the wave lists are built from it afterwards.
        if (Scenario.randomSpawn)
        {
            Scenario.Ships.Shuffle();
        }
    }

    /// <summary>
    /// Repeats are allowed only in boss waves and only when the list has something to repeat.
    /// AddRandomAirShip indexes into the wave's regular air tags, so an empty list there would
    /// fail.
    /// </summary>
    private void SetupRepeatFlags()
    {
        if (!Scenario.isBossWave)
        {
            repeatWaterShips = false;
            repeatAirShips = false;
            return;
        }

        repeatWaterShips = Scenario.is_repeat_waterShips;
        repeatAirShips = Scenario.is_repeat_airShips;
        if (waterShips.Count == 0)
        {
            repeatWaterShips = false;
        }
        if (airShips.Count == 0)
        {
            repeatAirShips = false;
        }
    }

    private void InitializeData()
    {
        // Clears the previous wave's ships first, then registers each tag with the manager method
        // for its category. Kamikaze bosses and tags that are neither water, flying nor kamikaze
        // match no branch.
        DestroyAllPreviousWaveShips();
        for (int i = 0; i < Scenario.Ships.Count; i++)
        {
            string shipTag = Scenario.Ships[i];

            bool isWS = GameExtensions.GameSettings.IsWater(shipTag);
            bool isAS = GameExtensions.GameSettings.IsFlying(shipTag);
            bool isKamikadze = GameExtensions.GameSettings.IsKamikadze(shipTag);
            bool isBoss = GameExtensions.GameSettings.IsBoss(shipTag);

            if (isWS && !isKamikadze && !isBoss)
                _shipSpawnerManager.GetWaveShips(shipTag);
            else if (isWS && !isKamikadze && isBoss)
                _shipSpawnerManager.GetBossShips(shipTag);
            else if (isAS && !isKamikadze && !isBoss)
                _flyingShipSpawnerManager.GetWaveShips(shipTag);
            else if (isAS && !isKamikadze && isBoss)
                _flyingShipSpawnerManager.GetBossShips(shipTag);
            else if (isKamikadze && !isBoss)
                _shipSpawnerManager.SetKamikadzeShips(shipTag);
        }
    }

    /// <summary>
    /// Returns -1 for a null Scenario, which makes WaveSpawnFinished true and blocks the increment
    /// checks in the spawn methods. Boss waves subtract one for the boss: 5 tags give 4.
    /// </summary>
    private int GetCountOfShipshInCurrentScenario(ScenarioData scenarioData) {
        if(scenarioData == null) {
            return -1;
        }
        int result = scenarioData.Ships.Count;
        if(isBossWave) {
            result--;
        }
        return result;
    }

    public void HasSpecialShipsInWave() {
        for(int i = 0; i < airShips.Count; i ++) {
            if(GameExtensions.GameSettings.IsFlyingBigGun(airShips[i])) {
                hasSpecialShips = true;
            }
        }
    }
    #endregion

    #region State checks
    public bool IsLevelPassed() {
        return this._levelPassed;
    }

    private bool HasShipsInScenario()
    {
        if (Scenario == null)
        {
            return false;
        }
        if (Scenario.Ships.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// In boss waves KillWaveShip leaves Scenario.Ships intact, so this holds when the list holds
    /// just the boss.
    /// </summary>
    private bool OnlyBossLeft()
    {
        if (Scenario.Ships.Count == 1 && GameExtensions.GameSettings.IsBoss(Scenario.Ships[0]))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ScenarioEnds counts kills and ScenarioShipsEnds counts spawns, both against
    /// TotalShipsInScenario.
    /// </summary>
    private bool ScenarioEnds() {
        if(KilledScenarioShips >= TotalShipsInScenario) return true;
        return false;
    }

    private bool ScenarioShipsEnds() {
        if(TotalAlreadySpawnedScenarioShips >= TotalShipsInScenario) return true;
        return false;
    }

    /// <summary>
    /// Exact equality. KillBossShip forces it by setting the spawned count to the total.
    /// </summary>
    private bool AllWaveShipsSpawned()
    {
        if (SpawnedShipsInCurrentWave == TotalShipsInCurrentWave)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses &gt;= against the boss-excluded count, so extra spawns still finish the wave.
    /// </summary>
    private bool WaveSpawnFinished()
    {
        int total = GetCountOfShipshInCurrentScenario(Scenario);
        if (SpawnedShipsInCurrentWave >= total)
        {
            return true;
        }
        return false;
    }

    private bool HasShipsToSpawn(bool isWater)
    {
        if (isWater)
        {
            if (waterShips.Count > 0)
            {
                return true;
            }
            return false;
        }
        if (airShips.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// PauseAirSpawning sets the spawn point's count back to zero, and AddRandomAirShip and
    /// StopSpawningIfListsEmpty reset it through ResetCountTrys.
    /// </summary>
    private bool AirTrysExceeded()
    {
        if (_flyingShipSpawnerManager.FlyingSpawnPoint.count > airShips.Count)
        {
            return true;
        }
        return false;
    }

    private bool IsPlayerOut() {
        // True only when both manager transforms have no children.
        if(_shipSpawnerManager.spawnPointMove.childCount == 0 && _flyingShipSpawnerManager.parentTransform.childCount == 0) {
             return true;
        }
        return false;
    }

    /// <summary>
    /// In a boss wave the level passes as soon as GlobalLogic reports the boss dead. Otherwise both
    /// spawns and kills must reach the total: with a total of 10, 10 spawned and 9 killed give
    /// false.
    /// </summary>
    public bool HasPassLevel() {
        if(Scenario.isBossWave && GlobalLogic.Instance.IsBossKilled()) {
            return true;
        }
        if(ScenarioShipsEnds()){
            if(ScenarioEnds()) {
                return true;
            }
            return false;
        }
        return false;
    }

    public bool IfBossDiesKillAll()
    {
        if (Scenario.ifBossDieKillAll)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Killing
    /// <summary>
    /// Ignored after ResetScenario or in special mode. In non-boss waves each kill may restart
    /// paused air spawning.
    /// </summary>
    public void ScenarioShipKilled()
    {
        if(!canSpawn) return;
        if(canSpawnInSpecialMode) return;
        
        if(ScenarioShipsOnScreen > 0) ScenarioShipsOnScreen--;
        KilledScenarioShips++;
        if(!isBossWave)
            ResumeAirSpawning();
    }

    /// <summary>
    /// Acts on the first matching tag only, so each call counts one kill even with duplicate tags.
    /// Boss waves keep the list and feed repeat logic, while other waves remove one occurrence.
    /// </summary>
    public void KillWaveShip(string shipTag)
    {
        if(HasShipsInScenario())
        {
            for (int i = 0; i < Scenario.Ships.Count; i++)
            {
                if (Scenario.Ships[i] != null)
                {
                    if (Scenario.Ships[i] == shipTag)
                    {
                        ScenarioShipKilled();
                        if(isBossWave) {
                            if(AirShipsOnScreen > 0 && GameExtensions.GameSettings.IsFlying(shipTag)) {
                                AirShipsOnScreen--;
                            }
                            if(repeatWaterShips) {
                                RepeatWaterShipsIfNeeded(shipTag);
                            }
                            if(repeatAirShips) {
                                // Adds a replacement air ship after the wave's air spacing.
                                this.RunDelayed(AddRandomAirShip, fly_delay_between_spawn);
                            }
                        } else {
                            Scenario.Ships.Remove(shipTag);
                        }

                        // Runs after the list change so the wave-end check sees the updated list.
                        HandleIfScenarioSescriptionEnds();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only once GlobalLogic confirms the boss is dead. Repeats and spawners stop first. With
    /// kill-all, every ship is destroyed and the level passes without a reset. Otherwise the lists
    /// are emptied and the spawned count is forced to the total. If ships are still on screen,
    /// Update finishes the level once both parents empty.
    /// </summary>
    public void KillBossShip(string shipTag) {
        if(GlobalLogic.Instance.IsBossKilled()) {
            bossKilled = true;
            ScenarioShipKilled();
            GlobalLogic.Instance.m_rainControl.RainStop();
            if(Scenario.Ships.Contains(shipTag)) Scenario.Ships.Remove(shipTag);
            repeatAirShips = false;
            repeatWaterShips = false;
            StopAllSpawners();
            if(IfBossDiesKillAll()) {
                GlobalLogic.Instance.DestroyAllShips(true);
                GlobalLogic.Instance.KillUnparentedStickmans();
                LevelPassed(false, true);
            } else {
                waterShips.Clear();
                airShips.Clear();
                AirBosses.Clear();
                waterBosses.Clear();
                SpawnedShipsInCurrentWave = TotalShipsInCurrentWave;
                if(ScenarioShipsOnScreen == 0 && AllWaveShipsSpawned()) {
                    LevelPassed(true, true);
                }
            }
            SpawnBossShipsType = BossTypes.None;
        }
    }

    /// <summary>
    /// A non-boss wave moves on once its list is empty. In a boss wave, a list holding only a live
    /// boss also moves on, and the level passes when the screen is clear, the boss is dead and all
    /// wave ships have spawned.
    /// </summary>
    private void HandleIfScenarioSescriptionEnds() {
        if (!HasShipsInScenario() && !Scenario.isBossWave) {
            TryStartNextWave();
        } else if (Scenario.isBossWave) {
            if (OnlyBossLeft() && !GlobalLogic.Instance.IsBossKilled()) {
                TryStartNextWave();
            }
            if (ScenarioShipsOnScreen == 0 && GlobalLogic.Instance.IsBossKilled() && AllWaveShipsSpawned()) {
                LevelPassed(true, true);
            }
        }
    }

    /// <summary>
    /// Returns early while a bonus bird is present, and only the first successful call records the
    /// win because of _levelPassed. With stopSpawn false, spawning state is left in place.
    /// </summary>
    public void LevelPassed(bool stopSpawn = true, bool checkBonusBird = true)
    {
        if(checkBonusBird && GlobalLogic.Instance.HasSpawnedBonusBird()) return;
        if(_levelPassed) return;
        _levelPassed = true;
        if(currentLevelPrefs == 1) NewDataController.Instance.SetTutorialLevelState(1);
        LevelManager.SetPassedLevel(currentLevelPrefs, 1);
        LevelManager.SetMaxReachedLevelOnWin(currentLevelPrefs);
        LevelManager.Instance.OnLevelPassedEvent();
        if(stopSpawn) ResetScenario();
        
        GlobalLogic.Instance.WinLevelMode();
    }

    private void ResetScenario()
    {
        // Stops every coroutine on this component, including pending RunDelayed calls, which run
        // as coroutines here.
        StopAllCoroutines();
        // With Data null, SetupWaveData returns early and GetTotalShipsInScenario returns zero.
        Data = null;
        Scenario = null;
        ScenarioShipsOnScreen = 0;
        wave = 0;
        totalwaves = 0;
        TotalShipsInScenario = 0;
        SpawnedShipsInCurrentWave = 0;
        TotalAlreadySpawnedScenarioShips = 0;
        canSpawn = false;
    }
    #endregion

    #region Waves
    /// <summary>
    /// Checks for a pass first, so the last kill ends the level instead of loading another wave.
    /// </summary>
    private void TryStartNextWave()
    {
        if (HasPassLevel())
        {
            LevelPassed(true, true);
            return;
        }

        if (WaveSpawnFinished())
        {
            NextWave();
        }
    }

    /// <summary>
    /// The old wave is cleared before counters reset. StopAllCoroutines cancels the old loops and
    /// pending delayed starts before new ones are scheduled. After a boss wave, IncreaseWave leaves
    /// wave unchanged, so the same boss wave index is loaded again: wave 3 reloads Data[2].
    /// </summary>
    private void NextWave()
    {
        ClearWaveIfNoShipsLeft();
        SpawnedShipsInCurrentWave = 0;
        IncreaseWave();
        SetupWaveData(wave - 1);
        StopAllSpawners();
        StopAllCoroutines();
        if(isBossWave) SpawnBoss();
        this.RunDelayed(StartWaterWave, waterWaveMinDelay);
        this.RunDelayed(StartKamikadzeWave, kamikadzeWaveMinDelay);
        this.RunDelayed(StartAirWave, airWaveMinDelay);
    }

    private void IncreaseWave()
    {
        if (!isBossWave)
        {
            wave++;
        }
    }

    /// <summary>
    /// Setting Scenario to null here is harmless because SetupWaveData builds a new one right
    /// after.
    /// </summary>
    private void ClearWaveIfNoShipsLeft() {
        if (!HasShipsInScenario()) {
            SpawnedShipsInCurrentWave = 0;
            waterShipSpawned = false;
            airShipSpawned = false;
            DestroyAllPreviousWaveShips();
            Scenario = null;
        }
    }

    private void DestroyAllPreviousWaveShips() {
        _shipSpawnerManager.ClearWaveShips();
        _flyingShipSpawnerManager.ClearWaveShips();
    }

    /// <summary>
    /// Only water tags count. For example, a memory of 3 water and 1 kamikaze tag refills after the
    /// fourth counted kill, and only once both live lists are empty. TotalShipsInCurrentWave then
    /// grows by 4 so AllWaveShipsSpawned stops blocking spawns.
    /// </summary>
    private void RepeatWaterShipsIfNeeded(string shipTag)
    {
        if (GameExtensions.GameSettings.IsWater(shipTag))
        {
            repeatWaterCount++;
            int shipsLeft = waterShips.Count + kamikadzeShips.Count;
            if (shipsLeft == 0 && repeatWaterCount == waterShipsMemory.Count + kamikadzeShipsMemory.Count)
            {
                waterShips = new List<string>(waterShipsMemory);
                kamikadzeShips = new List<string>(kamikadzeShipsMemory);
                TotalShipsInCurrentWave += waterShips.Count + kamikadzeShips.Count;
                repeatWaterCount = 0;
                StopSpawner(true);
                this.RunDelayed(StartWaterWave, waterWaveMinDelay);
                this.RunDelayed(StartKamikadzeWave, kamikadzeWaveMinDelay);
            }
        }
    }

    private void AddRandomAirShip()
    {
        // Picks uniformly among the wave's regular air tags, since the integer Random.Range
        // excludes its upper bound. The total grows so AllWaveShipsSpawned does not block the new
        // ship.
        List<string> regularAirShips = Scenario.Ships.Where(IsRegularAirShip).ToList();
        int index = Random.Range(0, regularAirShips.Count);
        string shipTag = regularAirShips[index];
        airShips.Add(shipTag);
        _flyingShipSpawnerManager.FlyingSpawnPoint.ResetCountTrys();
        TotalShipsInCurrentWave++;
        ResumeAirSpawning();
    }
    #endregion

    #region Spawning
    /// <summary>
    /// Each start method runs only with a non-empty list and keeps the handle for later stopping.
    /// </summary>
    private void StartWaterWave()
    {
        if (HasShipsToSpawn(true))
        {
            spawningWaterCoroutine = StartCoroutine(SpawningWaveWater(false));
        }
    }

    private void StartKamikadzeWave()
    {
        if (kamikadzeShips.Count > 0)
        {
            spawningKamikadzeCoroutine = StartCoroutine(SpawningWaveWater(true));
        }
    }

    private void StartAirWave()
    {
        if (HasShipsToSpawn(false))
        {
            spawningAirCoroutine = StartCoroutine(SpawningWaveAir());
        }
    }

    /// <summary>
    /// One routine serves both the water and kamikaze loops. It ends only when both lists are
    /// empty. Until the first water ship spawns, it retries every 0.05 seconds; kamikaze spacing is
    /// re-rolled on every pass.
    /// </summary>
    private IEnumerator SpawningWaveWater(bool isKamikadze = false) {
        while (canSpawn)
        {
            if (!ScenarioEnds() && !ScenarioShipsEnds() && !AllWaveShipsSpawned())
            {
                SpawnNextShip(true, isKamikadze);
            }

            if (!HasShipsToSpawn(true) && kamikadzeShips.Count == 0)
            {
                StopSpawningIfListsEmpty(true);
                yield break;
            }

            float delay;
            if (!isKamikadze)
                delay = GetWaterDelay(waterShipSpawned, water_delay_between_spawn);
            else
                delay = GetKamikadzeDelay();
            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// In boss waves it keeps looping with an empty air list, so ships added by AddRandomAirShip
    /// are picked up. It skips a pass while an attempt is in progress.
    /// </summary>
    private IEnumerator SpawningWaveAir() {
        while (canSpawn)
        {
            if (!ScenarioEnds() && !ScenarioShipsEnds() && !AllWaveShipsSpawned() && !IsTryingToSpawnAirShip)
            {
                SpawnNextShip(false, false);
            }

            if (!HasShipsToSpawn(false) && !isBossWave)
            {
                StopSpawningIfListsEmpty(false);
                yield break;
            }

            yield return new WaitForSeconds(fly_delay_between_spawn);
        }
    }

    /// <summary>
    /// Retries every timeBetweenAtempts until the flying manager reports an active spawner. When
    /// several air ships wait and there is no space, GetNextBoss offers another regular tag. No
    /// alternative, or too many tries, pauses air spawning. On success the counters update and the
    /// tag leaves its list.
    /// </summary>
    private IEnumerator SpawningAirShip(string shipTag, bool isBoss) {
        while (canSpawn)
        {
            IsTryingToSpawnAirShip = true;
            string selectedTag;
            if (isBoss)
            {
                selectedTag = shipTag;
            }
            else if (airShips.Count > 1)
            {
                if (_flyingShipSpawnerManager.HasSpaceForShip())
                {
                    selectedTag = shipTag;
                }
                else
                {
                    selectedTag = GetNextBoss(shipTag, _flyingShipSpawnerManager.FlyingSpawnPoint.count);
                }

                if (string.IsNullOrEmpty(selectedTag))
                {
                    PauseAirSpawning(selectedTag, isBoss);
                    yield break;
                }
            }
            else
            {
                selectedTag = shipTag;
            }

            if (AirTrysExceeded() && !isBoss)
            {
                PauseAirSpawning(selectedTag, isBoss);
                yield break;
            }

            _flyingShipSpawnerManager.TryToSpawnScenarioShip(canSpawn, selectedTag);
            if (_flyingShipSpawnerManager.activeSpawner)
            {
                ScenarioShipsOnScreen++;
                TotalAlreadySpawnedScenarioShips++;
                if (!isBoss)
                {
                    AirShipsOnScreen++;
                }
                if (SpawnedShipsInCurrentWave <= GetCountOfShipshInCurrentScenario(Scenario) && !isBoss)
                {
                    SpawnedShipsInCurrentWave++;
                }
                if (!isBoss)
                {
                    RemoveFromWaveList(selectedTag, false);
                }
                else
                {
                    GlobalLogic.Instance.m_isBossSpawned = true;
                    GlobalLogic.Instance.m_rainControl.RainStart();
                    RemoveFromList(AirBosses, selectedTag);
                }
                IsTryingToSpawnAirShip = false;
                airShipSpawned = true;
                _flyingShipSpawnerManager.shipIsReady = true;
                yield break;
            }

            yield return new WaitForSeconds(_flyingShipSpawnerManager.timeBetweenAtempts);
        }
    }

    /// <summary>
    /// Returns 0.05 before the first water spawn of the wave and the wave's spacing after it.
    /// </summary>
    private float GetWaterDelay(bool shipSpawned, float delay)
    {
        float result = 0f;
        if (!shipSpawned)
        {
            result = 0.05f;
        }
        else
        {
            result = delay;
        }
        return result;
    }

    private float GetKamikadzeDelay()
    {
        float min = Scenario.min_KamikadzeTime;
        float max = Scenario.max_KamikadzeTime;
        return Random.Range(min, max);
    }

    /// <summary>
    /// The pass check runs before any spawn. StopAllCoroutines also ends the calling loop, even
    /// when LevelPassed returned early for a bonus bird.
    /// </summary>
    private void SpawnNextShip(bool isWater, bool isKamikadze = false)
    {
        if (HasPassLevel())
        {
            LevelPassed(true, true);
            StopAllCoroutines();
            return;
        }

        if (isWater)
        {
            if (isKamikadze && HasShipsInScenario() && kamikadzeShips.Count > 0)
            {
                SpawnKamikadze();
            }
            if (HasShipsInScenario() && waterShips.Count > 0 && !isKamikadze)
            {
                SpawnWaterShip();
            }
        }
        else if (HasShipsInScenario())
        {
            // An empty tag selects a regular air ship rather than a boss.
            SpawnAirShip(string.Empty);
        }
    }

    /// <summary>
    /// Prefers the front tag. Otherwise it spawns the first tag with space, and if none fits,
    /// nothing spawns until the loop's next pass.
    /// </summary>
    private void SpawnWaterShip()
    {
        string shipTag = waterShips[0];
        if (_shipSpawnerManager.HasSpaceForShip(shipTag))
        {
            SpawnWaterShip(shipTag);
        }
        else
        {
            for (int i = 0; i < waterShips.Count; i++)
            {
                string t = waterShips[i];
                if (_shipSpawnerManager.HasSpaceForShip(t))
                {
                    SpawnWaterShip(t);
                    break;
                }
            }
        }
    }

    private void SpawnWaterShip(string shipTag)
    {
        _shipSpawnerManager.AISpawn(canSpawn, shipTag);
        ScenarioShipsOnScreen++;
        TotalAlreadySpawnedScenarioShips++;
        // With a null Scenario the count is -1, so nothing is added.
        if (SpawnedShipsInCurrentWave <= GetCountOfShipshInCurrentScenario(Scenario))
        {
            SpawnedShipsInCurrentWave++;
        }
        RemoveFromWaveList(shipTag, true);
        waterShipSpawned = true;
    }

    /// <summary>
    /// An empty bossTag means a regular air ship. In a repeating boss wave, air spawning pauses
    /// when the list is empty or the on-screen cap is reached, and AddRandomAirShip later resumes
    /// it. A boss is skipped if GlobalLogic reports one spawned.
    /// </summary>
    private void SpawnAirShip(string bossTag = "")
    {
        string shipTag;
        bool isBoss = false;
        if (string.IsNullOrEmpty(bossTag))
        {
            if (isBossWave && repeatAirShips)
            {
                if (airShips.Count == 0)
                {
                    PauseAirSpawning(string.Empty, false);
                    return;
                }
                if (AirShipsOnScreen == TotalAirShipsInCurrentWave)
                {
                    PauseAirSpawning(string.Empty, false);
                    return;
                }
            }
            if (airShips.Count == 0)
            {
                return;
            }
            shipTag = airShips[0];
        }
        else
        {
            shipTag = AirBosses[0];
            isBoss = true;
            if (GlobalLogic.Instance.IsBossSpawned())
            {
                return;
            }
        }

        _flyingShipSpawnerManager.shipIsOnScreenRight = true;
        _flyingShipSpawnerManager.shipIsReady = true;
        _flyingShipSpawnerManager.PointerSelected = false;
        StartCoroutine(SpawningAirShip(shipTag, isBoss));
    }

    public void SpawnKamikadze()
    {
        // Takes the front tag and removes one occurrence of it.
        string shipTag = kamikadzeShips[0];
        SpawnKamikadzeShip(shipTag, destroyTotalDelay);
        RemoveKamikadze(shipTag);
    }

    private void SpawnKamikadzeShip(string shipTag, float delay)
    {
        // Kamikaze spawns go through the water spawner and do not count toward
        // SpawnedShipsInCurrentWave.
        _shipSpawnerManager.AISpawn(true, shipTag);
        ScenarioShipsOnScreen++;
        TotalAlreadySpawnedScenarioShips++;
    }

    /// <summary>
    /// Returns the first air tag at or after the clamped index that differs from the given tag. For
    /// example, with [A, A, B], tag A and index 5, the index clamps to 2 and the result is B. Only
    /// called when airShips has more than one entry.
    /// </summary>
    private string GetNextBoss(string scenarioBoss, int index)
    {
        int tmp = index;
        if(tmp > airShips.Count - 1) {
            tmp = airShips.Count - 1;
        }
        for (int i = tmp; i < airShips.Count; i++)
        {
            string t = airShips[i];
            if( t == scenarioBoss)
                continue;
            else return t;
        }

        return string.Empty;
    }

    private void PauseAirSpawning(string shipTag, bool isBoss)
    {
        // Resetting the spawn point count gives the next attempt a fresh limit. The main air loop
        // is stopped through its stored handle.
        airSpawnPaused = true;
        _flyingShipSpawnerManager.FlyingSpawnPoint.count = 0;
        if (spawningAirCoroutine != null)
        {
            StopCoroutine(spawningAirCoroutine);
        }
        StopCoroutine(SpawningAirShip(shipTag, isBoss));
    }

    /// <summary>
    /// Only acts when paused. It clears the in-progress flag so SpawningWaveAir can try again, and
    /// StartAirWave restarts only with a non-empty air list.
    /// </summary>
    private void ResumeAirSpawning()
    {
        if (airSpawnPaused)
        {
            airSpawnPaused = false;
            _flyingShipSpawnerManager.shipIsReady = true;
            airShipSpawned = false;
            IsTryingToSpawnAirShip = false;
            StartAirWave();
        }
    }

    /// <summary>
    /// In the water branch, each loop stops when its own list is empty, as long as no water boss is
    /// pending. The air branch acts only when both air lists are empty.
    /// </summary>
    private void StopSpawningIfListsEmpty(bool isWater)
    {
        if (isWater)
        {
            if (kamikadzeShips.Count == 0 && waterBosses.Count == 0 && spawningKamikadzeCoroutine != null)
            {
                StopCoroutine(spawningKamikadzeCoroutine);
            }
            if (waterShips.Count == 0 && waterBosses.Count == 0 && spawningWaterCoroutine != null)
            {
                StopCoroutine(spawningWaterCoroutine);
            }
        }
        else if (airShips.Count == 0 && AirBosses.Count == 0)
        {
            _flyingShipSpawnerManager.FlyingSpawnPoint.ResetCountTrys();
            if (spawningAirCoroutine != null)
            {
                StopCoroutine(spawningAirCoroutine);
            }
            StopSpawner(isWater);
        }
    }

    public void StopAllSpawners()
    {
        _shipSpawnerManager.ToggleSpawner(false);
        _flyingShipSpawnerManager.ToggleSpawner(false);
    }

    private void StopSpawner(bool isWater)
    {
        if (isWater)
        {
            _shipSpawnerManager.ToggleSpawner(false);
        }
        else
        {
            _flyingShipSpawnerManager.ToggleSpawner(false);
        }
    }

    public void IncrementRandomShipOnScreen()
    {
    }
    #endregion

    #region Lists
    /// <summary>
    /// Removes a single occurrence, so duplicate tags stay queued.
    /// </summary>
    private void RemoveFromWaveList(string shipTag, bool isWater)
    {
        if (isWater)
        {
            if (waterShips.Contains(shipTag))
            {
                waterShips.Remove(shipTag);
            }
        }
        else if (airShips.Contains(shipTag))
        {
            airShips.Remove(shipTag);
        }
    }

    private void RemoveFromList(List<string> ships, string shipTag)
    {
        if (ships.Contains(shipTag))
        {
            ships.Remove(shipTag);
        }
    }

    private void RemoveKamikadze(string shipTag)
    {
        if (kamikadzeShips.Contains(shipTag))
        {
            kamikadzeShips.Remove(shipTag);
        }
    }
    #endregion

    #region Bosses
    /// <summary>
    /// Delays the boss by the matching wave start delay plus the random boss delay. For example,
    /// waterWaveMinDelay 5 plus bossDelayTotal 3 spawns a water boss after 8 seconds. SetupDelays
    /// re-rolls bossDelayTotal each wave, so the sum does not build up.
    /// </summary>
    public void SpawnBoss()
    {
        if (isBossWave)
        {
            if (GlobalLogic.Instance.IsBossSpawned())
            {
                return;
            }

            string bossTag = GetBossTag();
            if (SpawnBossShipsType == BossTypes.WaterBoss)
            {
                bossDelayTotal = waterWaveMinDelay + bossDelayTotal;
            }
            else if (SpawnBossShipsType == BossTypes.AirBoss)
            {
                bossDelayTotal = airWaveMinDelay + bossDelayTotal;
            }
            SpawnBossWithDelay(bossTag, bossDelayTotal);
        }
    }

    private string GetBossTag()
    {
        if (waterBosses.Count > 0 && AirBosses.Count > 0)
        {
            SpawnBossShipsType = BossTypes.None;
            return string.Empty;
        }
        if (waterBosses.Count > 0)
        {
            SpawnBossShipsType = BossTypes.WaterBoss;
            return waterBosses[0];
        }
        if (AirBosses.Count > 0)
        {
            SpawnBossShipsType = BossTypes.AirBoss;
            return AirBosses[0];
        }
        return string.Empty;
    }

    private void SpawnBossWithDelay(string bossTag, float delay)
    {
        // The boss type is read when the delay ends. KillBossShip sets it to None, and NextWave or
        // ResetScenario cancel the pending call.
        this.RunDelayed(() =>
        {
            if (SpawnBossShipsType == BossTypes.WaterBoss)
            {
                SpawnWaterBoss(bossTag);
            }
            else if (SpawnBossShipsType == BossTypes.AirBoss)
            {
                SpawnAirBoss(bossTag);
            }
        }, delay);
    }

    private void SpawnWaterBoss(string bossTag)
    {
        // Marks the boss spawned, starts rain, and removes the tag so later lookups skip it.
        GlobalLogic.Instance.m_isBossSpawned = true;
        _shipSpawnerManager.AISpawn(true, bossTag);
        ScenarioShipsOnScreen++;
        TotalAlreadySpawnedScenarioShips++;
        GlobalLogic.Instance.m_rainControl.RainStart();
        RemoveFromList(waterBosses, bossTag);
    }

    private void SpawnAirBoss(string bossTag)
    {
        // Air bosses use the same retry loop as regular air ships, with the boss flag set.
        SpawnAirShip(bossTag);
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Public fields map to JSON keys of the same names. A missing Ships key leaves the initialized
    /// empty list.
    /// </summary>
    [System.Serializable]
    public class ScenarioData
    {
        public int wave;
        public List<string> Ships = new List<string>();
        public bool randomSpawn;
        public bool isBossWave;
        public bool ifBossDieKillAll;
        public bool is_repeat_waterShips;
        public bool is_repeat_airShips;
        public float waterWaveDelay;
        public float kamikadzeWaveDelay;
        public float airWaveDelay;

        public float water_minDelayTime;
        public float water_maxDelayTime;

        public float fly_minDelayTime;
        public float fly_maxDelayTime;

        public float min_KamikadzeTime;
        public float max_KamikadzeTime;

        public float min_BossDelayTime;
        public float max_BossDelayTime;
    }
    #endregion

    public enum BossTypes
    {
        None = 0,
        WaterBoss = 1,
        AirBoss = 2,
    }
}
