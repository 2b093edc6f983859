/*
 * Spawns and tracks the player's bought upgrades (a spike wall, water mines and a tower), reading
 * levels from NewDataController.Instance.upgradeStates and prefabs from InitController.InitData.
 * Each spawn picks its parent from MenuControl in the menu scene or from GlobalLogic.Instance in
 * the game scene, as reported by SELNONO_ScenesLoader. SpawnUpgrades dispatches every bought type
 * through SetUpgradeInGame and then spawns the base tower when the tower state is 0. The wall and
 * tower are held in currentSpikeWall and currentTower. Mines go into spawnedWaterMines, while
 * spawnedWaterMineCount counts spawns against the bought mine level.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// Places bought upgrades under menu or level anchors and tracks the spawned water mines in spawnedWaterMines;
/// Instance holds the instance set in Start.
/// </summary>
public class UpgradesControl : MonoBehaviour
{
    public static UpgradesControl Instance;

    public UpgradeObjectType[] upgradeTypes;

    /// <summary>
    /// Indexed by spike wall level minus one in GetSpikeWallHealthByLevel.
    /// </summary>
    public float[] spikeWallHealths;

    public UpgradeSpikeWall currentSpikeWall;

    public TowerLogic currentTower;

    /// <summary>
    /// Entries can become null when a mine is destroyed, so every loop checks for null; the add
    /// methods use Contains to keep duplicates out.
    /// </summary>
    public List<UpgradeWaterMine> spawnedWaterMines = new List<UpgradeWaterMine>();

    /// <summary>
    /// Reassigned on each spawn, so they hold the prefab used last.
    /// </summary>
    GameObject spikeWallPrefab, waterMinePrefab, towerPrefab;

    /// <summary>
    /// Rises by one per instantiated mine and gates SpawnWaterMines. ResetUpgrades and Start set it
    /// to 0; StopAndClearWaterMines and ResetWaterMinesToOne set it to 1.
    /// </summary>
    public int spawnedWaterMineCount;

    public UpgradesView upgradesView;

    /// <summary>
    /// Only stops tweens and forgets the mines. Their GameObjects stay in the slots, so later
    /// SpawnWaterMine calls skip those slots.
    /// </summary>
    public void ResetUpgrades()
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
                Go.killAllTweensWithTarget(spawnedWaterMines[i].transform);
        }
        spawnedWaterMines.Clear();
        spawnedWaterMineCount = 0;
    }


    public void AddWaterMine( UpgradeWaterMine waterMine )
    {
        if (!spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Add(waterMine);
    }

    /// <summary>
    /// Instantiates a wall only when none exists. An existing wall is just re-initialised with the
    /// current level's sprite.
    /// </summary>
    void SpawnSpikeWall()
    {
        if (currentSpikeWall == null)
        {
            spikeWallPrefab = InitController.InitData.GetUpgradesPrefab(0);
            // The parent stays null outside the menu and game scenes, and parent.position then
            // throws.
            Transform parent = null;
            if (SELNONO_ScenesLoader.instance.IsMenuScene())
            {
                parent = GameObject.FindObjectOfType<MenuControl>().menuSpikeWallParent;
            }
            else if (SELNONO_ScenesLoader.instance.IsGameScene())
            {
                parent = GlobalLogic.Instance.spikeWallParent;
            }
            GameObject go = GameObject.Instantiate(spikeWallPrefab, parent.position, Quaternion.identity, parent);
            UpgradeSpikeWall gm = go.GetComponent<UpgradeSpikeWall>();
            currentSpikeWall = gm;
            currentSpikeWall.wallUpgradeType = UpgradeObjectType.SpikeWall;
        }
        if (currentSpikeWall != null)
        {
            int upgrade = GetUpgradeUpgradeState(0);
            // The sprite index is the level minus one, so level 2 reads GetSpikeSprite(1); a level
            // of 0 would pass -1.
            Sprite sprite = InitController.InitData.GetSpikeSprite(upgrade - 1);
            currentSpikeWall.Init(sprite, upgrade);
        }

    }

    public void EnableWaterMines( float enableDelay )
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                spawnedWaterMines[i].EnableMineAfterWhirlpool(enableDelay);
            }
        }
    }

    /// <summary>
    /// Clearing the reference lets the next SpawnSpikeWall create a new wall, although Unity only
    /// destroys the object at the end of the frame.
    /// </summary>
    public void RemoveSpikeWall()
    {
        if (currentSpikeWall != null)
        {
            Destroy(currentSpikeWall.gameObject);
            currentSpikeWall = null;
        }
    }

    /// <summary>
    /// Mines whose ProjectileBomb is stuck in a whirlpool keep their current drag. A mine without a
    /// ProjectileBomb throws here.
    /// </summary>
    public void ApplyWaterMinesDrag( float newDrag )
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                if (!spawnedWaterMines[i].GetComponent<ProjectileBomb>().isStuckInWhirlpool)
                    spawnedWaterMines[i].masterOfSolitude.drag = newDrag;
            }
        }
    }

    /// <summary>
    /// Destroys the parent of the TowerLogic object, which SpawnTower finds with
    /// GetComponentInChildren. This throws if no tower was spawned.
    /// </summary>
    public void DeleteCurrentTower()
    {
        GameObject.Destroy(currentTower.transform.parent.gameObject);
    }

    public void AddMineToList( UpgradeWaterMine waterMine )
    {
        if (!spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Add(waterMine);
    }

    /// <summary>
    /// The lambda calls the immediate overload, which reads the list when it runs, so mines added
    /// during the delay are affected too.
    /// </summary>
    public void SetWaterMinesDrag( float newDrag, float delaySeconds )
    {
        // Applies the drag after a delay of delaySeconds through RunDelayed, with this as the owner.
        this.RunDelayed(() =>
        {
            SetWaterMinesDrag(newDrag);
        }, delaySeconds);
    }

    /// <summary>
    /// spawnedWaterMineCount is left unchanged, and SpawnWaterMines keeps comparing against it.
    /// </summary>
    public void RemoveAllWaterMines()
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                // Destroys the mine's GameObject so it leaves its slot and the scene.
                GameObject.Destroy(spawnedWaterMines[i].gameObject);
            }
        }
        spawnedWaterMines.Clear();
    }

    public void DestroySpikeWall()
    {
        if (currentSpikeWall != null)
        {
            Destroy(currentSpikeWall.gameObject);
            currentSpikeWall = null;
        }
    }

    void SpawnWaterMines( bool onlyLatest )
    {
        // Example: state 3 and count 1. With onlyLatest, only slot 2 is filled. Otherwise slots 0,
        // 1 and 2 are tried, and the count rises for each new mine.
        int state = GetUpgradeUpgradeState(1);
        // Nothing spawns once spawnedWaterMineCount reaches the bought level. onlyLatest set spawns only the newest slot
        // (state - 1); otherwise every slot up to state is tried, and occupied slots are skipped
        // in SpawnWaterMine.
        if (spawnedWaterMineCount < state)
        {
            if (onlyLatest)
            {
                SpawnLatestWaterMine(state - 1);
            }
            else
            {
                for (int i = 0; i < state; i++)
                {
                    SpawnWaterMineAt(i);
                }
            }
        }
    }

    public void StopAndClearWaterMines()
    {
        // Stops the tweens of every mine before the list is cleared.
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                Go.killAllTweensWithTarget(spawnedWaterMines[i].transform);
            }
        }
        spawnedWaterMines.Clear();
        // Setting the count to 1 makes SpawnWaterMines treat one mine as present, so with a mine
        // level of 1 nothing spawns.
        spawnedWaterMineCount = 1;
    }

    public void RemoveWaterMine( UpgradeWaterMine waterMine )
    {
        if (spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Remove(waterMine);
    }

    public void UnregisterWaterMine( UpgradeWaterMine waterMine )
    {
        if (spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Remove(waterMine);
    }

    public bool HasBoughtUpgradeOfType( int upgradeType )
    {
        // upgradeStates is indexed by upgrade type; any level above 0 counts as bought. An index
        // outside it throws.
        if (NewDataController.Instance.upgradeStates[upgradeType] > 0)
            return true;

        return false;
    }

    public void SpawnUpgradeOfType( int upgradeType, bool onlyLatestMine )
    {
        // Types other than 0, 1 and 2 match no case and do nothing.
        switch (upgradeType)
        {
            case 0:
                SpawnSpikeWall();
                break;
            case 1:
                SpawnWaterMines(onlyLatestMine);
                break;
            // This dispatcher maps the tower to case 2, as SetUpgradeInGame does.
            case 2:
                SpawnTower();
                break;
        }
    }

    public void DestroyCurrentTower()
    {
        GameObject.Destroy(currentTower.transform.parent.gameObject);
    }

    public void RemoveMineToList( UpgradeWaterMine waterMine )
    {
        if (spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Remove(waterMine);
    }

    public void SetUpgradeInGame( int upgradeType, bool onlyLatestMine )
    {
        switch (upgradeType)
        {
            case 0:
                SpawnSpikeWall();
                break;
            case 1:
                SpawnWaterMines(onlyLatestMine);
                break;
            case 2:
                SpawnTower();
                break;
        }
    }

    void Start()
    {
        Instance = this;
        spawnedWaterMineCount = 0;
    }

    /// <summary>
    /// Destroys only the UpgradeWaterMine components. The GameObjects remain as slot children, so
    /// SpawnWaterMine keeps treating those slots as filled.
    /// </summary>
    public void DestroyWaterMineComponents()
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                GameObject.Destroy(spawnedWaterMines[i]);
            }
        }
        spawnedWaterMines.Clear();
    }

    /// <summary>
    /// A tower state of 0 still gets a tower: type 2 leads to SpawnTower, which loads towers prefab
    /// 0.
    /// </summary>
    void SpawnBaseTowerIfNeeded()
    {
        NewDataController hqz = NewDataController.Instance;
        if (hqz.GetTowerUpgradeState() != 0)
            return;

        SetUpgradeInGame(2, false);
    }

    void SpawnWaterMine( int slotIndex, bool delayedStart = false )
    {
        // Outside both scenes the slot is null, and reading childCount throws.
        Transform tm = GetWaterMineSlot(slotIndex);
        // A slot with any child is treated as filled, which keeps repeated calls from stacking
        // mines and from raising spawnedWaterMineCount.
        if (tm.childCount != 0)
            return;

        waterMinePrefab = InitController.InitData.GetUpgradesPrefab(1);
        GameObject go = GameObject.Instantiate(waterMinePrefab, tm.position, Quaternion.identity, tm);
        UpgradeWaterMine gm = go.GetComponent<UpgradeWaterMine>();
        // delayedStart is true only when the call comes through SpawnLatestWaterMine.
        gm.Init(delayedStart);
        gm.mineUpgradeType = UpgradeObjectType.WaterMine;
        AddMineToList(gm);
        spawnedWaterMineCount++;
    }

    /// <summary>
    /// Slots are the children of a container, and an index past the last child makes GetChild
    /// throw.
    /// </summary>
    Transform GetWaterMineSlot( int slotIndex )
    {
        Transform tm;
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            tm = GameObject.FindObjectOfType<MenuControl>().menuWaterMineSlots;
            return tm.GetChild(slotIndex);
        }
        else if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            tm = GlobalLogic.Instance.waterMineSlots;
            return tm.GetChild(slotIndex);
        }
        return null;
    }

    /// <summary>
    /// Does the same as StopAndClearWaterMines: it stops tweens, clears the list and sets the count
    /// to 1.
    /// </summary>
    public void ResetWaterMinesToOne()
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                Go.killAllTweensWithTarget(spawnedWaterMines[i].transform);
            }
        }
        spawnedWaterMines.Clear();
        spawnedWaterMineCount = 1;
    }

    /// <summary>
    /// An existing tower is not removed; currentTower is just overwritten. The prefab index is the
    /// tower state itself, with no minus one as for spike sprites.
    /// </summary>
    void SpawnTower()
    {
        int id = NewDataController.Instance.GetTowerUpgradeState();
        towerPrefab = InitController.InitData.GetTowersPrefab(id);
        Transform parent = null;
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            parent = GameObject.FindObjectOfType<MenuControl>().menuTowerParent;
        }
        else if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            parent = GlobalLogic.Instance.towers;
        }
        GameObject go = GameObject.Instantiate(towerPrefab, parent.position, Quaternion.identity, parent);
        TowerLogic tl = go.GetComponentInChildren<TowerLogic>();
        currentTower = tl;

        // The tower exists before the menu catapult or the game player is spawned. In the menu,
        // catapult logic is turned off while the shop is open.
        if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            MenuControl mc = GameObject.FindObjectOfType<MenuControl>();
            mc.SpawnMenuCatapult();
            if (mc.GetShopControl().IsInShop())
            {
                mc.ToggleCatapultLogic(false);
            }
        }
        else if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            GlobalLogic.Instance.SpawnPlayer();
        }
    }

    /// <summary>
    /// Passing false for onlyLatestMine makes every mine slot up to the bought level get tried.
    /// </summary>
    public void SpawnUpgrades()
    {
        int num = NewDataController.Instance.upgradeStates.Length;
        for (int i = 0; i < num; i++)
        {
            if (HasBoughtUpgradeOfType(i))
            {
                SetUpgradeInGame(i, false);
            }
        }

        SpawnBaseTowerIfNeeded();
    }

    public float GetSpikeWallHealthByLevel( int spikeWallLevel )
    {
        // Returns -1 only for an empty table; spikeWallLevel is 1-based, so level 1 reads spikeWallHealths[0], and a
        // spikeWallLevel of 0 or past the end throws.
        if (spikeWallHealths.Length <= 0)
            return -1f;

        return spikeWallHealths[spikeWallLevel - 1];
    }

    public int GetUpgradeUpgradeState( int upgradeType )
    {
        // Negative types return -1 without touching upgradeStates.
        return (upgradeType >= 0) ? NewDataController.Instance.upgradeStates[upgradeType] : -1;
    }

    /// <summary>
    /// Applies the same test as HasBoughtUpgradeOfType: any level above 0 counts, and an index
    /// outside upgradeStates throws.
    /// </summary>
    public bool IsUpgradeBought( int upgradeType )
    {
        if (NewDataController.Instance.upgradeStates[upgradeType] > 0)
            return true;

        return false;
    }

    public void RemoveCurrentTower()
    {
        GameObject.Destroy(currentTower.transform.parent.gameObject);
    }

    public void RemoveMineFromList( UpgradeWaterMine waterMine )
    {
        if (spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Remove(waterMine);
    }

    public void ForgetWaterMine( UpgradeWaterMine waterMine )
    {
        if (spawnedWaterMines.Contains(waterMine))
            spawnedWaterMines.Remove(waterMine);
    }

    void SpawnWaterMineAt( int slotIndex )
    {
        SpawnWaterMine(slotIndex);
    }

    /// <summary>
    /// Removes only the spike wall; mines and the tower are left in place.
    /// </summary>
    public void RemoveUpgrades()
    {
        if (currentSpikeWall != null)
        {
            Destroy(currentSpikeWall.gameObject);
            currentSpikeWall = null;
        }
    }

    void SpawnLatestWaterMine( int slotIndex )
    {
        SpawnWaterMine(slotIndex, true);
    }

    /// <summary>
    /// Applies at once; mines stuck in a whirlpool are skipped, as in ApplyWaterMinesDrag.
    /// </summary>
    public void SetWaterMinesDrag( float newDrag )
    {
        for (int i = 0; i < spawnedWaterMines.Count; i++)
        {
            if (spawnedWaterMines[i] != null)
            {
                if (!spawnedWaterMines[i].GetComponent<ProjectileBomb>().isStuckInWhirlpool)
                    spawnedWaterMines[i].masterOfSolitude.drag = newDrag;
            }
        }
    }
}
