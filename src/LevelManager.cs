/*
 * Keeps one persistent LevelManager that stores campaign progress in PlayerPrefs and drives the
 * level-select map. Progress uses three kinds of key: a flag per level index under "ShipsLevel_"
 * plus the index, the current level, and the highest level reached. Static helpers read and write
 * these keys without an instance. Init fetches the levels parent from ReferencesHolder, collects
 * and initialises the map objects, picks the last unlocked level and scrolls the map to it. The
 * load methods refuse to run while isLoadingLevel is true, and each sets the mode flags through
 * ToggleLevelMode, SetMapMode or SetReplayMode.
 */
using UnityEngine;
using View;
using Object = UnityEngine.Object;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Sets the bounds of the loops that reset or mark PlayerPrefs flags; it is not tied to the
    /// length of levels.
    /// </summary>
    public static int TOTAL_LEVELS = 80;

    public delegate void OnLevelPassed();
    public event OnLevelPassed levelPassedEvent;

    public static LevelManager Instance;

    public GUIControl_MainMenu mainMenu;

    public GameObject levelsParent;
    public MapLevel[] levels;
    public MapFloatingObject[] floatingObjects;

    public int currentLevel;
    public bool levelModeActive;

    public Transform currentLevelTransform;

    public MapLevel lastOpenLevel;
    public MapLevel finalLevel;

    public bool mapModeActive;
    public bool replayMode;

    public bool returnToMap;
    [HideInInspector]
    public bool isLoadingLevel;

    /// <summary>
    /// The first instance is kept across scene loads, and any later copy destroys its GameObject.
    /// Collecting here finds children only if levelsParent was assigned beforehand; otherwise Init
    /// fills both arrays.
    /// </summary>
    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
        CollectLevels();
        CollectFloatingObjects();
    }

    private void InitLevels()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] != null)
            {
                levels[i].Init();
            }
        }
    }

    /// <summary>
    /// Marks indices 0 to maxPassed-1 as passed. A value of zero or less is raised to 1, so index 0
    /// is always marked: 3 marks 0, 1 and 2, and -89 marks only 0.
    /// </summary>
    public static void SetAllLevelsToPassed(int maxPassed)
    {
        if (maxPassed <= 0)
        {
            maxPassed = 1;
        }
        for (int i = 0; i < maxPassed; i++)
        {
            SetPassedLevel(i);
        }
    }

    public void SelectLevel(int lvl)
    {
        currentLevel = lvl;
        SetCurrentLevelPrefs(lvl);
    }

    public static void SetPassedLevel(int level, int passed = 1)
    {
        PlayerPrefs.SetInt("ShipsLevel_" + level, passed);
    }

    public void SetCurrentLevel(int level)
    {
        currentLevel = level;
        SetCurrentLevelPrefs(level);
    }

    public void OnLevelPassedEvent()
    {
        if (levelPassedEvent != null)
        {
            levelPassedEvent();
        }
    }

    public void DeleteAllLevels()
    {
        for (int i = 0; i < TOTAL_LEVELS; i++)
        {
            SetPassedLevel(i, 0);
        }
    }

    /// <summary>
    /// Replaces all progress so that level is the current and highest reached. With 5, flags 0 to
    /// 79 are cleared, then 0 to 5 are set. With 79 or 80, num is capped at 80, so 0 to 79 are set.
    /// With 0, the level becomes 1 and flags 0 to 1 are set.
    /// </summary>
    public static void OverrideLevel(int level)
    {
        if (level <= 0)
        {
            level = 1;
        }
        if (level > TOTAL_LEVELS)
        {
            level = TOTAL_LEVELS;
        }
        int num = level + 1;
        if (num >= TOTAL_LEVELS)
        {
            num = TOTAL_LEVELS;
        }
        // All flags are cleared first, so flags above num from earlier progress do not stay
        // passed.
        for (int i = 0; i < TOTAL_LEVELS; i++)
        {
            SetPassedLevel(i, 0);
        }
        SetAllLevelsToPassed(num);
        SetCurrentLevelPrefs(level);
        SetMaxReachedLevel(level);
    }

    public void SetLevelAndPromoFlag(int lvl)
    {
        currentLevel = lvl;
        SetPromoBannerClicked(lvl);
    }

    /// <summary>
    /// A missing key reads as 0, so a missing key, 0 or a negative stored value all return -1.
    /// </summary>
    public int GetCurrentLevelPrefs()
    {
        if (PlayerPrefs.GetInt("ShipsCurrentLevel") > 0)
        {
            return PlayerPrefs.GetInt("ShipsCurrentLevel");
        }
        return -1;
    }

    /// <summary>
    /// Walks backwards and keeps the last non-Locked level in hierarchy order. If every level is
    /// locked, lastOpenLevel keeps its previous value.
    /// </summary>
    public void GetLastOpenLevel()
    {
        for (int i = levels.Length - 1; i >= 0; i--)
        {
            if (levels[i] != null && levels[i].levelState != MapLevel.LevelState.Locked)
            {
                lastOpenLevel = levels[i];
                return;
            }
        }
    }

    /// <summary>
    /// Only raises the stored maximum. With 4 stored, passing 3 changes nothing and passing 6
    /// stores 6. With no key, the maximum reads as 1.
    /// </summary>
    public static void SetMaxReachedLevelOnWin(int levelPassed)
    {
        int passedLevel = GetMaxReachedLevel();
        if (levelPassed <= passedLevel)
        {
            return;
        }
        SetMaxReachedLevel(levelPassed);
    }

    /// <summary>
    /// Step order matters. The parent is activated before collecting because
    /// GetComponentsInChildren without includeInactive skips inactive children. Levels are
    /// initialised before GetLastOpenLevel reads their levelState. currentLevelTransform must be
    /// set before GoToCurrentLevel reads it. finalLevel is the last collected level.
    /// </summary>
    public void Init()
    {
        levelsParent = Singleton<ReferencesHolder>.instance.GetLevelsParent();
        if (levelsParent != null)
        {
            levelsParent.SetActive(true);
            CollectLevels();
            CollectFloatingObjects();
            mainMenu = FindObjectOfType<GUIControl_MainMenu>();
            InitLevels();
            InitFloatingObjects();
            GetLastOpenLevel();
            currentLevelTransform = lastOpenLevel.transform;
            currentLevel = lastOpenLevel.levelNumber;
            lastOpenLevel.SetLastOpenLevel();
            finalLevel = levels[levels.Length - 1];
            GoToCurrentLevel();
        }
    }

    /// <summary>
    /// Same as SetCurrentLevel, then the map is built again so its markers show the new progress.
    /// </summary>
    public void SetCurrentLevelMapMenu(int level)
    {
        SetCurrentLevel(level);
        Init();
    }

    /// <summary>
    /// The mode setters differ only in the flags they write: this one clears map, replay and
    /// return-to-map, SetMapMode sets map and return-to-map, and SetReplayMode sets map and replay.
    /// </summary>
    public void ToggleLevelMode(bool active)
    {
        levelModeActive = active;
        mapModeActive = false;
        replayMode = false;
        returnToMap = false;
    }

    /// <summary>
    /// Runs as the scroll-finished callback. It opens the rate prompt through RunDelayed after 0.1
    /// seconds, then moves the scroller to its tutorial point.
    /// </summary>
    private void OnScrolledToCurrentLevel()
    {
        this.RunDelayed(mainMenu.OpenRateUsOnMap, 0.1f);
        mainMenu.mapScroller.MoveToTutorialPoint();
    }

    private void CollectLevels()
    {
        if (levelsParent != null)
        {
            levels = levelsParent.GetComponentsInChildren<MapLevel>();
        }
    }

    public void StartTutorialFromMap()
    {
        if (isLoadingLevel)
        {
            return;
        }
        // Writes level 1 to the promo key, not to the current-level key.
        SetLevelAndPromoFlag(1);
        mainMenu.StartTutorial(true);
        SetMapMode(true);
    }

    public void PrepareLevelFromMap(int level)
    {
        SetCurrentLevel(level);
        SetMapMode(false);
    }

    /// <summary>
    /// Only a stored value of exactly 1 counts as passed, so a missing key or a 0 written by
    /// DeleteAllLevels returns false.
    /// </summary>
    public bool GetLevelPassed(int level)
    {
        if (PlayerPrefs.GetInt("ShipsLevel_" + level) == 1)
        {
            return true;
        }
        return false;
    }

    public void DeactivateLevels()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] != null)
            {
                // Positions are reset before the parent is hidden.
                levels[i].ResetPosition();
            }
        }
        if (levelsParent != null)
        {
            levelsParent.SetActive(false);
        }
        returnToMap = false;
    }

    public static void SetCurrentLevelPrefs(int level)
    {
        PlayerPrefs.SetInt("ShipsCurrentLevel", level);
    }

    /// <summary>
    /// Traced: flags 0 to 79 cleared, then SetAllLevelsToPassed raises -89 to 1 and marks index 0,
    /// the maximum is stored as -10, and the current level becomes 119, above TOTAL_LEVELS.
    /// </summary>
    public void SetInvalidLevelProgress()
    {
        DeleteAllLevels();
        SetAllLevelsToPassed(-89);
        SetMaxReachedLevel(-10);
        SetCurrentLevel(119);
    }

    public void LoadLevelFromMap(int level)
    {
        if (isLoadingLevel)
        {
            return;
        }
        SetCurrentLevel(level);
        mainMenu.StartCampaignGame();
        ToggleLevelMode(true);
        isLoadingLevel = true;
    }

    public void LoadLevel(int level)
    {
        if (isLoadingLevel)
        {
            return;
        }
        SetCurrentLevel(level);
        mainMenu.StartCampaignGame();
        ToggleLevelMode(true);
        isLoadingLevel = true;
    }

    /// <summary>
    /// Unlike the other load methods, this one neither checks isLoadingLevel nor calls
    /// StartCampaignGame.
    /// </summary>
    public void LoadLevelFromInGame(int level)
    {
        SetCurrentLevel(level);
        ToggleLevelMode(true);
    }

    private void CollectFloatingObjects()
    {
        if (levelsParent != null)
        {
            floatingObjects = levelsParent.GetComponentsInChildren<MapFloatingObject>();
        }
    }

    public void LoadReplayLevel(int level)
    {
        if (isLoadingLevel)
        {
            return;
        }
        SetCurrentLevel(level);
        mainMenu.StartCampaignGame();
        SetReplayMode(true);
        isLoadingLevel = true;
    }

    /// <summary>
    /// The three GoToCurrentLevel methods differ only in the z value of the target. The x comes
    /// from the current level and the y from this manager.
    /// </summary>
    public void GoToCurrentLevel()
    {
        Vector3 pos = new Vector3(currentLevelTransform.position.x, transform.position.y, -10f);
        mainMenu.mapScroller.ScrollToPosition(pos, true, OnScrolledToCurrentLevel);
    }

    public void SetMapMode(bool active)
    {
        levelModeActive = active;
        mapModeActive = true;
        replayMode = false;
        returnToMap = true;
    }

    public static void SetMaxReachedLevel(int value)
    {
        PlayerPrefs.SetInt("ShipsMaxReachedLevel", value);
    }

    public static void SetWaterShip(int value)
    {
        PlayerPrefs.SetInt("WaterShip", value);
    }

    /// <summary>
    /// Unlike LoadLevel, this does not set isLoadingLevel, so it can run again.
    /// </summary>
    public void LoadTutorialLevel()
    {
        if (isLoadingLevel)
        {
            return;
        }
        SetCurrentLevel(1);
        mainMenu.StartCampaign(false);
        ToggleLevelMode(true);
    }

    public void PrepareReplayLevel(int level)
    {
        SetLevelAndPromoFlag(level);
        SetReplayMode(true);
    }

    public void GoToCurrentLevelFar()
    {
        Vector3 pos = new Vector3(currentLevelTransform.position.x, transform.position.y, 875f);
        mainMenu.mapScroller.ScrollToPosition(pos, true, OnScrolledToCurrentLevel);
    }

    public static int GetMaxReachedLevel()
    {
        bool maxReached = PlayerPrefs.HasKey("ShipsMaxReachedLevel");
        if (maxReached)
        {
            int currentLevel = PlayerPrefs.GetInt("ShipsMaxReachedLevel");
            return currentLevel;
        }
        return 1;
    }

    private void InitFloatingObjects()
    {
        for (int i = 0; i < floatingObjects.Length; i++)
        {
            if (floatingObjects[i] != null)
            {
                floatingObjects[i].Init();
            }
        }
    }

    /// <summary>
    /// Marks indices 0 to 79 as passed and stores 80 as both the maximum and the current level.
    /// </summary>
    public void TestLevels()
    {
        DeleteAllLevels();
        SetAllLevelsToPassed(80);
        SetMaxReachedLevel(80);
        SetCurrentLevel(80);
    }

    public static void SetPromoBannerClicked(int lvl)
    {
        PlayerPrefs.SetInt("promoBanner_has_clicked", lvl);
    }

    public void GoToCurrentLevelMid()
    {
        Vector3 pos = new Vector3(currentLevelTransform.position.x, transform.position.y, 580f);
        mainMenu.mapScroller.ScrollToPosition(pos, true, OnScrolledToCurrentLevel);
    }

    /// <summary>
    /// Starts at 1, so the flag for index 0 is left as it was.
    /// </summary>
    public void PassAllLevels()
    {
        for (int i = 1; i < TOTAL_LEVELS; i++)
        {
            SetPassedLevel(i);
        }
    }

    public void SetReplayMode(bool active)
    {
        levelModeActive = active;
        mapModeActive = true;
        replayMode = true;
        returnToMap = false;
    }

    public void StartCampaignFromStart()
    {
        if (isLoadingLevel)
        {
            return;
        }
        // SelectLevel(0) writes the same field and key as SetCurrentLevel.
        SelectLevel(0);
        mainMenu.StartCampaign(true);
        SetMapMode(false);
    }
}
