/*
 * Sizes and places a UI target area built from areaRect plus a left and a right hit rect. Awake
 * finds the parent GameMenuControl and the current water. GetAreaSize then records the three
 * starting sizes, shifts the right hit rect according to menuControl.laf, and aligns the left hit
 * rect to the water before recording its anchored position. ExpandAreaForSkill and SetAreaWidth
 * store improvementId and pick an expansion routine by skill type; those routines add to the
 * current sizes rather than setting them. The remaining methods map edge markers through the
 * camera, reposition the object and sample points along child strips.
 */
using UnityEngine;
using Logic;

/// <summary>
/// Скрипт для создания Области Действия Способностей
/// </summary>
public class SkillArea : MonoBehaviour
{
    public RectTransform areaRect;
    public Transform maxLeftPoint;
    public Transform maxRightPoint;
    public RectTransform rightHitArea;
    public RectTransform leftHitArea;
    /// <summary>
    /// Target x for the right hit rect, used by the laf threshold checks such as
    /// AdjustRightHitAreaForScreenRatio during GetAreaSize.
    /// </summary>
    private float rightHitAreaPosX = -590f;
    /// <summary>
    /// Written by ExpandAreaForSkill and SetAreaWidth before they dispatch, then read by the
    /// expansion routines as a multiplier, so it holds the level from the last call.
    /// </summary>
    private int improvementId;

    /// <summary>
    /// Baseline values captured by GetAreaSize and written back by ResetAreaSize.
    /// startLeftHitAreaPosition is taken after the water alignment, so a reset returns the left
    /// rect to the water-aligned spot, not the authored one.
    /// </summary>
    private Vector2 startAreaSize;
    private Vector2 startRightHitAreaSize;
    private Vector2 startLeftHitAreaSize;
    private Vector2 startLeftHitAreaPosition;
    /// <summary>
    /// Width in UI units added to the area and left rect by each ExpandAreaByStep call; the left
    /// rect also moves by half of it.
    /// </summary>
    private float widthStep = 100f;
    /// <summary>
    /// Cached in Awake; GetAreaSize needs it to place the left hit rect, so the current water must
    /// be available when this component wakes.
    /// </summary>
    private ZippyWater2D water;
    private float extraWidth;
    private GameMenuControl menuControl;

    public void jri(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Maps the left marker's world position through the camera transform's TransformPoint. It
    /// returns Vector3.zero when no marker is assigned, so callers cannot tell a missing marker
    /// from a real origin point.
    /// </summary>
    public Vector3 jrj()
    {
        if (maxLeftPoint != null)
        {
            return GlobalLogic.Instance.m_camera.transform.TransformPoint(maxLeftPoint.transform.position);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Same mapping for maxRightPoint, with the same Vector3.zero fallback.
    /// </summary>
    public Vector3 jrl()
    {
        if (maxRightPoint != null)
        {
            return GlobalLogic.Instance.m_camera.transform.TransformPoint(maxRightPoint.transform.position);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns the width recorded at startup, not the current width, so expansions do not change
    /// the result.
    /// </summary>
    public float jrm()
    {
        return startAreaSize.x;
    }

    public void ResetAreaSize()
    {
        // Vector2.zero here means GetAreaSize has not recorded anything yet, or the rect was
        // authored with zero size; restoring then would shrink every rect to nothing.
        if (startAreaSize == Vector2.zero)
        {
            return;
        }
        // Restores all four captured values, so repeated ExpandAreaForSkill or SetAreaWidth calls do not stack on
        // each other once this runs between them.
        areaRect.sizeDelta = startAreaSize;
        rightHitArea.sizeDelta = startRightHitAreaSize;
        leftHitArea.sizeDelta = startLeftHitAreaSize;
        leftHitArea.anchoredPosition = startLeftHitAreaPosition;
    }

    public void ToggleArea(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    private void Awake()
    {
        // The parent GameMenuControl supplies laf for the right hit rect thresholds, and
        // GetAreaSize reads it straight away, so this object must sit under one.
        menuControl = GetComponentInParent<GameMenuControl>();
        water = Singleton<ReferencesHolder>.instance.waterChanger.GetCurrentWater();
        GetAreaSize();
    }

    /// <summary>
    /// Увеличение ширины области действия способности в зависимости от Id улучшения
    /// </summary>
    /// <param name="idImprovements"></param>
    /// <param name="skillType"></param>
    public void ExpandAreaForSkill(int idImprovements, PlayerSkillsType skillType)
    {
        improvementId = idImprovements;
        // RainOfStones and RainOfFireArrows return after their own routine and never reach the
        // improvementId check below. For RainOfFireArrows the area width grows by widthStep
        // whatever the level, and only the right rect scales with improvementId.
        if (skillType == PlayerSkillsType.RainOfStones)
        {
            ExpandRainOfStonesArea();
            return;
        }

        if (skillType == PlayerSkillsType.RainOfFireArrows)
        {
            ExpandAreaByStep();
            return;
        }
        
        if(skillType == PlayerSkillsType.RainOfStones)
        {
            ExpandAreaByStepWithHeight();
            return;
        }
        // Any other skill grows only when improvementId is positive and the skill is not
        // MegaShield; with an id of 0 or less the rects keep their current sizes.
        if (improvementId > 0 && skillType != PlayerSkillsType.MegaShield) //если id > 0 и меню не выбрана защита
        {
            ExpandAreaByLevel();
        }
    }

    /// <summary>
    /// Returns the recorded starting width, as jrm and jry do.
    /// </summary>
    public float GetHitAreaWidth()
    {
        return startAreaSize.x;
    }

    /// <summary>
    /// Example with widthStep 100 and improvementId 3: areaRect and leftHitArea each gain 100 in
    /// width, leftHitArea moves 50 to the right, and rightHitArea gains 30. Moving by half the
    /// added width keeps the left edge fixed when the pivot is centred.
    /// </summary>
    private void ExpandAreaByStep()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(widthStep, 0);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(widthStep, 0);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x + widthStep/2, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 10, 0);
    }

    /// <summary>
    /// Adds fixed width and height to all three rects, scaling only the right rect's width by
    /// improvementId; the left rect's position is written back unchanged.
    /// </summary>
    private void ExpandRainOfStonesArea()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(1746, 485);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(97, 1969);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 951, 1227);
    }

    /// <summary>
    /// Each rect's width grows linearly with improvementId and its height by a fixed amount, and
    /// the left rect moves right by improvementId times a fixed step.
    /// </summary>
    private void ExpandAreaByLevel()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(improvementId * 646, 1903);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(improvementId * 701, 472);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x + improvementId * 645, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 686, 181);
    }

    /// <summary>
    /// Moves the right hit rect to rightHitAreaPosX only when laf is below the threshold; otherwise
    /// its position stays as it is. The Medium, Small and ScreenRatio variants differ only in that
    /// threshold.
    /// </summary>
    private void AdjustRightHitAreaForLargeValue()
    {
        if (menuControl.laf < 1168f)
        {
            rightHitArea.anchoredPosition = new Vector2(rightHitAreaPosX, rightHitArea.anchoredPosition.y);
        }
    }

    private void ExpandAreaFixed()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(326, 106);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(1706, 1035);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 63, 1524);
    }
    /// <summary>
    /// Получение размеров области действия способности, сохранение значений размеров
    /// </summary>
    private void GetAreaSize()
    {
        startAreaSize = areaRect.sizeDelta;
        startRightHitAreaSize = rightHitArea.sizeDelta;
        startLeftHitAreaSize = leftHitArea.sizeDelta;
        // The right rect's position is adjusted after its size is captured, and ResetAreaSize
        // restores only its size, so this offset is not undone by a reset.
        AdjustRightHitAreaForScreenRatio();
        // Placing the rect at the water's world position and then overwriting anchored x with half
        // the rect width keeps only the water-derived y; for example, a rect 400 wide gets
        // anchored x 200.
        leftHitArea.position = water.transform.position;
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.rect.width/2, leftHitArea.anchoredPosition.y);
        startLeftHitAreaPosition = leftHitArea.anchoredPosition;
    }
    private void AdjustRightHitAreaForMediumValue()
    {
        if (menuControl.laf < 470f)
        {
            rightHitArea.anchoredPosition = new Vector2(rightHitAreaPosX, rightHitArea.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Keeps x and y and forces world z to 0; SetSkillPosition and MoveToStrikePoint do the same
    /// with other fixed z values.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        Vector3 newPos = new Vector3(position.x, position.y, 0);
        transform.position = newPos;
    }

    /// <summary>
    /// Установка позиции способности
    /// </summary>
    /// <param name="pos"></param>
    public void SetSkillPosition(Vector3 pos)
    {
        Vector3 newPos = new Vector3(pos.x, pos.y, 481f);
        transform.position = newPos;
    }

    private void ExpandAreaByImprovement()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(improvementId * 20, 0);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(improvementId * 20, 0);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x + improvementId * 10, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 20, 0);
    }
    /// <summary>
    /// Получение позиции по X для указанной точки
    /// </summary>
    /// <param name="areaRectTransform"></param>
    /// <param name="pointIndex"></param>
    /// <param name="countPoints"></param>
    /// <returns></returns>
    public Vector3 GetPointInArea(RectTransform areaRectTransform, int pointIndex, int countPoints)
    {
        // With either hit rect unassigned this returns Vector3.zero before any child lookup.
        if (leftHitArea == null || rightHitArea == null)
        {
            return Vector3.zero;
        }
        // Uses the first child's rect: step is width / countPoints, and point x is pointIndex *
        // step at half the height, in the child's local space. Example: width 600, countPoints 4,
        // pointIndex 2 gives step 150 and local x 300. Offsets start at the child's pivot, and a
        // countPoints of 0 makes step infinite.
        RectTransform rectTransform = areaRectTransform.GetChild(0).GetComponent<RectTransform>();
        var pointPosX = 0f;
        float pointPosY = 0f;
        float width = 0f;
        float step = 0f;
        width = rectTransform.rect.width;
        step = width / (float)countPoints;
        pointPosX = (float)pointIndex * step;
        pointPosY = rectTransform.rect.height / 2;
        Vector3 vector = new Vector3(pointPosX, pointPosY, 0f);
        vector = rectTransform.TransformPoint(vector);
        // World z is dropped after the transform, so the point lies on the z = 0 plane.
        vector = new Vector3(vector.x, vector.y, 0f);
        return vector;
    }

    public void MoveToStrikePoint(Vector3 pos)
    {
        Vector3 newPos = new Vector3(pos.x, pos.y, 586f);
        transform.position = newPos;
    }

    public Vector3 GetPointInSecondStrip(RectTransform areaRectTransform, int pointIndex, int countPoints)
    {
        if (leftHitArea == null || rightHitArea == null)
        {
            return Vector3.zero;
        }
        // Reads the second child, so areaRectTransform needs at least two children. Here x is
        // pointIndex * width / countPoints and y is height / 1370 in local space. Example: width
        // 700, countPoints 5, pointIndex 3 gives step 140 and local x 420.
        RectTransform child = areaRectTransform.GetChild(1).GetComponent<RectTransform>();
        float pointPosX = 1814f;
        float pointPosY = 1055f;
        float width = 1120f;
        float step = 174f;
        width = child.rect.width;
        step = width / countPoints;
        pointPosX = pointIndex * step;
        pointPosY = child.rect.height / 1370f;
        Vector3 vector = new Vector3(pointPosX, pointPosY, 1516f);
        vector = child.TransformPoint(vector);
        // The local z only affects the transform; the world z is then replaced with a fixed value.
        vector = new Vector3(vector.x, vector.y, 1062f);
        return vector;
    }

    public float jry()
    {
        return startAreaSize.x;
    }

    public Vector3 jrz()
    {
        if (maxRightPoint != null)
        {
            return GlobalLogic.Instance.m_camera.transform.TransformPoint(maxRightPoint.transform.position);
        }
        return Vector3.zero;
    }

    private void AdjustRightHitAreaForScreenRatio()
    {
        if (menuControl.laf < 1.4f)
        {
            rightHitArea.anchoredPosition = new Vector2(rightHitAreaPosX, rightHitArea.anchoredPosition.y);
        }
    }

    public Vector3 GetMaxLeftPos()
    {
        if ((bool)maxLeftPoint)
        {
            return GlobalLogic.Instance.m_camera.transform.TransformPoint(maxLeftPoint.transform.position);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Repeats Awake's setup. Calling it after an expansion would record the expanded sizes as the
    /// new baseline for ResetAreaSize.
    /// </summary>
    private void InitArea()
    {
        menuControl = GetComponentInParent<GameMenuControl>();
        water = Singleton<ReferencesHolder>.instance.waterChanger.GetCurrentWater();
        GetAreaSize();
    }
    public void jsc(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
    /// <summary>
    /// Tiers are checked from the lowest bound up: laf 1.3 gives x -510, 1.5 gives -480, 1.75 gives
    /// -460, and 1.8 or above leaves the position unchanged.
    /// </summary>
    private void SetRightHitAreaByScreenRatio()
    {
        if (menuControl.laf < 1.4f)
        {
            rightHitArea.anchoredPosition = new Vector2(-510f, rightHitArea.anchoredPosition.y);
        }
        else if (menuControl.laf < 1.7f)
        {
            rightHitArea.anchoredPosition = new Vector2(-480f, rightHitArea.anchoredPosition.y);
        }
        else if (menuControl.laf < 1.8f)
        {
            rightHitArea.anchoredPosition = new Vector2(-460f, rightHitArea.anchoredPosition.y);
        }
    }
    public void jse(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void SetAreaWidth(int idImprovements, PlayerSkillsType skillType)
    {
        improvementId = idImprovements;
        // WaterWhirlpool, AreaStorm and FullMapStorm return after their routine, so only other
        // skill types reach the improvementId check.
        if (skillType == PlayerSkillsType.WaterWhirlpool)
        {
            ExpandWhirlpoolArea();
            return;
        }
        if (skillType == PlayerSkillsType.AreaStorm)
        {
            ExpandAreaByStep();
            return;
        }
        if (skillType == PlayerSkillsType.FullMapStorm)
        {
            ExpandAreaByStep();
            return;
        }
        // Example with improvementId 2: ExpandAreaByImprovement widens all three rects by 40 and
        // shifts the left rect right by 20, half the added width.
        if (improvementId > 0 && skillType != PlayerSkillsType.WaterWhirlpool)
        {
            ExpandAreaByImprovement();
        }
    }

    /// <summary>
    /// Only the right hit rect changes, gaining improvementId * 10 in width; the area and left rect
    /// keep their sizes and position.
    /// </summary>
    private void ExpandWhirlpoolArea()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(0f, 0f);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(0f, 0f);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 10, 0);
    }

    /// <summary>
    /// Same mapping as GetMaxLeftPos, applied to the right marker; jrl and jrz compute the same
    /// value.
    /// </summary>
    public Vector3 GetMaxRightPos()
    {

        if ((bool)maxRightPoint)
        {
            return GlobalLogic.Instance.m_camera.transform.TransformPoint(maxRightPoint.transform.position);
        }
        return Vector3.zero;
    }
    private void AdjustRightHitAreaForSmallValue()
    {
        if (menuControl.laf < 216f)
        {
            rightHitArea.anchoredPosition = new Vector2(rightHitAreaPosX, rightHitArea.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Like ExpandAreaByStep, but it also adds fixed heights, moves the left rect by only widthStep
    /// / 186, and scales the right rect's width by improvementId with a larger factor.
    /// </summary>
    private void ExpandAreaByStepWithHeight()
    {
        var areaSize = areaRect.sizeDelta;
        areaRect.sizeDelta = areaSize + new Vector2(widthStep, 233);

        var maxLeftHitAreaSize = leftHitArea.sizeDelta;
        leftHitArea.sizeDelta = maxLeftHitAreaSize + new Vector2(widthStep, 20);
        leftHitArea.anchoredPosition = new Vector2(leftHitArea.anchoredPosition.x + widthStep/186, leftHitArea.anchoredPosition.y);

        var maxRightHitAreaSize = rightHitArea.sizeDelta;
        rightHitArea.sizeDelta = maxRightHitAreaSize + new Vector2(improvementId * 1253, 618);
    }
}
