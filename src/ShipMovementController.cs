/*
 * Steers a ship's Rigidbody2D toward a target transform each physics step, at a speed set by its
 * sails, and handles what happens when it arrives. SetPosition picks the target once: a grid slot
 * for a live ship, a shared point for a wreck, and for a submarine also a dive point and a
 * periscope effect. FixedUpdate sets the velocity toward the target. When the sail bonuses sum to
 * zero, Update eases the speed to zero over a few seconds, then stops the ship and wakes its
 * warriors. Reaching the target within 0.3 units also stops the ship; a boss then claims its grid
 * blocks, and any other ship may move aside. Flags such as isStationary, canMove and canDestoySafe
 * are shared between these paths and decide which one runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Logic;

public class ShipMovementController : MonoBehaviour
{
    #region Поля

    public ShipMain mainController;

    public DrownShip drownController;

    public Rigidbody2D rb;

    /// <summary>
    /// Enum values are not in declaration order: Ship_5_Blocks is 8 and Submarine_3_Blocks is 9, so
    /// code that stores or compares the numbers must use these values.
    /// </summary>
    public enum ShipInfo : int
    {
        None = 0,

        Ship_1_Blocks = 1,
        Ship_2_Blocks = 2,
        Ship_3_Blocks = 3,
        Ship_4_Blocks = 4,
        Ship_5_Blocks = 8,

        Submarine_1_Blocks = 5,
        Submarine_2_Blocks = 6,
        Submarine_3_Blocks = 9,
        Submarine_4_Blocks = 7
    }

    /// <summary>
    /// While true, FixedUpdate does not steer the ship and Update skips the deceleration, so a
    /// velocity set by SinkShip or StopShipMoving stays as it is.
    /// </summary>
    public bool isStationary;
    public bool isMovingToPosition;

    /// <summary>
    /// Makes ShipMoveToPosition use the balance sink speed instead of the sail speed.
    /// </summary>
    public bool isMovingToDrownPoint = false;

    /// <summary>
    /// Checked by ShipMoveToPosition. Start and StartMove set it to true, and so does
    /// MoveShipToDrownPointOnly.
    /// </summary>
    [HideInInspector]
    public bool canMove;

    //обычная скорость передвижения корабля, берется из данных корабля
    [HideInInspector]
    public float clearMoveSpeed;

    //переменная, регулирующая скорость движения корабля
    public float currentMoveSpeed;

    //признак завершающей части плавания, на которой корабль замедляется до остановки
    private bool endInternalMove = false;

    //переменная, позволяющая замедлять корабль по мере приближения, для этого и нужна инициализация скорости
    private bool firstInitiateMoveSpeedValue = false;

    //внутренее значение для изменения скорости на последней части плавания
    private float internalMoveSpeed;

    //нужно иметь внутренее значение для остановки корабля
    private bool willStopMoveProgress;

    //время замедления корабля до остановки
    private float evenTime = 4.5f;

    //прогресс замедления корабля
    public float speedLerp;

    [Space(10)]
    /*
     * точка, к которой стремится корабль. Обычно это нулевой элемент ShipPosition.blocks,
     * который обозначается как базовый.
     */
    public Transform position;

    //точка погружения подлодки
    public GameObject submarineDrownPosition;

    public ShipSpawnerManager spawnerManager;

    public ShipInfo type;

    [HideInInspector]
    public bool IsStickOnDeckPositionFlag;

    // Health left in the ship's parts, 0..1; a wreck has none.
    public float mHealthBar
    {
        // Sums health and maxHealth over every part of every module. For example, parts at 30/50
        // and 20/50 give 50/100 = 0.5. A ship with no parts, so a maxHealth of 0, reads as full
        // (1), and a ship already on scrap reads 0 whatever its parts hold.
        get
        {
            float health = 0f, maxHealth = 0f;
            foreach (ShipModule module in mainController._shipModules.modules)
            {
                foreach (ShipScrap part in module.Parts)
                {
                    health += part.health;
                    maxHealth += part.maxHealth;
                }
            }
            return mainController.IsOnScrapAlready ? 0f : maxHealth > 0f ? health / maxHealth : 1f;
        }
    }
    
    //последний плывущий корабль на момент установки позиции
    [HideInInspector]
    public ShipMovementController higherShipSpeedEnter;

    /// <summary>
    /// Filled in Awake from the number of children under blocksParent, which is 0 when blocksParent
    /// is null. A boss ship claims this many consecutive grid positions.
    /// </summary>
    public int blocksCountToSet;

    public Transform blocksParent;

    public GameObject exceedCheckPoint;

    public Transform parusSpeedBonusHook;

    /// <summary>
    /// Each entry adds its speedPercent to the multiplier applied to clearMoveSpeed. Only the first
    /// parusBonusesCount entries, as cached in Start, are read.
    /// </summary>
    public ParusSpeedPercent[] parusSpeedBonuses;

    private int parusBonusesCount;

    #region Только для скрама

    public ShipSpawnerManager.ShipPosition shipPosition;

    public int nextWaypointIdentity;

    /// <summary>
    /// Filled from outside; ReleasePosition un-marks every block in the list and then clears it.
    /// </summary>
    public List<GridBlock> occupiedBlocks = new List<GridBlock>();

    /// <summary>
    /// Guards SetPosition so that only its first call takes effect, and lets OnStartMoving notify
    /// the main controller.
    /// </summary>
    private bool isShipPositionSet;

    /// <summary>
    /// Set on arrival in CheckSubmarinePosition; while true, ShipMoveSpeedProgress does nothing.
    /// MoveShipToDrownPointOnly sets it back to false.
    /// </summary>
    public bool canDestoySafe;

    /// <summary>
    /// World position of the screen's top-right corner, taken from the camera in Awake.
    /// </summary>
    private Vector3 shipPositionExceed;

    /// <summary>
    /// Position of the bottom wall; a ship whose y falls below it is destroyed in Update.
    /// </summary>
    private Vector3 destroyUpperBorder;

    /// <summary>
    /// Becomes true in the first Update where the check point is not to the right of the screen
    /// edge, and is never set back to false here.
    /// </summary>
    public bool isMoveStart;

    /// <summary>
    /// Makes TryMoveAsideForBoss act at most once.
    /// </summary>
    private bool isMovedAsideForBoss;

    #endregion
    #endregion

    #region Методы

    public void SetPositionToMove(Transform positionToMove)
    {
        this.position = positionToMove;
    }

    /// <summary>
    /// Позиционирует корабль/подлодку, опираясь на его особенности
    /// </summary>
    public void SetSpecialShipPosition()
    {
        if (mainController.IsBossShip)
        {
            // Example: with nextWaypointIdentity 4 and blocksCountToSet 3, the boss asks the
            // spawner to place it on grid positions 4, 5 and 6.
            int currentIdentity = nextWaypointIdentity;

            List<Transform> currentLevelShipPositions =
                                spawnerManager.gridBuilder.spawnedPositions;

            for (int i = currentIdentity;
                    i < currentIdentity + blocksCountToSet; i++)
            {
                spawnerManager.SetShipPosition(shipPosition,
                                               currentLevelShipPositions, i, this);
            }
        }
        else
        {
            // Non-boss ships reach this after arriving, so a ship that sits in reserve while a
            // boss is on the field is sent to a random middle position.
            TryMoveAsideForBoss();
        }
    }

    /// <summary>
    /// Устанавливает параметры корабля, которые могут изменятся, а также назначает позицию, к которой корабль стремится
    /// </summary>
    /// <param name="shipPosition"> позиция которую необходимо задействовать</param>
    public void SetPosition(ShipSpawnerManager.ShipPosition shipPosition)
    {
        if (!isShipPositionSet)
        {
            if (!mainController.IsOnScrapAlready)
            {

                // Without a grid builder a live ship keeps its old target, yet the flag below is
                // still set, so later calls cannot assign one.
                if (spawnerManager.gridBuilder != null)
                {
                    spawnerManager.SetShipParent();

                    this.shipPosition = shipPosition;

                    isMovingToPosition = shipPosition.canMoveToPosition;

                    // The first block of the slot is the base point the ship steers to.
                    position = shipPosition.blocks[0];

                    if (mainController.ThisShipCategory == ShipMain.ShipCategory.Submarine
                        )
                    {
                        CreateSubmarineDrownPosition();
                        // Must run after CreateSubmarineDrownPosition, which has already lowered
                        // the target block by 2.5 units, but the periscope only uses the x
                        // coordinate.
                        TryCreatePeriscope(position.position);
                    }
                }
            }
            else
            {
                spawnerManager.SetShipParent();

                isMovingToPosition = true;

                position = spawnerManager.deadShipsMovePosition;
            }

            isShipPositionSet = true;

            OnStartMoving();

            // Stores the ship that is the spawner's last running one at this moment; the selection
            // gizmo draws a line to its sail hook.
            if (spawnerManager.GetLastRunningShip() != null)
            {
                higherShipSpeedEnter = spawnerManager.GetLastRunningShip();
            }
        }
    }

    public void OnStartMoving()
    {
        if (isShipPositionSet)
        {
            // Does nothing before SetPosition has run, so the controller is only told about ships
            // that have a target.
            mainController.OnShipStartMoving(isShipPositionSet);
        }
    }

    private void OnDestroy()
    {
        // The dive point is parented to the target block's parent, not to this ship, so it has to
        // be destroyed here or it would outlive the ship.
        if (submarineDrownPosition != null)
        {
            Destroy(submarineDrownPosition);
        }
    }

    private bool IsExceedShipPosition()
    {
        // True while the check point is still to the right of the screen's right edge, that is,
        // the ship has not yet come on screen.
        if (exceedCheckPoint.transform.position.x > shipPositionExceed.x)
        {
            return true;
        }
        return false;
    }

    private void OnDrawGizmosSelected()
    {
        if (position != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, position.position);

            if (higherShipSpeedEnter != null)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawLine(transform.position,
                                higherShipSpeedEnter.parusSpeedBonusHook.
                                position);
            }
        }
    }

    /// <summary>
    /// Создает эффект перископа для подлодки
    /// </summary>
    /// <param name="createPosition">позиция подлодки</param>
    private void TryCreatePeriscope(Vector3 createPosition)
    {
        if (drownController.periscopeSubmarine != null)
        {
            //создание перископа ниже нижней границы экрана на 20 для демонстрации подводного характера кораблей

            Vector3 periscopeInstatiationPosition = mainController.
                                   MainCamera.ScreenToWorldPoint(
                                            new Vector3(0,
                                                -20,
                                            0));

            // Keeps the submarine's x and takes only the off-screen y, with z fixed at 0.
            Vector3 createSubmarinePeriscopPosition =
                    new Vector3(createPosition.x,
                                periscopeInstatiationPosition.y,
                                0);

            drownController.periscopeSubmarine.
                        CreatePeriscope(createSubmarinePeriscopPosition);
        }
    }

    private bool IsExceedDestroyUpper()
    {
        // Uses the bottom wall's y from Awake; Update pairs this with the drowning and scrap
        // checks before it destroys the ship.
        if (transform.position.y < destroyUpperBorder.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Топит корабль или подлодку
    /// </summary>
    /// <param name="moveSpeed">скорость потопления</param>
    public void SinkShip(float moveSpeed, bool isClearlyMove, Vector2 setMoveToPosition)
    {
        // Setting isStationary first keeps FixedUpdate from steering over the sinking velocity.
        isStationary = true;
        rb.velocity = Vector2.zero;

        // Three cases: a plain sink goes straight down at moveSpeed, a clear move with a point
        // goes toward that point at moveSpeed, and a clear move with Vector2.zero leaves the ship
        // at rest.
        if (isClearlyMove == false)
        {
            rb.velocity = new Vector2(0, -moveSpeed);
        }
        else if (setMoveToPosition != Vector2.zero)
        {
            //перемещение в конкретную точку

            Vector2 direction =
                (Vector2) setMoveToPosition - (Vector2) transform.position;
            direction.Normalize();
            rb.velocity = direction * moveSpeed;
        }
        else
        {
        }
    }

    /// <summary>
    /// Плавно снижает скорость корабля до остановки на последней части передвижения.
    /// </summary>
    private void ShipMoveSpeedProgress()
    {
        if (!willStopMoveProgress)
        {
            return;
        }
        if (canDestoySafe)
        {
            return;
        }

        // endInternalMove is raised by GetTempSpeed when the sail sum is not positive. From then
        // on, speed eases from the last sail speed to zero.
        if (endInternalMove)
        {
            if (!firstInitiateMoveSpeedValue)
            {
                internalMoveSpeed = currentMoveSpeed;
                firstInitiateMoveSpeedValue = true;
            }

            // speedLerp goes from 0 to 1 over evenTime seconds (4.5 s). For a start speed of 2,
            // the speed falls to 0.1 once speedLerp is 0.95, about 4.3 s in.
            speedLerp += Time.deltaTime / evenTime;

            currentMoveSpeed = Mathf.Lerp(internalMoveSpeed, 0f, speedLerp);
            

            // The 0.1 cut-off ends the ease before Lerp creeps toward exactly zero. Zeroing
            // clearMoveSpeed means GetTempSpeed gives 0 from then on.
            if (currentMoveSpeed <= 0.1f)
            {
                //останавливаем корабль

                endInternalMove = false;
                clearMoveSpeed = 0f;
                StopShipMoving();

                FinishMove();
            }
        }
    }

    /// <summary>
    /// Ставит корабль на "якорь"
    /// </summary>
    public void StopShipMoving()
    {
        isStationary = true;
        rb.velocity = Vector2.zero;
    }

    /*
     *  Метод, перемещающий корабль к его позиции
     * */
    private void ShipMoveToPosition(Transform transform)
    {
        if (GlobalLogic.Instance.isGamePaused)
        {
            return;
        }

        if (transform == null)
        {
            return;
        }
        if (isStationary)
        {
            return;
        }
        if (!canMove)
        {
            return;
        }

        // The parameter hides the component's own transform, so base.transform is this ship and
        // transform is the target.
        Vector3 direction = transform.position - base.transform.position;

        float thisShipMoveSpeed = 0f;

        // Speed choice: during the final ease the speed comes from currentMoveSpeed, on the way to
        // a dive point from the balance sink speed, and otherwise from the sails.
        if (endInternalMove)
        {
            thisShipMoveSpeed = currentMoveSpeed;
        }
        else if (!isMovingToDrownPoint)
        {
            thisShipMoveSpeed = GetTempSpeed();
        }
        else
        {
            thisShipMoveSpeed = GameBalance.data.SUBMARINE_SINK_SPEED;
        }

        //рассчет данных для передвижения в к позиции

        Vector3 velocity = direction.normalized * thisShipMoveSpeed;
        // The velocity is set again every physics step, so it follows a target that moves.
        rb.velocity = velocity;

        // Runs for every moving ship, not only submarines: any ship that comes within 0.3 units of
        // its target is stopped there.
        CheckSubmarinePosition();
    }

    private void FixedUpdate()
    {
        if (isMovingToPosition && !isStationary)
        {
            ShipMoveToPosition(position);
        }
    }

    /// <summary>
    /// устанавливает случайную позицию корабля в середине уровня, к которой он стремится
    /// </summary>
    public void SetForceMoveToPosition()
    {
        isStationary = false;
        isMovingToPosition = true;

        // Random.Range with ints leaves out the upper bound. With 20 grid positions it picks an
        // index from 7 to 11. At least 6 positions are needed for the lowest index not to be
        // negative.
        int ship = Random.Range(spawnerManager.gridBuilder.spawnedPositions.Count /
                                2 - 3,
                                spawnerManager.gridBuilder.spawnedPositions.Count /
                                2 + 2);
        position = spawnerManager.gridBuilder.spawnedPositions[ship].transform;
    }

    /// <summary>
    /// Возвращает обычную скорость корабля из его данных; если она не больше нуля, возвращает 0.
    /// </summary>
    /// <param name="shipInfo">Тип корабля</param>
    /// <returns></returns>
    private float ReturnSpeed(ShipInfo shipInfo)
    {
        float ReturnShipMoveSpeed = 1;

        ReturnShipMoveSpeed = mainController.
                            Properties.shipMoveSpeed.GetSpeed();

        // A speed of zero or below from the ship data comes back as 0, which leaves the ship at
        // rest.
        if (ReturnShipMoveSpeed > 0f)
        {
            return ReturnShipMoveSpeed;
        }

        return 0f;
    }

    /// <summary>
    /// Разрешает кораблю двигаться
    /// </summary>
    public void StartMove()
    {
        isStationary = false;
        canMove = true;
    }

    /// <summary>
    /// Запускает принятие решений воинами корабля по окончании плавания
    /// </summary>
    private void FinishMove()
    {
        if (GlobalLogic.Instance.isGamePaused)
        {
            return;
        }

        List<StickmanAnimationController> warriors = new List<StickmanAnimationController>();

        warriors = drownController.GetWarriors();

        if (warriors.Count > 0)
        {
            for (int i = 0; i < warriors.Count; i++)
            {
                // Passes false to every warrior that the drown controller returns. This step is
                // skipped while the game is paused.
                warriors[i].GetDecision(false);
            }
        }
    }

    /// <summary>
    /// Возвращает скорость корабля с учетом бонусов парусов
    /// </summary>
    /// <returns>Значение скорости</returns>
    private float GetTempSpeed()
    {
        float internalTempSpeedRetun = GetParusSpeedSum();

        float temp = 0f;

        // Example: clearMoveSpeed 3 with sail bonuses 0.5 and 0.25 gives 3 × 0.75 = 2.25, which is
        // stored in currentMoveSpeed for the later ease.
        if (internalTempSpeedRetun > 0f)
        {
            temp = clearMoveSpeed * internalTempSpeedRetun;
        }
        else
        {
            temp = clearMoveSpeed;

            // A sum of zero or below starts the final ease. This step returns 0, and
            // currentMoveSpeed keeps the last positive sail speed that the ease starts from.
            endInternalMove = true;

            return 0f;
        }

        currentMoveSpeed = temp;

        return temp;
    }

    private void Awake()
    {
        // Done in Awake so that the block count and spawner reference are ready before SetPosition
        // can be called.
        blocksCountToSet = GetBlocksCount();

        spawnerManager = Singleton<ReferencesHolder>.
                                        instance.shipSpawnerManager;

        #region Для скрама
        // Screen.width and Screen.height give the top-right corner; only its x is used later.
        shipPositionExceed = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(
            new Vector3(Screen.width, Screen.height, 0));

        destroyUpperBorder = Singleton<ReferencesHolder>.instance.
                GetWall(BlockWall.WallType.Bottom).transform.position;

        #endregion
    }

    private void Start()
    {
        clearMoveSpeed = ReturnSpeed(type);

        // Caching the length means entries added to the array after Start are not summed.
        parusBonusesCount = parusSpeedBonuses.Length;

        canMove = true;

        // Allows ShipMoveSpeedProgress to run. It is only set here, so the ease cannot run before
        // Start.
        willStopMoveProgress = true;
    }

    private void Update()
    {
        if (!IsExceedShipPosition() && !isMoveStart)
        {
            isMoveStart = true;
        }

        // A ship that sinks below the bottom wall on its own is removed here; a ship that is
        // drowning or already a wreck is left to those paths.
        if (!drownController.isDrowning && !mainController.IsOnScrapAlready && IsExceedDestroyUpper())
        {
            mainController.SecureDestroyWaterShip();
        }

        if (!isStationary)
        {
            ShipMoveSpeedProgress();
        }
    }

    /// <summary>
    /// Отводит корабль на случайную позицию, когда появляется босс
    /// </summary>
    private void TryMoveAsideForBoss()
    {
        if (isMovedAsideForBoss)
        {
            return;
        }

        // Only a non-boss ship that is in reserve, with a boss on the field, is moved. Its
        // reserved slot is freed so the grid no longer counts it.
        if (GlobalLogic.Instance.IsBossSpawned() && !mainController.IsBossShip && mainController.isInReserve)
        {
            SetForceMoveToPosition();

            spawnerManager.gridBuilder.RemoveShipAtReservedSlot(mainController);

            isMovedAsideForBoss = true;
        }
    }

    private int GetBlocksCount()
    {
        if (blocksParent == null)
        {
            return 0;
        }

        return blocksParent.childCount;
    }

    /// <summary>
    /// Возвращает сумму бонусов скорости парусов
    /// </summary>
    private float GetParusSpeedSum()
    {
        if (parusSpeedBonuses == null || parusSpeedBonuses.Length == 0)
        {
            // No sail bonuses at all means a multiplier of 1, so the ship moves at its plain
            // speed.
            return 1f;
        }

        // Example: two sails at 0.5 each give 1.0; all sails at 0 give 0, which makes GetTempSpeed
        // start the stop.
        float sum = 0f;

        for (int i = 0; i < parusBonusesCount; i++)
        {
            sum += parusSpeedBonuses[i].speedPercent;
        }

        return sum;
    }

    /// <summary>
    /// Отправляет подлодку к точке погружения
    /// </summary>
    public void MoveShipToDrownPointOnly()
    {
        // submarineDrownPosition must already exist; SetPosition only creates it for submarines.
        position = submarineDrownPosition.transform;

        canMove = true;

        isStationary = false;

        isMovingToDrownPoint = true;

        isMovingToPosition = true;

        // Clearing it lets the ease run again and lets arrival at the dive point be handled like a
        // normal arrival.
        canDestoySafe = false;
    }

    /// <summary>
    /// Освобождает блоки, занятые кораблем
    /// </summary>
    public void ReleasePosition()
    {
        for (int i = 0; i < occupiedBlocks.Count; i++)
        {
            GridBlock block = occupiedBlocks[i];

            block.ToggleEmptySpaceBlock(false);

            // Each block drops the mark that matches its kind, reserved or normal, and then lets
            // go of the ship.
            if (!block.reserved)
            {
                block.ToggleBlock(false);
            }
            else
            {
                block.ToggleReservedBlock(false);
            }

            block.ReleaseShip();
        }

        occupiedBlocks.Clear();

        if (mainController.isInReserve)
        {
            spawnerManager.gridBuilder.RemoveShipAtReservedSlot(mainController);
        }
    }

    /// <summary>
    /// создает позицию и целевую позицию для подлодки
    /// </summary>
    private void CreateSubmarineDrownPosition()
    {
        // this.position is the grid block's own transform, so lowering it by 2.5 units moves the
        // shared block, not a copy.
        Vector3 position = this.position.transform.position;

        position.y = position.y - 2.5f;

        this.position.position = position;

        submarineDrownPosition = new GameObject();

        submarineDrownPosition.name = "SubmarineDrownPosition";

        submarineDrownPosition.transform.SetParent(this.position.parent);

        // Example: a block at y = 0 is moved to -2.5, and the dive point is placed at -12.5.
        submarineDrownPosition.transform.position = this.position.position -
                                                    Vector3.up * 10;
    }

    /// <summary>
    /// Проверяет, достиг ли корабль своей позиции, и останавливает его
    /// </summary>
    private void CheckSubmarinePosition()
    {
        float distanceDrownPositionTemp = (position.position -
                                           transform.position).magnitude;

        // The 0.3 unit radius is the arrival test for every ship. Setting canDestoySafe stops the
        // ease from acting on a ship that has arrived.
        if (distanceDrownPositionTemp < 0.3f)
        {
            StopShipMoving();

            canDestoySafe = true;

            if (drownController != null)
            {
                FinishMove();

                drownController.OnSubmarineArrive();

                drownController.ToggleRowerMoveAnimation(false);

                drownController.DisableBossHitCollider();

                // The tutorial moves on to the aiming step only in level 1, from wave 2 onward.
                if (TutorialManager.Instance.IsTutorial)
                {
                    if (Singleton<ScenarioSpawner>.instance.
                        wave > 1 &&
                         LevelManager.Instance.currentLevel == 1)
                    {
                        TutorialManager.Instance.SetTutorialStep(
                            TutorialManager.TutorialSteps.AimingIfStay);
                    }
                }

                // Runs last, so a non-boss ship that is moved aside is stationary no longer and
                // heads to its new target.
                SetSpecialShipPosition();
            }
        }
    }
    #endregion
}
