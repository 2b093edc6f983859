/*
 * Runs endless mode: a JSON balance table from Resources splits the game into score segments, the
 * segment that holds the player's points picks a scenario file, and that file's waves are cut down
 * to a single wave. InitNewScenario loads that wave, splits its ship names into water, air,
 * kamikaze and boss lists, spawns any boss, and after per-wave delays starts water, kamikaze and
 * air coroutines. These loop while isScenarioRunning and take ships from the front of the lists.
 * Kill reports update shared counters and check pass conditions; LevelPassed resets everything,
 * re-picks the segment and starts a new scenario. Start must run balance loading, segment check,
 * SetLevel and InitNewScenario in that order.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;

public class EndlessSpawner : Singleton<EndlessSpawner>
{
    /// <summary>
    /// Indexed by scenarioIndex in DeserializeScenarioData, so every bossLevel and every value in
    /// [minLevel, maxLevel] of the balance table must be a valid index here.
    /// </summary>
    public TextAsset[] scenarioFiles;
    public int scenarioIndex;

    /// <summary>
    /// Segments read from JSON; CheckCurrentSegment picks one by score and IfLastSegmentPassed
    /// compares against the last entry.
    /// </summary>
    public EndlessModeBalance[] excelData;
    public EndlessModeBalance currentBalance;
    /// <summary>
    /// Set once the current segment is the last entry of excelData; nothing here sets it back to
    /// false.
    /// </summary>
    public bool hasPassedAllSegments;
    /// <summary>
    /// After SetWavesToDefaultData this usually holds a single wave, picked by the rules in that
    /// method.
    /// </summary>
    public ScenarioData[] waveData;
    /// <summary>
    /// A copy made by GetCurrentWave, so shuffling and removing ships never change the entries in
    /// waveData.
    /// </summary>
    public ScenarioData currentWave;

    [Space(10)]
    public int airShipsCount;
    /// <summary>
    /// Set only in boss waves, to the air ship count at wave start; SpawnAirShip stops the air wave
    /// once airShipsCount reaches it while flying repeats are on.
    /// </summary>
    public int airShipsLimit;

    /// <summary>
    /// Raised on every spawn and lowered in ScenarioShipKilled, never below zero; boss-wave pass
    /// checks need it at zero.
    /// </summary>
    public int shipsCount;
    /// <summary>
    /// Spawns in the current wave, kamikaze excluded. It is compared with
    /// AllocateSpawnWaveMaxCounter and waveShipsTotal.
    /// </summary>
    public int waveCounter;
    /// <summary>
    /// Starts as the wave's ship count, minus one in a boss wave, and grows by the size of each
    /// repeat.
    /// </summary>
    public int waveShipsTotal;
    public int killedShipsCount;
    public int spawnedShipsCount;
    /// <summary>
    /// From CountLevelShips; repeating boss waves multiply their counts by 10000, so count-based
    /// pass checks in such levels are far off.
    /// </summary>
    public int levelShipsCount;
    /// <summary>
    /// Plain count of every wave entry, with no repeat scaling; the progress bar uses it when the
    /// level has a boss wave.
    /// </summary>
    private int levelShipsWithoutRepeats;
    /// <summary>
    /// True while SpawnAirShipRoutine is retrying; AirWave does not start another air spawn while
    /// it is set.
    /// </summary>
    public bool isAirShipSpawning;

    [Space(10)]
    public bool isScenarioRunning;

    /// <summary>
    /// ScenarioShipKilled ignores kills while this is true.
    /// </summary>
    public bool isLastWave;

    /// <summary>
    /// Set by CountLevelShips when any loaded wave is a boss wave; picks the progress bar total.
    /// </summary>
    public bool hasBossWave;
    public bool isBossWave;

    /// <summary>
    /// Set by CheckLevelType; None also covers a wave that lists both a water boss and an air boss.
    /// </summary>
    public enum BossOn
    {
        None,

        WaterBoss,

        AirBoss
    }

    public BossOn bossLoc;

    /// <summary>
    /// 1 for wave index 0, otherwise the wave number from data; StartNextWave raises it only for
    /// non-boss waves.
    /// </summary>
    public int waveIndex;

    public int wavesTotal;

    public bool isWaterShipSpawned;
    public bool isAirShipSpawned;
    public bool isAirWaveFinished;
    public bool canRepeatWater;
    public bool canRepeatFlying;
    public bool hasSpecialShips;
    public bool isLastBossKilled;

    /// <summary>
    /// Seconds before the water coroutine starts, copied from the wave.
    /// </summary>
    public float waterWaveDelay;

    public float kamikadzeWaveDelay;

    public float airWaveDelay;

    /// <summary>
    /// Random values drawn per wave from each [min, max] pair in SetWaveDelays.
    /// </summary>
    public float kamikadzeTime;

    public float bossDelayTime;

    public float waterDelayTime;

    public float flyDelayTime;

    /// <summary>
    /// Filled per wave from currentWave.Ships and used up from the front as ships spawn; the boss
    /// lists feed SpawnBoss.
    /// </summary>
    public List<string> waterShips = new List<string>();

    public List<string> airShips = new List<string>();

    public List<string> waterBoss = new List<string>();

    public List<string> airBoss = new List<string>();

    public List<string> kamikadzeShips = new List<string>();

    /// <summary>
    /// Water kills in a boss wave, compared with the saved copies to decide when RepeatWaterWave
    /// refills.
    /// </summary>
    private int killedWaterShips;

    private int killedFlyingShips;

    /// <summary>
    /// Snapshots taken in SetIndex for boss waves so RepeatWaterWave can refill the lists once they
    /// run dry.
    /// </summary>
    private List<string> waterShipsCopy;

    private List<string> kamikadzeShipsCopy;

    /// <summary>
    /// Handles kept so GoToLevelPassedStageConditions and StopAirWave can stop a single wave
    /// coroutine.
    /// </summary>
    private Coroutine _waterWaveRoutine;

    private Coroutine _flyWaveRoutine;

    private Coroutine _kamikadzeWaveRoutine;

    private ShipSpawnerManager _waterSpawner;

    private FlyingShipSpawnerManager _flySpawner;

    /// <summary>
    /// Makes LevelPassed run once per level; ResetLevelStats clears it so the next level can pass.
    /// </summary>
    private bool isLevelPassed;

    /// <summary>
    /// Unity does not call Start on a disabled component, so in level mode or tutorial nothing here
    /// loads or spawns.
    /// </summary>
    private void Awake()
    {
        if (!LevelManager.Instance.levelModeActive && !TutorialManager.Instance.IsTutorial)
            enabled = true;
        else
            enabled = false;
    }

    private void Start()
    {
        // Both spawners must exist before the first wave, since AllocateScenarioShips and the
        // start coroutines use them.
        _waterSpawner = Singleton<ReferencesHolder>.instance.shipSpawnerManager;
        _flySpawner = Singleton<ReferencesHolder>.instance.flyingShipSpawnerManager;

        DeserializeEndlessModeBalance();

        CheckCurrentSegment();
        SetLevel();
        InitNewScenario();
    }

    /// <summary>
    /// Ends a boss wave once the last boss is reported dead and both spawn parents have no children
    /// left; clearing isLastBossKilled stops the check from repeating.
    /// </summary>
    private void Update()
    {
        if (isBossWave && !isLevelPassed && isLastBossKilled && AreAllShipsDestroyed())
        {
            LevelPassed();
            isLastBossKilled = false;
        }
    }

    /// <summary>
    /// False when there is no wave or its ship list is empty, which is how a finished non-boss wave
    /// shows.
    /// </summary>
    private bool IsCurrentScenarioPresent()
    {
        if (currentWave == null)
            return false;

        if (currentWave.Ships.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Every entry is tested, so a later match overrides an earlier one; ranges are half-open, so
    /// with segments [0,100) and [100,200) a score of 100 picks the second. With no match
    /// currentBalance keeps its old value.
    /// </summary>
    public void CheckCurrentSegment()
    {
        int _points = Logic.InitController.Instance.GetPoint();

        for (int i = 0; i < excelData.Length; i++)
        {
            if (excelData[i] != null)
            {
                if (excelData[i].CheckLevelCurrentSegment(_points))
                    currentBalance = excelData[i];
            }
        }

        IfLastSegmentPassed();
    }

    private void StopSpawner(bool isWater)
    {
        if (isWater)
        {
            _waterSpawner.ToggleSpawner(false);
        }
        else
        {
            _flySpawner.ToggleSpawner(false);
        }
    }

    public void StopAllSpawners()
    {
        _waterSpawner.ToggleSpawner(false);
        _flySpawner.ToggleSpawner(false);
    }

    /// <summary>
    /// Indices past the last wave are rejected. The try/catch guards only the wave number read.
    /// </summary>
    private void GetNewWaveData(int _index)
    {
        if (_index >= waveData.Length)
            return;

        if (_index == 0)
        {
            waveIndex = 1;
        }
        else
        {
            try
            {
                waveIndex = waveData[_index].wave;
            }
            catch (Exception)
            {

            }
        }

        GetCurrentWave(_index);

        isBossWave = currentWave.isBossWave;
        SetWaveDelays();
        ShuffleShipsIfRandom();

        // Ships are shuffled before this split, so each typed list keeps the shuffled order;
        // kamikaze and boss names are kept out of the regular lists.
        waterShips = currentWave.Ships.Where((string arg) => GameExtensions.GameSettings.IsWater(arg) && !GameExtensions.GameSettings.IsKamikadze(arg) && !GameExtensions.GameSettings.IsBoss(arg)).ToList();

        airShips = currentWave.Ships.Where((string arg) => GameExtensions.GameSettings.IsFlying(arg) && !GameExtensions.GameSettings.IsKamikadze(arg) && !GameExtensions.GameSettings.IsBoss(arg)).ToList();

        if (isBossWave)
        {
            airShipsLimit = airShips.Count;
        }

        // Kamikaze ships are taken whatever their medium, as long as they are not bosses.
        kamikadzeShips = currentWave.Ships.Where((string o) => GameExtensions.GameSettings.IsKamikadze(o) && !GameExtensions.GameSettings.IsBoss(o)).ToList();

        waterBoss = currentWave.Ships.Where((string o) => GameExtensions.GameSettings.IsBoss(o) && GameExtensions.GameSettings.IsWater(o)).ToList();

        airBoss = currentWave.Ships.Where((string o) => GameExtensions.GameSettings.IsBoss(o) && GameExtensions.GameSettings.IsFlying(o)).ToList();

        // isBossWave was set above, so the boss slot is already left out: a boss wave with 6
        // entries gives 5.
        waveShipsTotal = AllocateSpawnWaveMaxCounter(currentWave);

        HasSpecialShipsInWave();
        WaveDataTypeCheck();
    }

    /// <summary>
    /// Random.Range on floats may return either end; equal min and max give a fixed value.
    /// </summary>
    private void SetWaveDelays()
    {
        if (currentWave == null)
            return;

        waterWaveDelay = currentWave.waterWaveDelay;
        kamikadzeWaveDelay = currentWave.kamikadzeWaveDelay;
        airWaveDelay = currentWave.airWaveDelay;

        float waterMin = currentWave.water_minDelayTime;
        float waterMax = currentWave.water_maxDelayTime;
        waterDelayTime = UnityEngine.Random.Range(waterMin, waterMax);

        float flyMin = currentWave.fly_minDelayTime;
        float flyMax = currentWave.fly_maxDelayTime;
        flyDelayTime = UnityEngine.Random.Range(flyMin, flyMax);

        float kamikadzeMin = currentWave.min_KamikadzeTime;
        float kamikadzeMax = currentWave.max_KamikadzeTime;
        kamikadzeTime = UnityEngine.Random.Range(kamikadzeMin, kamikadzeMax);

        float bossMin = currentWave.min_BossDelayTime;
        float bossMax = currentWave.max_BossDelayTime;
        bossDelayTime = UnityEngine.Random.Range(bossMin, bossMax);
    }

    private void ShuffleShipsIfRandom()
    {
        if (currentWave.randomSpawn)
            currentWave.Ships.Shuffle();
    }

    /// <summary>
    /// Only the first matching entry counts, so one call handles one kill even if the name appears
    /// twice. Normal waves remove the entry; boss waves keep it so repeats can be drawn from it and
    /// OnlyBossLeft still sees the list.
    /// </summary>
    public void KillWaveShip(string shipToKill)
    {
        if (IsCurrentScenarioPresent())
        {
            for (int i = 0; i < currentWave.Ships.Count; i++)
            {
                if (currentWave.Ships[i] == null)
                {
                    continue;
                }

                if (currentWave.Ships[i] == shipToKill)
                {
                    ScenarioShipKilled();
                    if (isBossWave)
                    {
                        if (airShipsCount > 0 && GameExtensions.GameSettings.IsFlying(shipToKill))
                        {
                            airShipsCount--;
                        }
                        if (canRepeatWater)
                        {
                            RepeatWaterWave(shipToKill);
                        }
                        if (canRepeatFlying)
                        {
                            this.RunDelayed(new UnityAction(RepeatAirShip), flyDelayTime);
                        }
                    }
                    else
                    {
                        currentWave.Ships.Remove(shipToKill);
                    }
                    CheckLevelPassedConditions();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A normal wave whose list is empty moves on to the segment check. In a boss wave, a lone boss
    /// entry with the boss alive does the same, and a boss wave with the boss dead, no ships
    /// counted and every counted spawn done passes the level.
    /// </summary>
    private void CheckLevelPassedConditions()
    {
        if (!IsCurrentScenarioPresent() && !currentWave.isBossWave)
        {
            CheckSegmentPassed();
        }
        else if (currentWave.isBossWave)
        {
            if (OnlyBossLeft() && !Logic.GlobalLogic.Instance.IsBossKilled())
            {
                CheckSegmentPassed();
            }

            if (shipsCount == 0 && Logic.GlobalLogic.Instance.IsBossKilled() && BossCheckHasPassedAllWaves())
                LevelPassed();
        }
    }

    /// <summary>
    /// Passing the level wins over moving to the next wave.
    /// </summary>
    private void CheckSegmentPassed()
    {
        if (HasPassLevel())
        {
            LevelPassed();
            return;
        }

        if (HasSpawnedAllWaveShips())
            StartNextWave();
    }

    /// <summary>
    /// ResetWave clears the current wave before SetIndex loads index 1. StopAllCoroutines ends the
    /// previous wave's coroutines on this component before new delayed starts are set up.
    /// </summary>
    private void StartNextWave()
    {
        ResetWave();
        waveCounter = 0;
        IncreaseWaveIndex();
        SetIndex(1);
        StopAllSpawners();
        StopAllCoroutines();

        if (isBossWave)
            SpawnBoss();

        this.RunDelayed(new UnityAction(StartWaterWave), waterWaveDelay);
        this.RunDelayed(new UnityAction(StartKamikadzeWave), kamikadzeWaveDelay);
        this.RunDelayed(new UnityAction(StartAirWave), airWaveDelay);
    }

    private void IncreaseWaveIndex()
    {
        if (!isBossWave)
            waveIndex++;
    }

    /// <summary>
    /// Used for both water and kamikaze waves; the flag picks which list TrySpawnShip draws from
    /// and which delay is used.
    /// </summary>
    private IEnumerator WaterWave(bool isKamikadze = false)
    {
        while (isScenarioRunning)
        {
            if (!HasReachedMaximumSpawnCounter() && !IsCurrentWaveFinished() && !BossCheckHasPassedAllWaves())
                TrySpawnShip(true, isKamikadze);

            // Exits once both the water and kamikaze lists are empty, and stops the matching
            // coroutines if no water boss remains.
            if (!HasShipsLeft(true) && kamikadzeShips.Count == 0)
            {
                GoToLevelPassedStageConditions(true);
                yield break;
            }

            float delay;
            // Until the first water ship spawns the loop polls every 0.05s, then waits
            // waterDelayTime; kamikaze draws a new random delay on every pass.
            if (!isKamikadze)
                delay = GetSpawnDelay(isWaterShipSpawned, waterDelayTime);
            else
                delay = GenerateRandomKamikadzeDelayTime();

            yield return new WaitForSeconds(delay);
        }
    }

    /// <summary>
    /// In a boss wave this loop never ends on an empty list, because repeats can refill airShips
    /// later.
    /// </summary>
    private IEnumerator AirWave()
    {
        while (isScenarioRunning)
        {
            if (!HasReachedMaximumSpawnCounter() && !IsCurrentWaveFinished() && !BossCheckHasPassedAllWaves() && !isAirShipSpawning)
                TrySpawnShip(false, false);

            if (!HasShipsLeft(false) && !isBossWave)
            {
                GoToLevelPassedStageConditions(false);
                yield break;
            }

            yield return new WaitForSeconds(flyDelayTime);
        }
    }

    /// <summary>
    /// Retries one air spawn until the spawner takes it. With several air ships and no room,
    /// another ship is chosen using the spawn-point attempt count as a start index; an empty choice
    /// or too many attempts ends the air wave.
    /// </summary>
    private IEnumerator SpawnAirShipRoutine(string ship, bool isBoss)
    {
        while (isScenarioRunning)
        {
            isAirShipSpawning = true;

            string shipToSpawn;
            if (isBoss)
            {
                shipToSpawn = ship;
            }
            else if (airShips.Count > 1)
            {
                if (_flySpawner.HasSpaceForShip())
                    shipToSpawn = ship;
                else
                    shipToSpawn = GetScenarioShip(ship, _flySpawner.FlyingSpawnPoint.count);

                if (string.IsNullOrEmpty(shipToSpawn))
                {
                    StopAirWave(shipToSpawn, isBoss);
                    yield break;
                }
            }
            else
            {
                shipToSpawn = ship;
            }

            if (HasExceededSpawnTries() && !isBoss)
            {
                StopAirWave(shipToSpawn, isBoss);
                yield break;
            }

            // The spawn may fail. activeSpawner decides whether to count it or to wait
            // timeBetweenAtempts and loop again.
            _flySpawner.TryToSpawnScenarioShip(isScenarioRunning, shipToSpawn);

            // Success path: counters, list removal and ready flags are updated once, then the
            // routine ends.
            if (_flySpawner.activeSpawner)
            {
                shipsCount++;
                spawnedShipsCount++;

                if (!isBoss)
                {
                    airShipsCount++;
                }
                // The check is <=, so waveCounter can reach one more than the max: with max 5 and
                // counter 5 it becomes 6.
                if (waveCounter <= AllocateSpawnWaveMaxCounter(currentWave) && !isBoss)
                {
                    waveCounter++;
                }

                if (!isBoss)
                {
                    RemoveShipFromWaveList(shipToSpawn, false);
                }
                else
                {
                    // The boss-spawned flag stops SpawnAirShip and SpawnBoss from starting a
                    // second boss.
                    Logic.GlobalLogic.Instance.m_isBossSpawned = true;
                    Logic.GlobalLogic.Instance.m_rainControl.RainStart();
                    RemoveFromList(airBoss, shipToSpawn);
                }

                isAirShipSpawning = false;
                isAirShipSpawned = true;
                _flySpawner.shipIsReady = true;
                yield break;
            }

            yield return new WaitForSeconds(_flySpawner.timeBetweenAtempts);
        }
    }

    /// <summary>
    /// Sets isAirWaveFinished so the next kill, through RestartAirWave, can start the air wave
    /// again; the attempt count is reset for that run.
    /// </summary>
    private void StopAirWave(string ship, bool isBoss)
    {
        isAirWaveFinished = true;
        _flySpawner.FlyingSpawnPoint.count = 0;

        if (_flyWaveRoutine != null)
        {
            StopCoroutine(_flyWaveRoutine);
        }

        StopCoroutine(SpawnAirShipRoutine(ship, isBoss));
    }

    /// <summary>
    /// Checks for a passed level before any spawn, so a spawn tick can end the level.
    /// </summary>
    private void TrySpawnShip(bool isWater, bool isKamikadze = false)
    {
        if (HasPassLevel())
        {
            LevelPassed();
            return;
        }

        if (isWater)
        {
            if (isKamikadze && IsCurrentScenarioPresent() && kamikadzeShips.Count > 0)
            {
                SpawnKamikadze();
            }
            if (IsCurrentScenarioPresent() && waterShips.Count > 0 && !isKamikadze)
            {
                SpawnWaterShip();
            }
        }
        else if (IsCurrentScenarioPresent())
        {
            // An empty name tells SpawnAirShip to spawn a regular air ship, not a boss.
            SpawnAirShip(string.Empty);
        }
    }

    /// <summary>
    /// Tries the front ship first, then the first ship in list order that fits; if none fits,
    /// nothing spawns this tick and the coroutine tries again later.
    /// </summary>
    private void SpawnWaterShip()
    {
        string _ship = waterShips[0];

        if (_waterSpawner.HasSpaceForShip(_ship))
        {
            SpawnWaterShip(_ship);
        }
        else
        {
            for (int i = 0; i < waterShips.Count; i++)
            {
                string _nextShip = waterShips[i];

                if (_waterSpawner.HasSpaceForShip(_nextShip))
                {
                    SpawnWaterShip(_nextShip);
                    break;
                }
            }
        }
    }

    private void SpawnWaterShip(string _ship)
    {
        _waterSpawner.AISpawn(isScenarioRunning, _ship);
        shipsCount++;
        spawnedShipsCount++;

        if (waveCounter <= AllocateSpawnWaveMaxCounter(currentWave))
        {
            waveCounter++;
        }

        RemoveShipFromWaveList(_ship, true);
        // Switches WaterWave from the 0.05s poll to waterDelayTime.
        isWaterShipSpawned = true;
    }

    /// <summary>
    /// An empty argument means a regular air ship, taken from the front of airShips. Any other
    /// value takes airBoss[0] and returns if a boss is already out. The spawner flags are set
    /// before the retry routine starts.
    /// </summary>
    private void SpawnAirShip(string _boss = "")
    {
        string _ship;
        bool _isBoss = false;

        if (string.IsNullOrEmpty(_boss))
        {
            // With flying repeats on, the air wave stops when its list is empty or the live air
            // count hits airShipsLimit; kills later restart it.
            if (isBossWave && canRepeatFlying)
            {
                if (airShips.Count == 0)
                {
                    StopAirWave(string.Empty, false);
                    return;
                }
                if (airShipsCount == airShipsLimit)
                {
                    StopAirWave(string.Empty, false);
                    return;
                }
            }

            if (airShips.Count == 0)
                return;

            _ship = airShips[0];
        }
        else
        {
            _ship = airBoss[0];
            _isBoss = true;

            if (Logic.GlobalLogic.Instance.IsBossSpawned())
                return;
        }

        _flySpawner.shipIsOnScreenRight = true;
        _flySpawner.shipIsReady = true;
        _flySpawner.PointerSelected = false;
        StartCoroutine(SpawnAirShipRoutine(_ship, _isBoss));
    }

    /// <summary>
    /// Returns -1 for a missing wave and leaves one slot out in boss waves, so the boss is not
    /// counted as a wave ship.
    /// </summary>
    private int AllocateSpawnWaveMaxCounter(ScenarioData _data)
    {
        if (_data == null)
            return -1;

        int i = _data.Ships.Count;

        if (isBossWave)
        {
            i--;
        }

        return i;
    }

    /// <summary>
    /// Registers each ship name with the spawner for its category; a kamikaze boss, or a name that
    /// is neither water, flying nor kamikaze, is skipped.
    /// </summary>
    private void AllocateScenarioShips()
    {
        ClearShipWaveLists();

        for (int i = 0; i < currentWave.Ships.Count; i++)
        {
            string _ship = currentWave.Ships[i];
            bool _water = GameExtensions.GameSettings.IsWater(_ship);
            bool _fly = GameExtensions.GameSettings.IsFlying(_ship);
            bool _kamikadze = GameExtensions.GameSettings.IsKamikadze(_ship);
            bool _boss = GameExtensions.GameSettings.IsBoss(_ship);

            if (_water && !_kamikadze && !_boss)
            {
                _waterSpawner.GetWaveShips(_ship);
            }
            else if (_water && !_kamikadze && _boss)
            {
                _waterSpawner.GetBossShips(_ship);
            }
            else if (_fly && !_kamikadze && !_boss)
            {
                _flySpawner.GetWaveShips(_ship);
            }
            else if (_fly && !_kamikadze && _boss)
            {
                _flySpawner.GetBossShips(_ship);
            }
            else if (_kamikadze && !_boss)
            {
                _waterSpawner.SetKamikadzeShips(_ship);
            }
        }
    }

    /// <summary>
    /// Unlike water and air spawns, kamikaze spawns do not advance waveCounter.
    /// </summary>
    public void SpawnKamikadze()
    {
        string _kamikadzeShip = kamikadzeShips[0];
        SpawnKamikadzeShip(_kamikadzeShip, kamikadzeTime);
        RemoveKamikadzeFromWaveList(_kamikadzeShip);
    }

    private void SpawnKamikadzeShip(string _kamikadzeShip, float delay)
    {
        _waterSpawner.AISpawn(true, _kamikadzeShip);
        shipsCount++;
        spawnedShipsCount++;
    }

    /// <summary>
    /// Runs only in a boss wave with no boss already out. bossDelayTime becomes the matching wave
    /// delay plus the random boss delay: waterWaveDelay 2 and bossDelayTime 3 give 5.
    /// </summary>
    public void SpawnBoss()
    {
        if (!isBossWave)
            return;

        if (Logic.GlobalLogic.Instance.IsBossSpawned())
        {
            return;
        }

        string _boss = CheckLevelType();

        if (bossLoc == BossOn.WaterBoss)
        {
            bossDelayTime = waterWaveDelay + bossDelayTime;
        }
        else if (bossLoc == BossOn.AirBoss)
        {
            bossDelayTime = airWaveDelay + bossDelayTime;
        }

        GenerateBossOfType(_boss, bossDelayTime);
    }

    /// <summary>
    /// With bossLoc None, as when both boss kinds are listed, no boss is spawned.
    /// </summary>
    private void GenerateBossOfType(string ship, float attackDelay)
    {
        if (bossLoc == BossOn.WaterBoss)
        {
            SpawnWaterBoss(ship);
        }
        else if (bossLoc == BossOn.AirBoss)
        {
            SpawnAirBoss(ship);
        }
    }

    private void SpawnWaterBoss(string ship)
    {
        // Marked spawned before the spawn call, so further SpawnBoss calls return early.
        Logic.GlobalLogic.Instance.m_isBossSpawned = true;
        _waterSpawner.AISpawn(true, ship);
        shipsCount++;
        spawnedShipsCount++;
        Logic.GlobalLogic.Instance.m_rainControl.RainStart();
        RemoveFromList(waterBoss, ship);
    }

    /// <summary>
    /// Goes through the air retry routine; SpawnAirShip takes airBoss[0], which is the name
    /// CheckLevelType returned.
    /// </summary>
    private void SpawnAirBoss(string ship)
    {
        SpawnAirShip(ship);
    }

    /// <summary>
    /// Kills are not counted before the scenario starts or while isLastWave is set. Outside boss
    /// waves each kill may restart a finished air wave.
    /// </summary>
    public void ScenarioShipKilled()
    {
        if (!isScenarioRunning)
            return;

        if (isLastWave)
            return;

        if (shipsCount > 0)
        {
            shipsCount--;
        }

        killedShipsCount++;

        if (!isBossWave)
        {
            RestartAirWave();
        }
    }

    /// <summary>
    /// Acts only after StopAirWave marked the air wave finished; the flags are cleared so AirWave
    /// and SpawnAirShipRoutine start fresh.
    /// </summary>
    private void RestartAirWave()
    {
        if (isAirWaveFinished)
        {
            isAirWaveFinished = false;
            _flySpawner.shipIsReady = true;
            isAirShipSpawned = false;
            isAirShipSpawning = false;
            StartAirWave();
        }
    }

    /// <summary>
    /// Each start only runs when its list has ships, so a wave without that ship type starts no
    /// coroutine.
    /// </summary>
    private void StartWaterWave()
    {
        if (HasShipsLeft(true))
        {
            _waterWaveRoutine = StartCoroutine(WaterWave(false));
        }
    }

    private void StartKamikadzeWave()
    {
        if (kamikadzeShips.Count > 0)
        {
            _kamikadzeWaveRoutine = StartCoroutine(WaterWave(true));
        }
    }

    private void StartAirWave()
    {
        if (HasShipsLeft(false))
        {
            _flyWaveRoutine = StartCoroutine(AirWave());
        }
    }

    /// <summary>
    /// Counts only water kills. When both lists are empty and the kills equal the saved copies, the
    /// lists are refilled and restarted. With copies of 4 water and 2 kamikaze, the sixth such kill
    /// refills them and adds 6 to waveShipsTotal.
    /// </summary>
    private void RepeatWaterWave(string _ship)
    {
        if (GameExtensions.GameSettings.IsWater(_ship))
        {
            killedWaterShips++;

            int _remaining = waterShips.Count + kamikadzeShips.Count;

            if (_remaining == 0 && killedWaterShips == waterShipsCopy.Count + kamikadzeShipsCopy.Count)
            {
                waterShips = new List<string>(waterShipsCopy);
                kamikadzeShips = new List<string>(kamikadzeShipsCopy);
                waveShipsTotal += waterShips.Count + kamikadzeShips.Count;
                killedWaterShips = 0;

                StopSpawner(true);
                this.RunDelayed(new UnityAction(StartWaterWave), waterWaveDelay);
                this.RunDelayed(new UnityAction(StartKamikadzeWave), kamikadzeWaveDelay);
            }
        }
    }

    /// <summary>
    /// Picks a random regular flying entry from the wave (the int Range upper bound is exclusive),
    /// queues it, resets attempts and counts it in waveShipsTotal.
    /// </summary>
    private void RepeatAirShip()
    {
        List<string> _ms = currentWave.Ships.Where((string arg) => GameExtensions.GameSettings.IsFlying(arg) && !GameExtensions.GameSettings.IsKamikadze(arg) && !GameExtensions.GameSettings.IsBoss(arg)).ToList();
        int r = UnityEngine.Random.Range(0, _ms.Count);
        string _s = _ms[r];

        airShips.Add(_s);
        _flySpawner.FlyingSpawnPoint.ResetCountTrys();
        waveShipsTotal++;

        RestartAirWave();
    }

    /// <summary>
    /// The water side stops each coroutine whose list is empty, if no water boss is pending. The
    /// air side acts only when both air lists are empty, and also turns off the air spawner.
    /// </summary>
    private void GoToLevelPassedStageConditions(bool isWater)
    {
        if (isWater)
        {
            if (kamikadzeShips.Count == 0 && waterBoss.Count == 0 && _kamikadzeWaveRoutine != null)
            {
                StopCoroutine(_kamikadzeWaveRoutine);
            }
            if (waterShips.Count == 0 && waterBoss.Count == 0 && _waterWaveRoutine != null)
            {
                StopCoroutine(_waterWaveRoutine);
            }
        }
        else if (airShips.Count == 0 && airBoss.Count == 0)
        {
            _flySpawner.FlyingSpawnPoint.ResetCountTrys();
            if (_flyWaveRoutine != null)
            {
                StopCoroutine(_flyWaveRoutine);
            }
            StopSpawner(isWater);
        }
    }

    /// <summary>
    /// Both boss kinds listed give BossOn.None and an empty name; otherwise the first boss of the
    /// one kind present is used.
    /// </summary>
    private string CheckLevelType()
    {
        if (waterBoss.Count > 0 && airBoss.Count > 0)
        {
            bossLoc = BossOn.None;
            return string.Empty;
        }
        else if (waterBoss.Count > 0)
        {
            bossLoc = BossOn.WaterBoss;
            return waterBoss[0];
        }
        else if (airBoss.Count > 0)
        {
            bossLoc = BossOn.AirBoss;
            return airBoss[0];
        }
        return string.Empty;
    }

    /// <summary>
    /// Same as waveData.Length.
    /// </summary>
    private int WaveCount()
    {
        int count = 0;

        for (int i = 0; i < waveData.Length; i++)
        {
            count++;
        }

        return count;
    }

    /// <summary>
    /// Adds ship counts per wave; anything not water counts as flying. In a boss wave with repeats
    /// each repeated side is multiplied by 10000: 3 water and 2 flying with only water repeating
    /// give 30002. The local shipsCount hides the field.
    /// </summary>
    private int CountLevelShips()
    {
        if (waveData == null)
            return 0;

        int dataCount = 0;
        int shipsCount = 0;
        int flyCount = 0;
        int maxRandomValue = 10000;

        for (int j = 0; j < waveData.Length; j++)
        {
            for (int i = 0; i < waveData[j].Ships.Count; i++)
            {
                string _ship = waveData[j].Ships[i];

                if (GameExtensions.GameSettings.IsWater(_ship))
                    shipsCount++;
                else
                    flyCount++;

                levelShipsWithoutRepeats++;
            }

            if (waveData[j].isBossWave)
            {
                if (waveData[j].is_repeat_waterShips)
                {
                    shipsCount *= maxRandomValue;
                }
                if (waveData[j].is_repeat_airShips)
                {
                    flyCount *= maxRandomValue;
                }

                hasBossWave = true;
            }

            dataCount += shipsCount + flyCount;

            shipsCount = 0;
            flyCount = 0;
        }

        return dataCount;
    }

    /// <summary>
    /// Repeats apply only in boss waves and only for a side that has regular ships to repeat.
    /// </summary>
    private void WaveDataTypeCheck()
    {
        if (!currentWave.isBossWave)
        {
            canRepeatWater = false;
            canRepeatFlying = false;
            return;
        }

        canRepeatWater = currentWave.is_repeat_waterShips;
        canRepeatFlying = currentWave.is_repeat_airShips;

        if (waterShips.Count == 0)
        {
            canRepeatWater = false;
        }
        if (airShips.Count == 0)
        {
            canRepeatFlying = false;
        }
    }

    /// <summary>
    /// Builds a new ScenarioData with a separate Ships list, so shuffling and removal in the
    /// current wave leave waveData as it was.
    /// </summary>
    private void GetCurrentWave(int _index)
    {
        currentWave = null;
        ScenarioData _data = waveData[_index];
        currentWave = new ScenarioData();

        currentWave.wave = _data.wave;
        currentWave.randomSpawn = _data.randomSpawn;
        currentWave.isBossWave = _data.isBossWave;
        currentWave.ifBossDieKillAll = _data.ifBossDieKillAll;
        currentWave.is_repeat_waterShips = _data.is_repeat_waterShips;
        currentWave.is_repeat_airShips = _data.is_repeat_airShips;
        currentWave.min_BossDelayTime = _data.min_BossDelayTime;
        currentWave.max_BossDelayTime = _data.max_BossDelayTime;
        currentWave.waterWaveDelay = _data.waterWaveDelay;
        currentWave.kamikadzeWaveDelay = _data.kamikadzeWaveDelay;
        currentWave.airWaveDelay = _data.airWaveDelay;
        currentWave.water_minDelayTime = _data.water_minDelayTime;
        currentWave.water_maxDelayTime = _data.water_maxDelayTime;
        currentWave.fly_minDelayTime = _data.fly_minDelayTime;
        currentWave.fly_maxDelayTime = _data.fly_maxDelayTime;
        currentWave.min_KamikadzeTime = _data.min_KamikadzeTime;
        currentWave.max_KamikadzeTime = _data.max_KamikadzeTime;

        for (int i = 0; i < _data.Ships.Count; i++)
        {
            currentWave.Ships.Add(_data.Ships[i]);
        }
    }

    /// <summary>
    /// Passed when the boss of a boss wave is dead, or when both spawns and kills have reached
    /// levelShipsCount.
    /// </summary>
    public bool HasPassLevel()
    {
        if (currentWave.isBossWave && Logic.GlobalLogic.Instance.IsBossKilled())
        {
            return true;
        }
        if (IsCurrentWaveFinished())
        {
            if (HasReachedMaximumSpawnCounter())
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Sets the flag if any queued air ship is a flying big gun; it is only ever set to true here.
    /// </summary>
    public void HasSpecialShipsInWave()
    {
        for (int i = 0; i < airShips.Count; i++)
        {
            if (GameExtensions.GameSettings.IsFlyingBigGun(airShips[i]))
            {
                hasSpecialShips = true;
            }
        }
    }

    public bool IfBossDiesKillAll()
    {
        if (currentWave.ifBossDieKillAll)
            return true;

        return false;
    }

    /// <summary>
    /// The guard stops double runs from Update and kill paths. Stats are reset before the segment
    /// and level are chosen again, and boss flags are cleared for boss segments before the new
    /// scenario starts.
    /// </summary>
    public void LevelPassed()
    {
        if (isLevelPassed)
            return;

        isLevelPassed = true;
        StopAllSpawners();
        ResetWave();
        ResetLevelStats();
        CheckCurrentSegment();

        SetLevel();

        if (currentBalance.hasBoss)
        {
            isLastBossKilled = false;
            hasBossWave = false;
            isBossWave = false;
        }

        InitNewScenario();
    }

    /// <summary>
    /// Exact equality; KillBossShip forces it by setting waveCounter to waveShipsTotal.
    /// </summary>
    private bool BossCheckHasPassedAllWaves()
    {
        if (waveCounter == waveShipsTotal)
        {
            return true;
        }

        return false;
    }

    private bool HasSpawnedAllWaveShips()
    {
        int _count = AllocateSpawnWaveMaxCounter(currentWave);

        if (waveCounter >= _count)
            return true;

        return false;
    }

    /// <summary>
    /// Stops every coroutine on this component and zeroes level counters; waveData and currentWave
    /// become null until SetLevel and SetIndex fill them.
    /// </summary>
    private void ResetLevelStats()
    {
        StopAllCoroutines();

        waveData = null;
        currentWave = null;
        airShipsCount = 0;
        shipsCount = 0;
        isLevelPassed = false;
        waveIndex = 0;
        wavesTotal = 0;
        levelShipsCount = 0;
        killedShipsCount = 0;
        waveCounter = 0;
        spawnedShipsCount = 0;
        isScenarioRunning = false;
        isAirShipSpawning = false;
    }

    /// <summary>
    /// Also calls InitBoss on GlobalLogic so the next wave starts with fresh boss state.
    /// </summary>
    private void ResetWave()
    {
        waveCounter = 0;
        isWaterShipSpawned = false;
        isAirShipSpawned = false;
        ClearShipWaveLists();
        currentWave = null;
        Logic.GlobalLogic.Instance.InitBoss();
    }

    private float GenerateRandomKamikadzeDelayTime()
    {
        float min = currentWave.min_KamikadzeTime;
        float max = currentWave.max_KamikadzeTime;

        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 0.05s before the first spawn of that kind, then the wave's delay: with delayTime 2.3, 0.05
    /// and then 2.3.
    /// </summary>
    private float GetSpawnDelay(bool hasSpawned, float delayTime)
    {
        float time = 0f;
        if (!hasSpawned)
        {
            time = 0.05f;
        }
        else
        {
            time = delayTime;
        }
        return time;
    }

    /// <summary>
    /// Acts only once GlobalLogic reports the boss killed. It either destroys everything and passes
    /// at once, or clears the queued ships and marks all counted spawns done so the remaining kills
    /// or Update finish the level.
    /// </summary>
    public void KillBossShip(string _boss)
    {
        if (Logic.GlobalLogic.Instance.IsBossKilled())
        {
            // Update waits for this flag before checking whether the scene is empty.
            isLastBossKilled = true;
            ScenarioShipKilled();
            Logic.GlobalLogic.Instance.m_rainControl.RainStop();
            if (currentWave.Ships.Contains(_boss))
            {
                currentWave.Ships.Remove(_boss);
            }
            canRepeatFlying = false;
            canRepeatWater = false;
            StopAllSpawners();
            if (IfBossDiesKillAll())
            {
                Logic.GlobalLogic.Instance.DestroyAllShips(true);
                Logic.GlobalLogic.Instance.KillUnparentedStickmans();
                LevelPassed();
            }
            else
            {
                waterShips.Clear();
                airShips.Clear();
                airBoss.Clear();
                waterBoss.Clear();
                waveCounter = waveShipsTotal;
                if (shipsCount == 0 && BossCheckHasPassedAllWaves())
                {
                    LevelPassed();
                }
            }

            bossLoc = BossOn.None;
        }
    }

    /// <summary>
    /// Marks the segment boss as beaten, so SetLevel picks random levels and SetWavesToDefaultData
    /// picks a non-boss wave for this segment afterwards.
    /// </summary>
    public void KillSegmentBoss()
    {
        if (!enabled)
            return;

        if (currentBalance.hasBoss)
        {
            currentBalance.bossKilled = true;
        }
    }

    public void SetLevel()
    {
        if (currentBalance.hasBoss && !currentBalance.bossKilled)
        {
            scenarioIndex = currentBalance.GetBossLevel();
        }
        else
        {
            scenarioIndex = currentBalance.GetRandomLevel();
        }
        DeserializeScenarioData(scenarioIndex);
    }

    /// <summary>
    /// Loads the balance table from Resources; empty text leaves excelData as it was.
    /// </summary>
    public void DeserializeEndlessModeBalance()
    {
        string _path = "EndlessModeBalance/EndlessModeBalance";

        TextAsset _scenario = Resources.Load<TextAsset>(_path);

        if (string.IsNullOrEmpty(_scenario.text))
            return;

        excelData = JsonConvert.DeserializeObject<EndlessModeBalance[]>(_scenario.text);
    }

    /// <summary>
    /// Empty text leaves waveData as it was and skips trimming.
    /// </summary>
    public void DeserializeScenarioData(int _index)
    {
        TextAsset _scenario = scenarioFiles[_index];

        if (string.IsNullOrEmpty(_scenario.text))
            return;

        waveData = JsonConvert.DeserializeObject<ScenarioData[]>(_scenario.text);
        SetWavesToDefaultData();
    }

    /// <summary>
    /// Segments without a boss shuffle and keep one random wave. Boss segments keep the first boss
    /// wave while the boss lives. Once it is killed, the first non-boss wave found triggers a
    /// random pick from indices 0 to Length-3 (Length 5 gives 0 to 2). If no branch matches,
    /// waveData stays whole.
    /// </summary>
    private void SetWavesToDefaultData()
    {
        if (!currentBalance.hasBoss)
        {
            waveData.Shuffle();
            Array.Resize<ScenarioData>(ref waveData, 1);
        }
        else
        {
            for (int i = 0; i < waveData.Length; i++)
            {
                if (waveData[i].isBossWave && !currentBalance.bossKilled)
                {
                    ScenarioData _data = waveData[i];

                    waveData[0] = _data;
                    Array.Resize<ScenarioData>(ref waveData, 1);

                    break;
                }
                else if (!waveData[i].isBossWave && currentBalance.bossKilled)
                {
                    int randomIndex = UnityEngine.Random.Range(0, waveData.Length - 2);

                    ScenarioData _data = waveData[randomIndex];
                    waveData = null;
                    waveData = new ScenarioData[1];
                    waveData[0] = _data;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// These removal helpers drop only the first matching entry, so duplicate names are used up one
    /// per spawn.
    /// </summary>
    private void RemoveKamikadzeFromWaveList(string _ship)
    {
        if (kamikadzeShips.Contains(_ship))
        {
            kamikadzeShips.Remove(_ship);
        }
    }

    private void RemoveShipFromWaveList(string _ship, bool _water)
    {
        if (_water)
        {
            if (waterShips.Contains(_ship))
            {
                waterShips.Remove(_ship);
            }
        }
        else
        {
            if (airShips.Contains(_ship))
            {
                airShips.Remove(_ship);
            }
        }
    }

    private void RemoveFromList(List<string> _list, string _ship)
    {
        if (_list.Contains(_ship))
        {
            _list.Remove(_ship);
        }
    }

    private void ClearShipWaveLists()
    {
        _waterSpawner.ClearWaveShips();
        _flySpawner.ClearWaveShips();
    }

    private void IfLastSegmentPassed()
    {
        if (currentBalance.segmentIndex == excelData[excelData.Length - 1].segmentIndex)
        {
            hasPassedAllSegments = true;
        }
    }

    /// <summary>
    /// Starts at the attempt count, clamped to the last index, and returns the first ship that is
    /// not _ship. With [A,B,C], count 1 and ship B it returns C; count 5 clamps to index 2.
    /// </summary>
    private string GetScenarioShip(string _ship, int randomizeShipCounter)
    {
        int _val = randomizeShipCounter;

        if (_val > airShips.Count - 1)
        {
            _val = airShips.Count - 1;
        }

        for (int i = _val; i < airShips.Count; i++)
        {
            string _newShip = airShips[i];

            if (_newShip == _ship)
            {
                continue;
            }

            return _newShip;
        }

        return string.Empty;
    }

    private void InitProgressBar()
    {
        if (hasBossWave)
            Logic.GameMenuControl.Instance.InitProgressBar(levelShipsWithoutRepeats);
        else
            Logic.GameMenuControl.Instance.InitProgressBar(levelShipsCount);
    }

    #region Main Logic
    /// <summary>
    /// Counts are set before SetIndex because the pass and spawn checks read levelShipsCount.
    /// SpawnBoss needs the boss lists SetIndex fills, and the progress bar needs the counts.
    /// </summary>
    private void InitNewScenario()
    {
        isScenarioRunning = true;
        wavesTotal = WaveCount();
        levelShipsCount = CountLevelShips();
        Logic.GlobalLogic.Instance.InitBoss();

        isLevelPassed = false;
        SetIndex(0);
        SpawnBoss();

        _flySpawner.ChangeBoundingBoxesDimensions(this);
        this.RunDelayed(new UnityAction(StartWaterWave), waterWaveDelay);
        this.RunDelayed(new UnityAction(StartKamikadzeWave), kamikadzeWaveDelay);
        this.RunDelayed(new UnityAction(StartAirWave), airWaveDelay);
        InitProgressBar();
    }

    /// <summary>
    /// Loads the wave, registers its ships with the spawners, and in boss waves snapshots the water
    /// and kamikaze lists for repeats.
    /// </summary>
    private void SetIndex(int _index)
    {
        if (waveData == null || waveData.Length == 0)
            return;
        if (_index <= 0)
            _index = 0;

        GetNewWaveData(_index);
        AllocateScenarioShips();

        if (isBossWave)
        {
            waterShipsCopy = new List<string>(waterShips);
            kamikadzeShipsCopy = new List<string>(kamikadzeShips);
        }
    }

    /// <summary>
    /// Level-wide check: spawns, kamikaze and boss included, measured against levelShipsCount.
    /// </summary>
    private bool IsCurrentWaveFinished()
    {
        if (spawnedShipsCount >= levelShipsCount)
            return true;

        return false;
    }

    public bool HasReachedMaximumSpawnCounter()
    {
        if (killedShipsCount >= levelShipsCount)
            return true;

        return false;
    }

    /// <summary>
    /// More spawn-point attempts than queued air ships means no ship could be placed.
    /// </summary>
    private bool HasExceededSpawnTries()
    {
        if (_flySpawner.FlyingSpawnPoint.count > airShips.Count)
            return true;

        return false;
    }

    /// <summary>
    /// True when the boss is the only entry left in the current wave's ship list.
    /// </summary>
    private bool OnlyBossLeft()
    {
        if (currentWave.Ships.Count == 1 && GameExtensions.GameSettings.IsBoss(currentWave.Ships[0]))
            return true;

        return false;
    }

    private bool HasShipsLeft(bool isWater)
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
    /// A scene with no children under either spawn parent counts as cleared.
    /// </summary>
    private bool AreAllShipsDestroyed()
    {
        if (_waterSpawner.spawnPointMove.childCount == 0 && _flySpawner.parentTransform.childCount == 0)
        {
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// One score segment from JSON; bossKilled is changed at run time by KillSegmentBoss.
    /// </summary>
    [Serializable]
    public class EndlessModeBalance
    {
        public int segmentIndex;
        public int minScore;
        public int maxScore;
        public int minLevel;
        public int maxLevel;
        public bool hasBoss;
        public int bossLevel;
        public bool bossKilled;

        public int GetBossLevel()
        {
            return bossLevel;
        }

        /// <summary>
        /// The int Range upper bound is exclusive, so +1 lets maxLevel be picked: minLevel 3 and
        /// maxLevel 5 give 3, 4 or 5.
        /// </summary>
        public int GetRandomLevel()
        {
            return UnityEngine.Random.Range(minLevel, maxLevel + 1);
        }

        /// <summary>
        /// Half-open range: minScore counts as inside, maxScore belongs to the next segment.
        /// </summary>
        public bool CheckLevelCurrentSegment(int points)
        {
            if (points >= minScore && points < maxScore)
                return true;

            return false;
        }
    }

    /// <summary>
    /// One wave from a scenario JSON file; Ships holds names sorted by the GameSettings checks.
    /// </summary>
    [Serializable]
    public class ScenarioData
    {
        public int wave;
        public bool randomSpawn;
        public bool isBossWave;
        public bool ifBossDieKillAll;
        public bool is_repeat_waterShips;
        public bool is_repeat_airShips;
        public float min_BossDelayTime;
        public float max_BossDelayTime;
        public float waterWaveDelay;
        public float kamikadzeWaveDelay;
        public float airWaveDelay;
        public float water_minDelayTime;
        public float water_maxDelayTime;
        public float fly_minDelayTime;
        public float fly_maxDelayTime;
        public float min_KamikadzeTime;
        public float max_KamikadzeTime;
        public List<string> Ships = new List<string>();
    }
}
