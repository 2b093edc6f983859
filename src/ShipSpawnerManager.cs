/*
 * Spawns enemy ships on a timer, attaches each one to a moving spawn point and books grid blocks
 * from the sibling GridBuilder for it. ToggleSpawner(true) starts a coroutine that calls AISpawn
 * every spawnTime seconds until the cap shipSpawnPeak is reached. AISpawn picks a prefab, parents
 * it to spawnPoint, then picks a block run: fixed indices in the tutorial, reserved slots for
 * bosses, or a random free run otherwise. Blocks are marked occupied through GridBlock.toggled,
 * which every free-space search reads. ReleasePosition undoes the count and bookkeeping. Start
 * must run first, because it fetches gridBuilder and creates the point the spawner slides toward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Logic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class ShipSpawnerManager : MonoBehaviour
{
    public List<GameObject> waveShips = new List<GameObject>();
    public List<GameObject> bossShips = new List<GameObject>();

    public List<GameObject> kamikadzeShips = new List<GameObject>();
    /// <summary>
    /// Ships placed by AISpawn, in spawn order; ReleasePosition removes them, and
    /// GetLastRunningShip reads the second-to-last entry.
    /// </summary>
    public List<ShipMovementController> aiShips = new List<ShipMovementController>();

    public GameObject[] shipPrefabs;
    [HideInInspector]
    public GridBuilder gridBuilder;
    
    public GameObject spawnPoint;

    public Transform spawnPointMove;
    public Transform rightShipPoint, firstShipStartPoint, lastShipPoint;
    public Transform leftShipPoint;
    public Transform deadShipsMovePosition;
    public Transform towerCenter1transform, towerCenter2transform;
    [Space(5f)]
    public GameObject spawnedShip;
    private GameObject spawnObject;
    public FreePositions nearestFreePos;
    public LastDestroyedShipData lastDestroyedShipData;
    
    public ShipPosition shipPosition;
    [Space(10f)]
    public float spawnTime = 3f;
    public bool spawnerActive = true;
    [HideInInspector]
    public bool shipTravelling = true;
    
    public List<FreePositions> freePositions = new List<FreePositions>();
    /// <summary>
    /// Holds the blocks whose toggled flag is false at the last GetAllUntakenBlocks call;
    /// HasSpaceForShip treats an empty list as a full grid.
    /// </summary>
    public List<GridBlock> aiTakenBlocks = new List<GridBlock>();

    /// <summary>
    /// One ShipPosition per placed ship, kept so ReleasePosition can drop the record when the ship
    /// goes.
    /// </summary>
    private List<ShipPosition> aiSpawnedShips = new List<ShipPosition>();

    /// <summary>
    /// Spawn cap: once shipsSpawned reaches this value, AISpawn returns without spawning.
    /// </summary>
    public int shipSpawnPeak;
    public int shipsSpawned = 0;
    public ShipSpawnFilter shipSpawnFilter;

    /// <summary>
    /// Compared against a roll of 0 to 99 in KamikazeShipSpawnCheck when the filter is All.
    /// </summary>
    private int kamikazeSpawnChanceRate;

    public int KamikazeSpawnChanceRate
    {
        get
        {
            return kamikazeSpawnChanceRate;
        }
        set
        {
            kamikazeSpawnChanceRate = value;
        }
    }

    /// <summary>
    /// Sets the last-destroyed record to sentinel values (type None, size and both indices -1),
    /// meaning no ship has been destroyed yet.
    /// </summary>
    private void ResetData()
    {
        lastDestroyedShipData = new LastDestroyedShipData();
        lastDestroyedShipData.shipType = ShipMovementController.ShipInfo.None;
        lastDestroyedShipData.shipSize = -1;
        lastDestroyedShipData.shipStartIndex = -1;
        lastDestroyedShipData.shipEndIndex = -1;
    }

    bool firstAISpawned = false;

    /// <summary>
    /// The startIndex argument is overwritten: the first block comes from gridBuilder's reserved
    /// position for this size. That block's blockPosition is used as an index into
    /// spawnedPositions, so the two must match. A boss also gets that index as its
    /// nextWaypointIdentity.
    /// </summary>
    private void SetReservedSlotPosition(int startIndex, int shipSize, ShipMovementController shipController, ShipPosition shipPos)
    {
        gridBuilder.SetReservedSlots(5);
        var index = GetMaxReservedPositionIndex(shipSize);
        if (shipController.mainController.IsBossShip)
        {
            shipController.nextWaypointIdentity = index;
        }

        startIndex = index;
        for (var i = startIndex; i < startIndex + shipSize; i++)
        {
            SetShipPosition(shipPos, gridBuilder.spawnedPositions, i, shipController);
        }
    }
    
    /// <summary>
    /// Books one block for a ship. Name, ship and type are rewritten with the same values for each
    /// block of a multi-block ship. For a reserved block, gridBuilder is told once per such block.
    /// Toggling the block on is what removes it from later free-space searches.
    /// </summary>
    public void SetShipPosition(ShipPosition shipPos, List<Transform> blocks, int i, ShipMovementController ship)
    {
        var gridBlock = blocks[i].GetComponent<GridBlock>();
        shipPos.blocks.Add(blocks[i]);
        shipPos.name = ship.type.ToString();
        shipPos.ship = ship;
        shipPos.shipType = ship.type;
        shipPos.canMoveToPosition = true;
        if (gridBlock.reserved)
        {
            gridBuilder.SetShipOnReservedSlot(ship.mainController);
        }
        SetShipOnGridBlock(gridBlock, ship);
        gridBlock.ToggleBlock(true);
    }

    /// <summary>
    /// Links both ways: the ship lists the block in occupiedBlocks and the block records the ship.
    /// </summary>
    void SetShipOnGridBlock(GridBlock block, ShipMovementController shipController)
    {
        shipController.occupiedBlocks.Add(block);
        block.SetShipOnBlock(shipController);
    }

    /// <summary>
    /// Turns the screen's top-right corner into world space, then creates the point 1.75 units to
    /// the right of it with its y negated (y + -2y). For example, a corner at (12, 7) gives (13.75,
    /// -7). The distance to spawnPoint is stored before spawnPoint is moved to 5 units right of
    /// that point at its own height. MoveSpawnerRightToLeft uses that stored distance as its
    /// stopping threshold.
    /// </summary>
    private void ArrangeFirstStartPos()
    {
        leftShipPoint = new GameObject().transform;
        leftShipPoint.name = "SpawnerStartPoint";
        leftShipPoint.parent = transform;
        var position = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        leftShipPoint.position = position + new Vector3(1.75f, -position.y * 2, 0);
        _distanceDiff = Vector3.Distance(leftShipPoint.position, spawnPoint.transform.position);
        var correctPos = new Vector3(leftShipPoint.position.x + 5, spawnPoint.transform.position.y, 0);
        spawnPoint.transform.position = correctPos;
    }

    private float _distanceDiff;
    private float spawnMoveSpeed = 2.5f;
    /// <summary>
    /// Runs every frame. While shipTravelling is set and a ship has been spawned, it slides
    /// spawnPoint, and any ship parented to it, left at spawnMoveSpeed units per second. The flag
    /// is cleared once the distance to leftShipPoint falls to _distanceDiff. The move still happens
    /// on that last frame.
    /// </summary>
    private void MoveSpawnerRightToLeft()
    {
        if (!shipTravelling)
        {
            return;
        }
        var clone = spawnedShip;
       
        if (clone == null)
        {
            return;
        }

        var distanceNow = Vector3.Distance(leftShipPoint.position, spawnPoint.transform.position);
        if (distanceNow <= _distanceDiff)
        {
            shipTravelling = false;
        }
        spawnPoint.transform.Translate(-Vector3.right * Time.deltaTime * spawnMoveSpeed);
    }

    /// <summary>
    /// A null controller is ignored. The new record keeps the default start index of 0, so a
    /// friendly ship ends up with end index 0 as well. shipsSpawned is only decremented when
    /// positive, so extra releases cannot push it below zero and loosen the spawn cap.
    /// </summary>
    public void ReleasePosition(ShipMovementController shipController)
    {
        if(shipController == null)
            return;
        
        lastDestroyedShipData = new LastDestroyedShipData();
        lastDestroyedShipData.shipType = shipController.type;
        lastDestroyedShipData.shipSize = shipController.blocksCountToSet;
        if (shipController.mainController.isFriendlyShip)
        {
            lastDestroyedShipData.shipEndIndex = lastDestroyedShipData.shipStartIndex;
        }
        
        shipController.ReleasePosition();
        aiShips.Remove(shipController);
        // Removes by shipPosition, which must be the same ShipPosition instance stored in
        // aiSpawnedShips for the removal to take effect.
        aiSpawnedShips.Remove(shipController.shipPosition);
        if (shipsSpawned > 0)
        {
            shipsSpawned--;
        }
    }
    
    /// <summary>
    /// For each free block, appends a FreePositions holding the run of free blocks from it up to
    /// the next occupied one, so runs overlap. For example, free blocks 0 to 3 with block 4
    /// occupied give [0-3], [1-3], [2-3] and [3]. The list is not cleared here;
    /// SetShipToFreePositionOrIndex clears it after use.
    /// </summary>
    public void GenerateFreeSlots()
    {
        for (var i = 0; i < gridBuilder.spawnedPositions.Count; i++)
        {
            var gridBlock = gridBuilder.spawnedPositions[i].GetComponent<GridBlock>();
            if (gridBlock.toggled)
            {
                continue;
            }
            var freePos = new FreePositions();
            freePositions.Add(freePos);
            for (var j = i; j < gridBuilder.spawnedPositions.Count; j++)
            {
                var block = gridBuilder.spawnedPositions[j].GetComponent<GridBlock>();
                if (block.toggled)
                {
                    break;
                }
                freePos.AddBlock(block);
            }
        }
    }
    
    /// <summary>
    /// The local freePositions is gridBuilder's block list and hides the field of the same name.
    /// The free runs are built, one is chosen, then the runs are cleared again, so each placement
    /// starts from the current grid state.
    /// </summary>
    private ShipPosition SetShipToFreePositionOrIndex(ShipMovementController shipController)
    {
        var freePositions = gridBuilder.spawnedPositions;
        var shipSize = shipController.blocksCountToSet;
        GenerateFreeSlots();
        var selectedSlot = GetAHoleForAShip(shipSize);
        var shipPos = new ShipPosition();
        for (var i = selectedSlot; i < selectedSlot + shipSize; i++)
        {
            SetShipPosition(shipPos, freePositions, i, shipController);
        }

        aiSpawnedShips.Add(shipPos);
        ClearAllFreeSlots();
        return shipPos;
    }

    public void ClearAllFreeSlots()
    {
        freePositions.Clear();
    }

    /// <summary>
    /// Picks uniformly among all overlapping free runs at least shipSize long and returns the
    /// blockPosition of the run's first block. Because runs overlap, a long gap offers many start
    /// points. For example, a 2-block ship in a 4-block gap can start at any of its first three
    /// blocks.
    /// </summary>
    private int GetAHoleForAShip(int shipSize)
    {
        IEnumerable<FreePositions> biggestHole =
                freePositions.Where(x => x.PositionSize >= shipSize);
        
        var randomSlot = Random.Range(0, biggestHole.ToList().Count);
        nearestFreePos = biggestHole.ToList()[randomSlot];
        var size = nearestFreePos.PositionSize;
        if (size >= shipSize)
        {
            return nearestFreePos.GetPositionIndex;
        }
        return -1;
    }
    /// <summary>
    /// Sets the ship's world position to the given block position plus a fixed offset: (2, -1) by
    /// default, or (4.8, 4.25) when reserveSlotPos is false.
    /// </summary>
    private void SetPositionShipInLocalPos(ShipMovementController shipController,Vector3 position,bool reserveSlotPos = true)
    {
        var offset = reserveSlotPos ? new Vector3(2f, -1f, 0f) : new Vector3(4.8f, 4.25f, 0f);
        shipController.mainController.transform.position = position + offset;
    }

    private void SpawnShipsCoroutineStart()
    {
        StartCoroutine(SpawnAIShip());
    }
  
    /// <summary>
    /// Returns true when the spawn cap has been reached; AISpawn treats true as a signal to stop.
    /// </summary>
    private bool HasEnoughSpaceForKamikadze()
    {
        if (shipsSpawned >= shipSpawnPeak)
        {
            return true;
        }
        return false;
    }
   
    public void DebugAISpawn(string shipName = "")
    {
        AISpawn(true, shipName);
    }

    /// <summary>
    /// Order matters here. The ship is parented to spawnPoint and counted first. Then blocks are
    /// booked, which sets the shipPosition field. Then the free-block list is refreshed so
    /// HasSpaceForShip sees the new occupancy. Only after that are the submarine placement and
    /// SetPosition applied with the booked position.
    /// </summary>
    public void AISpawn(bool debug = false, string name = "")
    {
        if (HasEnoughSpaceForKamikadze())
        {
            return;
        }

        // In debug mode a non-blank name must have room on the grid first; an empty name skips the
        // check and GetShipPrefabsListByName then returns null, so nothing spawns. A boss needs none:
        // it takes the reserved slots, and ships sitting there move aside (TryMoveAsideForBoss).
        if (debug && !string.IsNullOrEmpty(name) && !string.IsNullOrWhiteSpace(name) && !GameExtensions.GameSettings.IsBoss(name) && !HasSpaceForShip(name))
        {
            return;
        }
        
        spawnObject = GetAIShip(debug, name);
        if (spawnObject != null)
        {
            spawnedShip = spawnObject;
            SetParentForAIKamikadze(spawnedShip);
            ShipMovementController shipController = spawnObject.GetComponent<ShipMain>()._movementController;
            aiShips.Add(shipController);
            shipsSpawned++;
            ReferencesHolder.instance.scenarioSpawner.IncrementRandomShipOnScreen();
            if (TutorialManager.Instance.IsTutorial)
            {
                SpawnFirstAIShip(shipController);
            }
            else
            {
                SetPositionOfFirstAIShipToLastGridPositions(shipController);
            }

            GetAllUntakenBlocks();
            // If SetPositionOfFirstAIShipToLastGridPositions returned early for a ship with
            // hasSpecialPosition, shipPosition still holds the previous ship's booking here.
            AdjustSpawnObjectForMove(spawnObject.transform);

            shipController.SetPosition(shipPosition);
            ReferencesHolder.instance.waterChanger.GetCurrentWater().GetComponent<ZippyWaterExtentions>().AddShipInWater(shipController.mainController);
        }
    }

    /// <summary>
    /// Only submarines move here: they are placed at y -30, below the first booked block, shifted
    /// right by a per-type amount. For example, Submarine_2_Blocks on a block at x 10 goes to (15,
    /// -30).
    /// </summary>
    private void AdjustSpawnObjectForMove(Transform ship)
    {
        var battleShipType = GetBShipType(ship.gameObject);
        float xAxis = GetXAxisOffsetForSubmarine(battleShipType, ship);
        float yAxis = -30;
        if (battleShipType == ShipMain.ShipCategory.Submarine)
        {
            ship.position = new Vector3(shipPosition.blocks[0].position.x + xAxis, yAxis, 0);
        }
    }

    /// <summary>
    /// Returns 0 for any ship that is not in the Submarine category, or whose type is not listed.
    /// </summary>
    private float GetXAxisOffsetForSubmarine(ShipMain.ShipCategory battleShipType, Transform ship)
    {
        var shipController = ship.GetComponentInChildren<ShipMovementController>();
        if (battleShipType == ShipMain.ShipCategory.Submarine)
        {
            switch (shipController.type)
            {
                case ShipMovementController.ShipInfo.Submarine_1_Blocks:
                    return 2f;
                case ShipMovementController.ShipInfo.Submarine_2_Blocks:
                    return 5f;
                case ShipMovementController.ShipInfo.Ship_3_Blocks:
                    return 7f;
                case ShipMovementController.ShipInfo.Submarine_3_Blocks:
                    return 4f;
                case ShipMovementController.ShipInfo.Submarine_4_Blocks:
                    return 9f;
            }
        }
        return 0f;
    }
    
    private GameObject OfficialGetRandomAIShip()
    {
        if (shipPrefabs.Length == 0)
        {
            return null;
        }
        var random = Random.Range(0, shipPrefabs.Length);
        var spawnedShip = shipPrefabs[random].gameObject;
        var spawnObject = Instantiate(spawnedShip, spawnPoint.transform.position, Quaternion.identity);
        var component = spawnObject.GetComponent<ShipMain>();
        // Keeps re-rolling until it gets a prefab that is not friendly, destroying each rejected
        // copy. A list holding only friendly prefabs never returns.
        if (!component.isFriendlyShip) return spawnObject;
        Destroy(spawnObject);
        return OfficialGetRandomAIShip();
    }

    /// <summary>
    /// Parenting makes the ship follow spawnPoint's slide. The local position comes from
    /// OffsetSpawn. The spawn-point shift reads the spawnedShip field, so AISpawn must assign that
    /// field before calling this.
    /// </summary>
    private void SetParentForAIKamikadze(GameObject spawnObject)
    {
        var ship = spawnObject.GetComponentInChildren<ShipMovementController>();
        spawnObject.transform.SetParent(spawnPoint.transform);
        spawnObject.transform.localPosition = OffsetSpawn(ship);
        SetSpawnObjectOffsetLeft(spawnPoint.transform, spawnObject);
    }

    /// <summary>
    /// The only caller passes IsBossShip as playerHasLuckyShip. Bosses therefore take reserved
    /// slots, and other ships fall through to a random free run. The middle branch uses the
    /// rightmost free run that fits instead.
    /// </summary>
    private ShipPosition SpawnAiShip(ShipMovementController shipController, bool playerHasLuckyShip)
    {
        var shipSize = shipController.blocksCountToSet;
        var blocks = gridBuilder.spawnedPositions;
        var startIndex = 0;
        if (playerHasLuckyShip && shipController.mainController.IsBossShip)
        {
            var shipPosition = new ShipPosition();
            SetReservedSlotPosition(startIndex, shipSize, shipController, shipPosition);
            aiSpawnedShips.Add(shipPosition);
            return shipPosition;
        }
        else if (playerHasLuckyShip && !shipController.mainController.IsBossShip)
        {
            var shipPosition = new ShipPosition();
            startIndex = GetFreePositionByShipSize(shipController.blocksCountToSet);
            for (var i = startIndex; i < startIndex + shipSize; i++)
            {
                SetShipPosition(shipPosition, blocks, i, shipController);
            }
            aiSpawnedShips.Add(shipPosition);
            return shipPosition;
        }
        return SetShipToFreePositionOrIndex(shipController);
    }
    
    /// <summary>
    /// Returns the prefab itself, not an instance, or null when nothing matches. The wave lists
    /// below may then hold null entries.
    /// </summary>
    private GameObject GetShipInPrefabListByName(string name, bool wave, bool boss)
    {
        if (string.IsNullOrEmpty(name) || shipPrefabs.Length == 0)
        {
            return null;
        }
        for (var i = 0; i < shipPrefabs.Length; i++)
        {
            var shipMain = shipPrefabs[i].gameObject.GetComponent<ShipMain>();
            // wave = true selects friendly prefabs and false selects non-friendly ones. boss =
            // true requires IsBossShip, and false requires it to be off.
            var withWave = wave ? shipMain.isFriendlyShip : !shipMain.isFriendlyShip;
            var withWater = boss ? shipMain.IsBossShip : shipMain.IsBossShip == false;
            var eligible = name == shipMain.shipId && withWave && withWater;
            if (eligible)
            {
                return shipMain.gameObject;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Returns the ShipNumber of the first prefab whose shipId matches, or -1 for an empty name, no
    /// prefabs or no match.
    /// </summary>
    private int GetShipIndexById(string name)
    {
        if (string.IsNullOrEmpty(name) || shipPrefabs.Length == 0)
        {
            return -1;
        }
        for (var i = 0; i < shipPrefabs.Length; i++)
        {
            var shipMain = shipPrefabs[i].gameObject.GetComponent<ShipMain>();
            if (name == shipMain.shipId)
            {
                return shipMain.ShipNumber;
            }
        }
        return -1;
    }

    /// <summary>
    /// Only flying and water-kamikaze ships shift the spawn point, by two units per block: a
    /// 3-block ship moves it 6 units right. shipTravelling is then set again so Update slides the
    /// point back left.
    /// </summary>
    void SetSpawnObjectOffsetLeft(Transform spawnPoint, GameObject spawnObject)
    {
        var shipSize = spawnedShip.GetComponentInChildren<ShipMovementController>().blocksCountToSet * 2;       
        var battleShipType = GetBShipType(spawnObject);
        if (battleShipType == ShipMain.ShipCategory.Flying || battleShipType == ShipMain.ShipCategory.WaterKamikadze)
        {
            spawnPoint.position += Vector3.right * shipSize;
            shipTravelling = true;
        }
    }

    [Serializable]
    public class ShipPosition
    {
        [HideInInspector]
        public string name;
        public ShipMovementController ship;
        public ShipMovementController.ShipInfo shipType;
        public bool canMoveToPosition;
        public List<Transform> blocks = new List<Transform>();
    }
    
    [Serializable]
    public class FreePositions
    {
        public List<GridBlock> blocks = new List<GridBlock>();

        /// <summary>
        /// -1 marks an empty run. GetPositionIndex needs at least one block, since it reads
        /// blocks[0].
        /// </summary>
        public int PositionSize
        {
            get
            {
                if (blocks.Count > 0)
                {
                    return blocks.Count;
                }
                return -1;
            }
        }
        public int GetPositionIndex => blocks[0].blockPosition;

        public void AddBlock(GridBlock block)
        {
            // Duplicate blocks are ignored, so the run length counts distinct blocks.
            if (!blocks.Contains(block))
            {
                blocks.Add(block);
            }
        }
    }

    [Serializable]
    public class LastDestroyedShipData
    {
        public ShipMovementController.ShipInfo shipType;
        public int shipSize;
        public int shipStartIndex;
        public int shipEndIndex;
    }

    /// <summary>
    /// KamikazeShipSpawnCheck only reacts to All and WaterKamikazdeOnly; the other two values give
    /// no kamikaze spawn.
    /// </summary>
    public enum ShipSpawnFilter
    {
        All,
        WaterShipsOnly,
        WaterKamikazdeOnly,
        SubmarinesOnly
    }

    /// <summary>
    /// gridBuilder must be fetched before GetAllUntakenBlocks reads it. ArrangeFirstStartPos
    /// creates leftShipPoint, which Update needs; Unity runs Start before the first Update.
    /// </summary>
    void Start()
    {
       ResetData();
       gridBuilder = GetComponent<GridBuilder>();
       GetAllUntakenBlocks();
       ArrangeFirstStartPos();
    }
    void Update()
    {
        MoveSpawnerRightToLeft();
    }
    /// <summary>
    /// Each call with true starts another spawn loop, so two calls without a false in between run
    /// two loops. False clears the flag and stops every coroutine on this component.
    /// </summary>
    public void ToggleSpawner(bool toggle)
    {
        if (toggle)
        {
            spawnerActive = true;
            SpawnShipsCoroutineStart();
        }
        else
        {
            spawnerActive = false;        
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Called from player to get free positions after a kamikaze is done
    /// </summary>
    /// <param name="slot"></param>
    public void ClearSlot(FreePositions slot)
    {
        if (freePositions.Contains(slot))
        {
            freePositions.Remove(slot);
        }
    }

    /// <summary>
    /// Spawns at once, then waits spawnTime seconds. The flag is checked before each spawn, so
    /// clearing it ends the loop after the current wait.
    /// </summary>
    private IEnumerator SpawnAIShip()
    {
        
        while (spawnerActive)
        {
            AISpawn();
            yield return new WaitForSeconds(spawnTime);
        }
    }
    
    /// <summary>
    /// Checks the shipSize blocks ending at index, going downward: index 9 with size 3 checks 9, 8
    /// and 7. True only if none of them is toggled. The caller keeps index at or above shipSize -
    /// 1, so the lowest index checked stays at 0 or more.
    /// </summary>
    private bool IsUntakenBlock(int index, int shipSize)
    {
        List<bool> slotsInRow = new List<bool>();
        for (var i = index; i > index - shipSize; i--)
        {
            var block = gridBuilder.spawnedPositions[i].GetComponent<GridBlock>();
            try
            {
                if (!block.toggled)
                {
                    slotsInRow.Add(true);
                }
                else
                {
                    slotsInRow.Add(false);
                }

            }
            catch (IndexOutOfRangeException e)
            {
                throw new ArgumentOutOfRangeException("index parameter is out of range.", e);
            }
        }
        return slotsInRow.All(x => x != false);
    }

    /// <summary>
    /// Tutorial placement at fixed block indices. In Battle with no scenario ships on screen, the
    /// ship starts at block 5 and is moved to it. With scenario ships on screen, it starts at block
    /// 9 without being moved. In UseSkill, the first ship also starts at block 5, and an indicator
    /// object is created 8.2 units right of it for CutoutManager. Later ships are placed normally.
    /// </summary>
    void SpawnFirstAIShip(ShipMovementController ship)
    {
        if (TutorialManager.Instance.GetTutorialSequence == TutorialManager.Sequence.Battle &&
            ScenarioSpawner.instance.ScenarioShipsOnScreen == 0)
        {
            shipPosition = SetLastBlocksToPosition(ship, 5);
            SetPositionShipInLocalPos(ship, shipPosition.blocks[0].position);
        }
        else if (ScenarioSpawner.instance.ScenarioShipsOnScreen > 0 &&
            TutorialManager.Instance.GetTutorialSequence == TutorialManager.Sequence.Battle)
        {
            shipPosition = SetLastBlocksToPosition(ship, 9);
        }
        else if (TutorialManager.Instance.GetTutorialSequence == TutorialManager.Sequence.UseSkill)
        {
       
            if (!firstAISpawned)
            {
                shipPosition = SetLastBlocksToPosition(ship, 5);
                SetPositionShipInLocalPos(ship, shipPosition.blocks[0].position, false);
                var kamikazeIndicator = new GameObject();
                kamikazeIndicator.transform.position = shipPosition.blocks[0].position + new Vector3(8.2f, 0f, 0f);
                CutoutManager.Instance.kamikadzeIndicator = kamikazeIndicator.transform;
                // Ensures the UseSkill indicator ship is set up only once; later spawns in that
                // sequence go to normal placement.
                firstAISpawned = true;
            }
            else
            {
                SetPositionOfFirstAIShipToLastGridPositions(ship);
            }
          
        }
        else
        {
            SetPositionOfFirstAIShipToLastGridPositions(ship);

        }
      
    }
    private int GetMaxReservedPositionIndex(int size)
    {
        var index = gridBuilder.GetReservedPositionBlock(size).blockPosition;
        return index;
    }

    /// <summary>
    /// Instantiates the first prefab in array order that has isFriendlyShip set, or returns null if
    /// there is none. KamikazeShipSpawnCheck selects this path.
    /// </summary>
    private GameObject OfficialGetAIShip()
    {
        if (shipPrefabs.Length == 0)
        {
            return null;
        }
        for (var i = 0; i < shipPrefabs.Length; i++)
        {
            var shipMain = shipPrefabs[i].gameObject.GetComponent<ShipMain>();
            if (shipMain.isFriendlyShip)
            {
                var spawnObject = Instantiate(shipPrefabs[i], spawnPoint.transform.position, Quaternion.identity);
                return spawnObject;
            }
        }
        return null;
    }
    
    private void SetShipPos(ShipMovementController shipController, int size, int startIndex, ShipPosition shipPosition)
    {
        var blocks = gridBuilder.spawnedPositions;
        for (var i = startIndex; i < startIndex + size; i++)
        {
            SetShipPosition(shipPosition, blocks, i, shipController);
        }
    }

    /// <summary>
    /// Returns the second-to-last entry, or null with fewer than two ships. Since AISpawn appends,
    /// this is the ship placed before the newest one unless ships were released in between.
    /// </summary>
    public ShipMovementController GetLastRunningShip()
    {
        if (aiShips.Count > 1)
        {
            return aiShips[aiShips.Count - 2];
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the list from scratch so it reflects the current toggled flags.
    /// </summary>
    public void GetAllUntakenBlocks()
    {
        aiTakenBlocks.Clear();
        for (var i = 0; i < gridBuilder.spawnedPositions.Count; i++)
        {
            var gridBlock = gridBuilder.spawnedPositions[i].GetComponent<GridBlock>();
            if (!gridBlock.toggled)
            {
                aiTakenBlocks.Add(gridBlock);
            }
        }
    }
    
    public void ClearWaveShips()
    {
        waveShips.Clear();
        bossShips.Clear();
        kamikadzeShips.Clear();
    }

    /// <summary>
    /// Looks up a friendly, non-boss prefab. A missing name adds null to the list.
    /// </summary>
    public void SetKamikadzeShips(string shipName)
    {
        var ship = GetShipInPrefabListByName(shipName, true, false);
        kamikadzeShips.Add(ship);
    }
    
    /// <summary>
    /// Looks up a non-friendly boss prefab by shipId.
    /// </summary>
    public void GetBossShips(string shipName)
    {
        var ship = GetShipInPrefabListByName(shipName, false, true);
        bossShips.Add(ship);
    }
    
    /// <summary>
    /// Looks up a non-friendly, non-boss prefab by shipId.
    /// </summary>
    public void GetWaveShips(string shipName)
    {
        var ship =  GetShipInPrefabListByName(shipName,false,false);
        waveShips.Add(ship);
    }

    /// <summary>
    /// Ships with hasSpecialPosition get no blocks, and the shipPosition field is left unchanged.
    /// </summary>
    private void SetPositionOfFirstAIShipToLastGridPositions(ShipMovementController shipController)
    {
        var playerHasLuckyShip = shipController.mainController.IsBossShip;
        if (shipController.mainController.hasSpecialPosition)
        {
            return;
        }
        shipPosition = SpawnAiShip(shipController, playerHasLuckyShip);
    }

    /// <summary>
    /// startIndex is a fixed block index, not searched for. The booking is added to aiSpawnedShips
    /// so ReleasePosition can remove it later.
    /// </summary>
    ShipPosition SetLastBlocksToPosition(ShipMovementController shipController, int startIndex)
    {
        SetTutorialScareTriggers(shipController);
        var shipSize = shipController.blocksCountToSet;
        var shipPosition = new ShipPosition();
        SetShipPos(shipController, shipSize, startIndex, shipPosition);
        aiSpawnedShips.Add(shipPosition);
        return shipPosition;
    }

    /// <summary>
    /// Puts every ScareTrigger under the ship into tutorial mode; only tutorial placements call
    /// this.
    /// </summary>
    private void SetTutorialScareTriggers(ShipMovementController shipController)
    {
        var ship = shipController.mainController;
        var scareTriggers = ship.GetComponentsInChildren<ScareTrigger>();
        foreach (var scareTrigger in scareTriggers)
        {
            scareTrigger.tutorialMode = true;
        }
    }
    
    /// <summary>
    /// Outside debug, the kamikaze roll chooses between the first friendly prefab and a random
    /// non-friendly one. In debug, the prefab is chosen by exact shipId.
    /// </summary>
    private GameObject GetAIShip(bool spawnOnDebug = false, string name = "")
    {
        GameObject spawnObject;
        if (!spawnOnDebug)
            spawnObject = KamikazeShipSpawnCheck() ? OfficialGetAIShip() : OfficialGetRandomAIShip();
        else
        {
            spawnObject = GetShipPrefabsListByName(name);
        }
        

        return spawnObject;
    }

    /// <summary>
    /// Reparents the current ship to spawnPointMove, so it stops following spawnPoint's slide.
    /// </summary>
    public void SetShipParent()
    {
        if (spawnedShip!=null){
            spawnedShip.transform.SetParent(spawnPointMove);
        }
    }
    
    /// <summary>
    /// Scans start indices from 0 and decides at the first window that IsFreePosition reports free.
    /// IsFreePosition skips indices past the list end, so a window running off the end still counts
    /// as free; the bounds check catches it. For example, with 10 blocks, only 8 and 9 free and a
    /// size of 3: i = 8 gives 11 &gt; 10, so the result is false.
    /// </summary>
    public bool HasSpaceForShip(string name)
    {
        if (aiShips.Count == 0)
        {
            return true;
        }
        if (aiTakenBlocks.Count == 0)
            return false;

        // GetShipIndexById returns the prefab's ShipNumber, and it is used here as the ship length in
        // blocks. An unknown name gives -1, so IsFreePosition checks no blocks and reports free.
        var index = GetShipIndexById(name);
        for (var i = 0; i < gridBuilder.spawnedPositions.Count; i++)
        {
            if (IsFreePosition(i, index))
            {
                if (i + index > gridBuilder.spawnedPositions.Count)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True if every existing block in the window is untoggled. A size of 0 or less checks nothing
    /// and returns true.
    /// </summary>
    private bool IsFreePosition(int index, int shipSize)
    {
        List<bool> slotsInRow = new List<bool>();
        for (var i = index; i < index + shipSize; i++)
        {
            if (i < gridBuilder.spawnedPositions.Count)
            {
                var block = gridBuilder.spawnedPositions[i].GetComponent<GridBlock>();
                if (!block.toggled)
                {
                    slotsInRow.Add(true);
                }
                else
                {
                    slotsInRow.Add(false);
                }
            }
        }
        return slotsInRow.All(x => x != false);
    }

    /// <summary>
    /// Instantiates the first prefab whose shipId matches at the spawn point. Unlike the other
    /// lookups, it ignores the friendly and boss flags.
    /// </summary>
    private GameObject GetShipPrefabsListByName(string name)
    {
        if (string.IsNullOrEmpty(name) || shipPrefabs.Length == 0)
        {
            return null;
        }
        for (int i = 0; i < shipPrefabs.Length; i++)
        {
            var shipMain = shipPrefabs[i].gameObject.GetComponent<ShipMain>();
            if (name == shipMain.shipId)
            {
                GameObject spawnObject = Instantiate(shipPrefabs[i], spawnPoint.transform.position, Quaternion.identity);
                return spawnObject;
            }
        }
        return null;
    }
    
    /// <summary>
    /// With filter All, Random.Range(0, 100) gives 0 to 99, and the test is inclusive. A rate of 25
    /// therefore succeeds on 26 of the 100 values, a rate of 0 still succeeds on a roll of 0, and
    /// 99 or more always succeeds.
    /// </summary>
    private bool KamikazeShipSpawnCheck()
    {
        if (shipSpawnFilter == ShipSpawnFilter.All)
        {
            var random = Random.Range(0, 100);
            if (random <= kamikazeSpawnChanceRate)
            {
                return true;
            }
        }
        else if (shipSpawnFilter == ShipSpawnFilter.WaterKamikazdeOnly)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Scans window end positions from the last block downward and returns the start of the first
    /// fully free window. That is the rightmost fit: with 12 blocks and 9 to 11 free, size 3
    /// returns 9. Returns -1 when nothing fits.
    /// </summary>
    private int GetFreePositionByShipSize(int shipSize)
    {
        for (var i = gridBuilder.spawnedPositions.Count - 1; i >= shipSize - 1; i--)
        {
            if (IsUntakenBlock(i, shipSize))
            {
                var index = i - shipSize + 1;
                return index;
            }
        }
        return -1;
    }
    

    /// <summary>
    /// Gives the local offset under spawnPoint per ship type. Two-block ships depend on whether
    /// their category is WaterKamikadze. Types not listed get zero.
    /// </summary>
    Vector3 OffsetSpawn(ShipMovementController shipController)
    {
        var shipSize = shipController.type;
        if (shipSize == ShipMovementController.ShipInfo.Ship_5_Blocks)
        {
            return new Vector3(10f, 0f, 0f);
        }
        if (shipSize == ShipMovementController.ShipInfo.Ship_4_Blocks)
        {
            return new Vector3(0f, 0f, 0f);
        }
        if (shipSize == ShipMovementController.ShipInfo.Ship_3_Blocks)
        {
            return new Vector3(0f, -1f, 0f);
        }
        if (shipSize == ShipMovementController.ShipInfo.Ship_2_Blocks && shipController.mainController.ThisShipCategory != ShipMain.ShipCategory.WaterKamikadze)
        {
            return new Vector3(0f, 0.5f, 0f);
        }
        if (shipSize == ShipMovementController.ShipInfo.Ship_2_Blocks && shipController.mainController.ThisShipCategory == ShipMain.ShipCategory.WaterKamikadze)
        {
            return new Vector3(0f, -5f, 0f);
        }
        if (shipSize == ShipMovementController.ShipInfo.Ship_1_Blocks)
        {
            return new Vector3(0f, -5f, 0f);
        }
        return Vector3.zero;
    }
    
    /// <summary>
    /// Reads the category from the ShipMain on the root object given, not from its children.
    /// </summary>
    private ShipMain.ShipCategory GetBShipType(GameObject ship)
    {
        var bShipMain = ship.GetComponent<ShipMain>();
        return bShipMain.ThisShipCategory;
    }
}
