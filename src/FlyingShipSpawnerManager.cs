/*
 * Spawns flying ship prefabs one at a time into a bounding box chosen through
 * AirBoundingBoxManager, and caps how many are on screen. ToggleSpawner or SearchForNewShip start
 * a coroutine that retries every timeBetweenAtempts seconds. Each try places the shared spawn
 * point at a random spot in the current box, picks a prefab and lets the spawn point check for
 * collisions. It then instantiates the ship off view and hands it that spot through
 * SetMovePosition. A successful spawn clears shipIsReady, which ends the loop, and counts the
 * ship; DestroyFlyingShip decrements the count and sets shipIsReady again so a later
 * SearchForNewShip can spawn a replacement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingShipSpawnerManager : MonoBehaviour
{
    /// <summary>
    /// Pool that random spawns pick from and that name lookups search; entries are read through
    /// their FlyingShip and ShipMain components.
    /// </summary>
    public GameObject[] prefabsShips;
    public List<GameObject> cachedShipsList = new List<GameObject>();
    public List<GameObject> cachedAirShipsList = new List<GameObject>();
    public List<GameObject> cachedBossShipsList = new List<GameObject>();

    [Space(2)]
    public Transform parentTransform;
    /// <summary>
    /// Shared spawn marker: each attempt moves and activates it, and each spawned ship gets a copy
    /// of it made at its current position.
    /// </summary>
    public Transform posSpawnerObject;

    [Space(5)]
    public AirBoundingBoxManager flyingShipsBox;
    public AirBoundingBox localFlyingShipBox;

    [Space(5)]
    public bool PointerSelected;
    /// <summary>
    /// Off-view start position written by RandomPosOutOfView and used as the instantiate position
    /// in SpawnScenarioShip.
    /// </summary>
    public Vector3 targetedPosition;
    /// <summary>
    /// Set by SelectSpawnObject before a spawn and cleared after it, so SetShipPositionAndScale
    /// sees it true during SpawnScenarioShip.
    /// </summary>
    bool selectNow;
    [Space(5)]
    public float timeBetweenAtempts = 0.03f;
    [Space(5)]
    public bool shipIsOnScreenRight;
    public bool shipIsReady;
    public bool activeSpawner;
    public int shipsOnScreen;
    /// <summary>
    /// CanWeSpawnMoreShips compares shipsOnScreen against this cap.
    /// </summary>
    public int shipsAllowedOnScreen = 5;

    [HideInInspector]
    public FlyingSpawnerPoint FlyingSpawnPoint;

    GameObject selectedFlyingShip = null;
    GameObject selectedFlyingShipClone = null;

    public bool shouldScale = false;
    public bool shipIsOnScreen = true;
    public int spawnWhile;

    private void Start()
    {
        // Cached once; needsToSpawn, CheckForCollision and ResetCountTrys all go through this
        // component, so posSpawnerObject must carry a FlyingSpawnerPoint by Start.
        FlyingSpawnPoint = posSpawnerObject.GetComponent<FlyingSpawnerPoint>();
    }

    public void ClearWaveShips()
    {
        // Only empties the caches; shipsOnScreen and the spawner flags keep their values.
        cachedShipsList.Clear();
        cachedAirShipsList.Clear();
        cachedBossShipsList.Clear();
    }

    /// <summary>
    /// -1 always allows; otherwise i must exceed positionSize and avoid the listed blocked pairs.
    /// E.g. positionSize 3 with i 4 or 5 is refused though 3 &lt; 4, i 6 passes, and positionSize 1
    /// with i 4 passes; a positionSize above 5 falls through to the plain positionSize &lt; i test.
    /// </summary>
    public bool CanSpawnShipInFront(FlyingShip Ship, int i)
    {
        if (i == -1) return true;

        if (Ship.positionSize == 1 && i == 1) return false;
        if (Ship.positionSize == 1 && i == 2) return false;
        if (Ship.positionSize == 1 && i == 3) return false;

        if (Ship.positionSize == 2 && i == 2) return false;
        if (Ship.positionSize == 2 && i == 1) return false;
        if (Ship.positionSize == 2 && i == 3) return false;

        if (Ship.positionSize == 3 && i == 3) return false;
        if (Ship.positionSize == 3 && i == 4) return false;
        if (Ship.positionSize == 3 && i == 5) return false;

        if (Ship.positionSize == 4 && i == 4) return false;
        if (Ship.positionSize == 4 && i == 5) return false;

        if (Ship.positionSize == 5 && i == 5) return false;
                
        if (Ship.positionSize < i)
            return true;

        return false;
    }

    IEnumerator SpawnFlyingShipCo(string selectSpecificShip)
    {
        // Ends once a spawn clears shipIsReady or shouldScale becomes true.
        while (shipIsReady && !shouldScale)
        {
            TryToSpawnScenarioShip(true, selectSpecificShip);

            yield return new WaitForSeconds(timeBetweenAtempts);
        }
    }

    /// <summary>
    /// Compares against each prefab's ShipMain.shipId and returns the first match. Returns null on
    /// an empty name, an empty array or no match.
    /// </summary>
    private GameObject GetSpecificShip(string shipName)
    {
        if (string.IsNullOrEmpty(shipName) || prefabsShips.Length == 0)
            return null;

        for (int i = 0; i < prefabsShips.Length; i++)
        {
            ShipMain s = prefabsShips[i].gameObject.GetComponent<ShipMain>();
            if (shipName == s.shipId)
                return prefabsShips[i].gameObject;
        }

        return null;
    }

    public void SearchForNewShip()
    {
        // Besides testing the cap, CanWeSpawnMoreShips updates shipIsOnScreenRight;
        // PointerSelected is reset because both TryToSpawn methods refuse while it is set.
        if (CanWeSpawnMoreShips() && !Singleton<ReferencesHolder>.instance.scenarioSpawner.canSpawn)
        {
            PointerSelected = false;
            activeSpawner = false;
            StartSpawning();
        }
    }

    private void StartSpawning()
    {
        // Only starts the loop; it exits at once if shipIsReady is false, so callers set that flag
        // first.
        StartCoroutine(SpawnSpecialFlyingShipCo());
    }

    public void ToggleSpawner(bool enable)
    {
        if (enable)
        {
            shipIsOnScreenRight = true;
            shipIsReady = true;
            shouldScale = false;

            StartSpawning();
        }
        else
        {
            shipIsOnScreenRight = false;
            shipIsReady = false;

            // Stops every coroutine on this component, including the loop that reaches here from
            // inside SpawnScenarioShip.
            StopAllCoroutines();
        }
    }

    public void DebugSpawnShip(string shipname)
    {
        shipIsOnScreenRight = true;
        shipIsReady = true;

        // Unlike ToggleSpawner, this leaves shouldScale alone; if it is true the loop body never
        // runs.
        StartCoroutine(SpawnFlyingShipCo(shipname));
    }

    void SelectShipAndSpawnSequence()
    {
        PointerSelected = false;
        activeSpawner = false;
        // An empty name with false means GetScenarioFlyingShipToSpawn picks a random prefab.
        TryToSpawnAtPoint(false, string.Empty);
    }

    public void ShipsSpawned()
    {
        // Must stay paired with the decrement in DestroyFlyingShip, since the cap check reads this
        // count.
        shipsOnScreen++;
    }

    IEnumerator SpawnSpecialFlyingShipCo()
    {
        while (shipIsReady)
        {
            // Stops only when the scenario spawner has ships on screen and this cap is reached;
            // while shouldScale is true the loop idles without attempting.
            if (Singleton<ReferencesHolder>.instance.scenarioSpawner.ScenarioShipsOnScreen > 0 && !CanWeSpawnMoreShips())
            {
                ToggleSpawner(false);
                yield break;
            }
            else if (!shouldScale)
            {
                SelectShipAndSpawnSequence();
            }

            // Runs after every pass, so once a spawn clears shipIsReady the loop exits on its next
            // check.
            yield return new WaitForSeconds(timeBetweenAtempts);
        }
    }

    public void ChangeBoundingBoxesDimensions(ScenarioSpawner spawner)
    {
        bool isSpec = spawner.hasSpecialShips;
        bool isBoss = spawner.isBossWave;
        // Both overloads forward the same two flags to the scenario-mode resize; only the spawner
        // type differs.
        flyingShipsBox.ChangeBoxesDimensionsForScenarioMode(isSpec, isBoss);
    }

    public void ChangeBoundingBoxesDimensions(EndlessSpawner spawner)
    {
        bool isSpec = spawner.hasSpecialShips;
        bool isBoss = spawner.isBossWave;
        flyingShipsBox.ChangeBoxesDimensionsForScenarioMode(isSpec, isBoss);
    }

    public void GetWaveShips(string shipname)
    {
        // Looks up a prefab that is neither special nor boss; a name with no such match adds a
        // null entry.
        GameObject s = FindSpecificAirShip(shipname, false, false);
        cachedShipsList.Add(s);
    }

    private void SetShipPositionAndScale(GameObject ship)
    {
        FlyingShip flyingShip = ship.GetComponent<FlyingShip>();

        // selectNow is true here during a normal spawn, so the ship is handed the spawn marker
        // position as its target.
        if (selectNow)
            flyingShip.SetMovePosition(posSpawnerObject.transform.position);
        else
            flyingShip.ScaleToPosition();

        SpeedFlyingShipRR(flyingShip);
    }

    void SpeedFlyingShipRR(FlyingShip fs)
    {
        // A clone of the marker at its current spot becomes this ship's own spawnerPoint, so the
        // shared marker can move for the next ship; the original stays hidden until the next
        // attempt reactivates it.
        FlyingSpawnerPoint fsi = Instantiate(posSpawnerObject, posSpawnerObject.position, Quaternion.identity).GetComponent<FlyingSpawnerPoint>();
        fsi.gameObject.layer = 12;
        fsi.gameObject.tag = "AirPosition";
        fsi.transform.SetParent(transform);
        fsi.gameObject.SetActive(true);
        posSpawnerObject.gameObject.SetActive(false);
        fs.spawnerPoint = fsi;
        fsi.SetPositionSize(fs.positionSize);
        fsi.enabled = false;
    }

    public void TryToSpawnAtPoint(bool selectSpecific = false, string selectShip = "")
    {
        // Same gate as TryToSpawnScenarioShip; any failing flag skips the attempt silently.
        if (shipIsOnScreenRight && shipIsReady && !PointerSelected)
        {
            posSpawnerObject.gameObject.SetActive(true);

            if (!GameExtensions.GameSettings.IsFlyingBigGun(selectShip) || !GameExtensions.GameSettings.IsBoss(selectShip))
            {
                // Scale one spreads the marker over the whole box, e.g. a 10 by 6 box gives
                // offsets within ±5 and ±3 of its center.
                Vector2 finalPos = RandomPosInBox(new Vector2(localFlyingShipBox.boxWidth, localFlyingShipBox.boxHeight),
                Vector2.one);

                posSpawnerObject.transform.position = finalPos;
            }
            else
            {
                Vector2 finalPos = RandomPosInBox(new Vector2(localFlyingShipBox.boxWidth, localFlyingShipBox.boxHeight),
                Vector2.one);

                posSpawnerObject.transform.position = finalPos;
            }

            FlyingSpawnPoint.needsToSpawn = false;
            GetScenarioFlyingShipToSpawn(selectSpecific, selectShip);
        }
    }  

    public void DestroyFlyingShip()
    {
        // A disabled manager ignores destroy reports, leaving the count and shipIsReady unchanged;
        // this does not restart spawning by itself.
        if (enabled)
        {
            shipsOnScreen--;
            shipIsReady = true;
        }
    }

    public bool CanWeSpawnMoreShips()
    {
        // Also writes shipIsOnScreenRight, which the TryToSpawn gates read; with a cap of 5, a
        // count of 4 returns true and 5 returns false.
        if (shipsOnScreen >= shipsAllowedOnScreen)
        {
            shipIsOnScreenRight = false;
        }
        else
        {
            shipIsOnScreenRight = true;
        }

        return shipIsOnScreenRight;
    }

    public void TryToSpawnScenarioShip(bool selectSpecific = false, string selectShip = "")
    {
        if (shipIsOnScreenRight && shipIsReady && !PointerSelected)
        {
            activeSpawner = false;
            posSpawnerObject.gameObject.SetActive(true);

            // Three placements: bosses that are not big guns, big guns that are not bosses, and
            // everything else, including names that are both or neither.
            if (GameExtensions.GameSettings.IsBoss(selectShip) && !GameExtensions.GameSettings.IsFlyingBigGun(selectShip))
            {
                ChangeBox(AirBoundingBoxManager.BoxType.BossBox);
                // Fixed offset from the box center: x from -5 up to -2, y from -3.5 up to 3, so
                // always left of center.
                Vector2 originCoord = new Vector2(UnityEngine.Random.Range(-5f, -2f),
                UnityEngine.Random.Range(-3.5f, 3f));

                Vector2 finalPos = RemapCoord(originCoord);
                posSpawnerObject.transform.position = new Vector3(finalPos.x, finalPos.y, 0f);
            }
            else if (!GameExtensions.GameSettings.IsBoss(selectShip) && GameExtensions.GameSettings.IsFlyingBigGun(selectShip))
            {
                bool isBoss = Singleton<ReferencesHolder>.instance.scenarioSpawner.isBossWave;
                ScenarioSpawner.BossTypes spec = Singleton<ReferencesHolder>.instance.scenarioSpawner.SpawnBossShipsType;

                // Air boss waves use the special box for big guns; other waves use the boss box.
                if (isBoss && spec == ScenarioSpawner.BossTypes.AirBoss)
                    ChangeBox(AirBoundingBoxManager.BoxType.SpecialBox);
                else
                    ChangeBox(AirBoundingBoxManager.BoxType.BossBox);

                // E.g. a box 8 wide and 6 high gives x offsets within ±2 and y offsets within
                // ±1.95 of its center.
                Vector2 finalPos = RandomPosInBox(new Vector2(localFlyingShipBox.boxWidth, localFlyingShipBox.boxHeight),
                new Vector2(0.5f, 0.65f));

                posSpawnerObject.transform.position = finalPos;
            }
            else
            {
                // Regular ships use 90% of the width and 55% of the height of the big box.
                ChangeBox(AirBoundingBoxManager.BoxType.BigBox);
                Vector2 finalPos = RandomPosInBox(new Vector2(localFlyingShipBox.boxWidth, localFlyingShipBox.boxHeight),
                new Vector2(0.9f, 0.55f));

                posSpawnerObject.transform.position = finalPos;
            }

            FlyingSpawnPoint.needsToSpawn = false;

            GetScenarioFlyingShipToSpawn(selectSpecific, selectShip);
        }
    }

    /// <summary>
    /// Returns the box center plus an offset drawn uniformly in a rectangle of size times scale
    /// centered on zero.
    /// </summary>
    private Vector2 RandomPosInBox(Vector2 size, Vector2 scale)
    {
        Vector2 center = localFlyingShipBox.body.position;
        return center + new Vector2((UnityEngine.Random.value - 0.5f) * size.x * scale.x,
        (UnityEngine.Random.value - 0.5f) * size.y * scale.y);
    }

    private Vector2 RemapCoord(Vector2 offset)
    {
        Vector2 center = localFlyingShipBox.body.position;
        return center + offset;
    }

    private void GetScenarioFlyingShipToSpawn(bool selectSpecific = false, string selectSpecificShip = "")
    {
        // The random index is drawn even when a name is requested; the int overload excludes
        // prefabsShips.Length, so it is a valid index whenever the array is non-empty.
        int randFlyingShip = UnityEngine.Random.Range(0, prefabsShips.Length);
        GameObject Fs;

        if (selectSpecific)
            Fs = GetSpecificShip(selectSpecificShip);
        else
            Fs = prefabsShips[randFlyingShip];

        selectedFlyingShip = Fs;

        FlyingShip tempShip = Fs.GetComponent<FlyingShip>();

        FlyingSpawnPoint.CheckForCollision(tempShip);

        // Passes IsBossShip as flyingRight and scaleDirection as scale, so only ships with
        // scaleDirection false can be held back by needsToSpawn.
        SpawnScenarioShip(tempShip.IsBossShip, tempShip.scaleDirection);
    }

    public bool HasSpaceForShip()
    {
        // Reports the flag SpawnScenarioShip sets after each spawn.
        if (shipIsOnScreen)
            return true;
        else
            return false;
    }

    public void GetBossShips(string shipname)
    {
        // Boss-only lookup; results go to cachedAirShipsList, not cachedBossShipsList, and a miss
        // adds null.
        GameObject s = FindSpecificAirShip(shipname, false, true);
        cachedAirShipsList.Add(s);
    }

    void SpawnScenarioShip(bool flyingRight, bool scale)
    {
        // For a non-scaling ship, nothing spawns while the spawn point reports needsToSpawn.
        // That flag is reset before CheckForCollision runs.
        if (scale == false && FlyingSpawnPoint.needsToSpawn == true)
            return;

        // The early return above leaves shipIsReady set, so the calling loop retries after
        // timeBetweenAtempts; reaching here resets the spawn point's try count.
        FlyingSpawnPoint.ResetCountTrys();

        Vector3 spawnObject = new Vector3(0f, 0f, 0f);

        if (SelectSpawnObject())
        {
            // The clone appears at an off-view point from RandomPosOutOfView and is then given the
            // marker position as its target.
            RandomPosOutOfView(localFlyingShipBox);

            spawnObject = targetedPosition;
        }
        else
        {
            spawnObject = FlyingSpawnPoint.transform.position;
        }

        selectedFlyingShipClone = Instantiate(selectedFlyingShip, spawnObject, Quaternion.identity);
        selectedFlyingShipClone.transform.SetParent(parentTransform);

        SetShipPositionAndScale(selectedFlyingShipClone);

        // These resets end the attempt loop via shipIsReady and clear selectNow only after
        // SetShipPositionAndScale has read it.
        activeSpawner = true;
        shouldScale = false;
        selectNow = false;
        shipIsReady = false;
        shipIsOnScreen = true;
        spawnWhile = 0;

        ShipsSpawned();
        Singleton<ReferencesHolder>.instance.scenarioSpawner.IncrementRandomShipOnScreen();

        // Reaching the cap here stops the spawner; SearchForNewShip can restart it after a ship is
        // destroyed.
        if (!CanWeSpawnMoreShips())
        {
            ToggleSpawner(false);
        }
    }

    GameObject FindSpecificAirShip(string shipName, bool isSpecial, bool isBoss)
    {
        if (string.IsNullOrEmpty(shipName) || prefabsShips.Length == 0)
            return null;

        for (int i = 0; i < prefabsShips.Length; i++)
        {
            ShipMain s = prefabsShips[i].gameObject.GetComponent<ShipMain>();
            // A ship matches only when both its special and boss flags equal the requested ones,
            // so a special ship never satisfies GetWaveShips or GetBossShips.
            bool specialMatches = isSpecial ? s.isSpecialShip : !s.isSpecialShip;
            bool bossMatches = isBoss ? s.IsBossShip : !s.IsBossShip;
            if (shipName == s.shipId && specialMatches && bossMatches)
                return s.gameObject;
        }

        return null;
    }

    private void RandomPosOutOfView(AirBoundingBox airBox)
    {
        // rand 51 to 99 (49 of 100) puts the ship 15 units above the left marker's height; 0 to 50
        // puts it 15 units right of the big box's right marker.
        int rand = UnityEngine.Random.Range(0, 100);

        float distTopEndTransX = airBox.left.position.x;
        float distTopStarTransX = flyingShipsBox.BigBox.right.position.x;
        float distVertMinTopY = airBox.right.position.y;
        float distVertMinBottomY = airBox.down.position.y;
        float distEndTransY = airBox.left.position.y;

        float offsetY = 15;
        float offsetX = 15;

        float randPosX = UnityEngine.Random.Range(distTopEndTransX, distTopStarTransX);
        float randPosY = UnityEngine.Random.Range(distVertMinTopY, distVertMinBottomY);

        if (rand > 50)
        {
            targetedPosition = new Vector3(randPosX, distEndTransY + offsetY, 0f);
        }
        else
        {
            // The extra 4 units raise the random height picked between the right and down markers.
            targetedPosition = new Vector3(distTopStarTransX + offsetX, randPosY + 4f, 0f);
        }
    }

    private bool SelectSpawnObject()
    {
        // Sets selectNow as a side effect, which SetShipPositionAndScale later reads.
        selectNow = true;
        return selectNow;
    }

    public void ChangeBox(AirBoundingBoxManager.BoxType boxType)
    {
        flyingShipsBox.ChangeBox(boxType, this);
    }
}
