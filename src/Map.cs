/*
 * Pans a camera sideways over a level map using single-touch drags, held left/right toggles and
 * coasting inertia after release. Update does nothing unless mapEnabled is set; it refreshes the
 * edge icons, applies inertia, applies toggle panning and, outside tutorials and toggles, reads
 * touch input. Every move ends in CameraMaterialSizeCheck, which clamps x to [posXMin, posXMax]
 * and sets the beginning/end flags that gate the water overlay offsets. InitScrollingMap supplies
 * those bounds, and ScrollToPosition tweens the camera and can switch the map back on.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Logic;

public class Map: MonoBehaviour
{
    public enum Direction: int
    {
        SwipeLeft = -1,
        SwipeRight = 1
    }

    /// <summary>
    /// ShowCameraWaterMaterialOwerlayBase clamps the negated swipe to [-0.025, 0.035] using these
    /// two bounds before passing it on as the material offset.
    /// </summary>
    private const float MATERIAL_OWERLAY_POS_MIN=0.025f;
    private const float MATERIAL_OWERLAY_POS_MAX=0.035f;
    /// <summary>
    /// Bounds for the wave offset, which takes the swipe unnegated and clamped to [-3, 3].
    /// </summary>
    private const float CAMERA_WAVE_POSITION_MIN=-3f;
    private const float CAMERA_WAVE_POSITION_MAX=3f;
    /// <summary>
    /// The swipe or inertia x must exceed this in magnitude before the water overlay is moved at
    /// all.
    /// </summary>
    private const float HIDE_CAMERA_MATERIAL_OWERLAY_MIN_SWIPE=0.05f;

    public View.GUIControl_MainMenu mainMenu;
    public Map.Direction direction;
    public bool mapEnabled;
    public bool mapDragging;
    private bool mapDragged;
    private bool startPosSet;
    public float posXMin;
    public float posXMax;
    public bool isMapAtTheBeggining;
    public bool isMapAtTheEnd;
    private Vector3 dragStart;
    private Camera cam;
    public Transform leftLimit;
    public Transform rightLimit;
    private Vector3 mapPrevPos;
    private Vector3 startPosition;
    public GameObject iconLevelDisableLeft;
    public GameObject iconLevelDisableRight;
    public Transform iconLevelDisableLeftPosX;
    private bool mapToggleBtnPressed;
    private bool mapToggleMenuPressed;
    public Transform lastItemMapSmallerScreen;
    /// <summary>
    /// Toggle panning moves the camera this many world units per frame, so the speed depends on
    /// frame rate.
    /// </summary>
    public float mapPanSpeedMouse=2.5f;
    public int maxLastLevelDistance=30;
    /// <summary>
    /// Subtracted from the last open level's x to get posXMax, and also the x distance limit used
    /// for the right icon.
    /// </summary>
    public int MAX_DISTANCE_LAST_LEVEL;
    public float mapXIntertialInputDragLimit;
    public float mapPanSpeedSlower=0.1f;
    public float mapPanSpeed=0.8f;
    public GameObject levelPointerPrefab;
    public float mapInertiaFadeDuration=0.25f;
    public float mapInertiaDivider=0.6f;
    /// <summary>
    /// The displacement subtracted from position each frame during inertia; drags and toggles
    /// overwrite it.
    /// </summary>
    private Vector3 inertiaSpeed;
    private bool mapInertiaFadeOut;
    private float fadeTimePosition;
    private ZippyWater2D cameraWater;
    private Vector3 dragCurrScreen;
    private Vector3 dragCurr;

    void Awake()
    {
        // The camera sits on this GameObject, so moving transform moves the view.
        cam=GetComponent<Camera>();
    }

    void Start()
    {
        cameraWater=ReferencesHolder.instance.waterChanger.GetCurrentWater();
        InitCamerasEnds();
    }

    /// <summary>
    /// Places the limits at camera x ± 2 × orthographicSize and keeps their y and z, e.g. size 5 at
    /// camera x 10 gives 0 and 20.
    /// </summary>
    private void InitCamerasEnds()
    {
        Vector3 leftPos=leftLimit.position;
        Vector3 rightPos=rightLimit.position;
        float width=cam.orthographicSize*2.0f;
        leftPos.x=-width+cam.transform.position.x;
        rightPos.x=+width+cam.transform.position.x;
        leftLimit.position=leftPos;
        rightLimit.position=rightPos;
    }

    private void Update()
    {
        if (!mapEnabled)
            return;
        LayoutRearrange();
        CancelDrag();
        KeyboardMapLogic();
        // Held toggles and inertia have already run above, so only touch input is blocked during a
        // tutorial.
        if (TutorialManager.Instance.IsTutorial)
            return;
        if (mapToggleBtnPressed || mapToggleMenuPressed)
            return;
        ProcceesInput();
    }

    private void LayoutRearrange()
    {
        if (!mapEnabled)
            return;
        // startPosSet becomes true only 0.45 s after a ScrollToPosition with enableMapOnComplete,
        // so the icons stay as they are until then.
        if (!startPosSet)
            return;
        // Reaching a bound releases that toggle, which would otherwise keep pushing into the
        // clamp.
        if (transform.position.x<=posXMin)
            mapToggleBtnPressed=false;
        if (iconLevelDisableLeft.transform.position.x<lastItemMapSmallerScreen.position.x)
            iconLevelDisableLeft.gameObject.SetActive(false);
        else
            iconLevelDisableLeft.gameObject.SetActive(true);
        if (transform.position.x>=posXMax)
            mapToggleMenuPressed=false;
        // The right icon hides when the last open level is both inside the view frustum and within
        // MAX_DISTANCE_LAST_LEVEL in x, or when the camera is at the right bound.
        if (IsLevelShowOnScreen(LevelManager.Instance.lastOpenLevel,MAX_DISTANCE_LAST_LEVEL)|| transform.position.x>=posXMax)
            iconLevelDisableRight.gameObject.SetActive(false);
        else
            iconLevelDisableRight.gameObject.SetActive(true);
    }

    private void CancelDrag()
    {
        // Lerp uses the accumulated fade time as t, so each frame removes a growing share, e.g.
        // inertia 2 at t 0.1 becomes 1.8; coasting stops once time passes mapInertiaFadeDuration.
        if (mapInertiaFadeOut && fadeTimePosition<=mapInertiaFadeDuration && !TutorialManager.Instance.IsTutorial)
        {
            transform.position-=inertiaSpeed;
            inertiaSpeed=Vector3.Lerp(inertiaSpeed,Vector3.zero,fadeTimePosition);
            fadeTimePosition+=Time.smoothDeltaTime;
            CameraMaterialSizeCheck();
            CameraWatherMaterialOwerlayCalculation(inertiaSpeed.x);
        }
        else
        {
            // Also reached when a tutorial starts, which cancels any coasting and resets the timer
            // for the next release.
            mapInertiaFadeOut=false;
            fadeTimePosition=0;
        }
    }

    private void KeyboardMapLogic()
    {
        if (!mapEnabled)
            return;
        if (mapDragging)
            return;
        if (mapToggleBtnPressed)
        {
            Vector3 mapPos=transform.position;
            mapPrevPos=transform.position;
            mapPos.x-=mapPanSpeedMouse;
            // A positive value is the sign that CancelDrag subtracts, so coasting continues
            // leftward like the toggle.
            inertiaSpeed=new Vector3(mapPanSpeedMouse,inertiaSpeed.y,inertiaSpeed.z);
            transform.position=mapPos;
            CameraMaterialSizeCheck();
        }
        if (mapToggleMenuPressed)
        {
            Vector3 mapPos=transform.position;
            mapPrevPos=transform.position;
            mapPos.x+=mapPanSpeedMouse;
            inertiaSpeed=new Vector3(-mapPanSpeedMouse,inertiaSpeed.y,inertiaSpeed.z);
            transform.position=mapPos;
            CameraMaterialSizeCheck();
        }
    }

    private void ProcceesInput()
    {
        if (mapToggleBtnPressed || mapToggleMenuPressed)
            return;
        if (Input.touchCount<=0)
            return;
        if (TutorialManager.Instance.IsTutorial)
            return;
        // Only the first touch is read; further fingers are ignored.
        Touch touchInput=Input.GetTouch(0);
        if(touchInput.phase==TouchPhase.Began)
        {
            // Without a Began phase, mapDragging stays false and the following Moved phases do
            // nothing.
            if (IsPointerOverUI(touchInput.fingerId))
                return;
            dragStart=GetWorldTouchPosition();
            dragStart=cam.ScreenToWorldPoint(dragStart);
            // Both points share the camera's y, so the drag vector has no vertical part.
            dragStart.y=transform.position.y;
            mapDragging=true;
            mapInertiaFadeOut=false;
        }
        else if(touchInput.phase==TouchPhase.Moved )
        {
            if (!mapDragging)
                return;
            dragCurrScreen=GetWorldTouchPosition();
            dragCurr=cam.ScreenToWorldPoint(dragCurrScreen);
            dragCurr.y=transform.position.y;
            Vector3 drag=dragCurr-dragStart;
            // Example with limit 1, slower 0.1 and speed 0.8: drag x 0.5 becomes 0.05, while drag
            // x 4 becomes 3.2.
            if (drag.magnitude <=mapXIntertialInputDragLimit)
                drag.x*=mapPanSpeedSlower;
            else
                drag.x*=mapPanSpeed;
            // mapPrevPos is still from the previous step here, so the direction reflects the last
            // completed move.
            GetDirection();
            inertiaSpeed=drag;
            mapPrevPos=transform.position;
            // Subtracting makes the view move opposite to the finger, so the map content follows
            // it.
            transform.position-=drag;
            mapDragging=true;
            CameraMaterialSizeCheck();
            CameraWatherMaterialOwerlayCalculation(inertiaSpeed.x);
        }
        else if(touchInput.phase == TouchPhase.Ended)
        {
            if (mapToggleBtnPressed || mapToggleMenuPressed)
                return;
            mapDragging=false;
            // Example: a last drag of 3.2 with divider 0.6 starts coasting at 1.92 per frame.
            inertiaSpeed.x*=mapInertiaDivider;
            mapInertiaFadeOut=true;
        }
    }

    private Vector3 GetWorldTouchPosition()
    {
        Vector3 position=new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,0f);
        return position;
    }

    private void GetDirection()
    {
        // No movement counts as SwipeRight.
        if (transform.position.x>=mapPrevPos.x)
            direction=Direction.SwipeRight;
        else
            direction=Direction.SwipeLeft;
    }

    private bool IsPointerOverUI(int fingerId)
    {
        EventSystem eventSystem=EventSystem.current;
        // Both must hold: the pointer is over a UI object, and some object is currently selected.
        return eventSystem.IsPointerOverGameObject(fingerId)&&eventSystem.currentSelectedGameObject!=null;
    }

    private bool IsLevelShowOnScreen(MapLevel level,int distance)
    {
        if (GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(cam),level.spriteRenderer.bounds))
        {
            // The distance is truncated to int, so 30.9 passes a limit of 30.
            int disstanceToLastLevel=(int)Vector3.Distance(new Vector3(transform.position.x,0,0),new Vector3(level.transform.position.x,0,0));
            if (disstanceToLastLevel<=distance)
                return true;
            return false;
        }
        return false;
    }

    private void CameraMaterialSizeCheck()
    {
        Vector3 camPos=transform.position;
        camPos.x=Mathf.Clamp(transform.position.x,posXMin,posXMax);
        transform.position=camPos;
        // A 0.1 tolerance counts as at the edge; if both bounds lie within 0.1, the end flag wins
        // because it is tested last.
        if (System.Math.Abs(transform.position.x-posXMin)<0.1f)
        {
            isMapAtTheBeggining=true;
            isMapAtTheEnd=false;
        }
        else
        {
            isMapAtTheBeggining=false;
        }
        if (System.Math.Abs(transform.position.x-posXMax)<0.1f)
        {
            isMapAtTheEnd=true;
            isMapAtTheBeggining=false;
        }
        else
        {
            isMapAtTheEnd=false;
        }
    }

    private void CameraWatherMaterialOwerlayCalculation(float swipe)
    {
        // && binds tighter than ||: a rightward value above 0.05 is ignored at the beginning, and
        // a leftward one below -0.05 is ignored at the end.
        if (swipe >HIDE_CAMERA_MATERIAL_OWERLAY_MIN_SWIPE && !isMapAtTheBeggining || swipe<-HIDE_CAMERA_MATERIAL_OWERLAY_MIN_SWIPE && !isMapAtTheEnd)
            ShowCameraWaterMaterialOwerlayBase(swipe);
    }

    private void ShowCameraWaterMaterialOwerlay(float swipe)
    {
        ShowCameraWaterMaterialOwerlayBase(swipe);
    }

    private void ShowCameraWaterMaterialOwerlayBase(float pos)
    {
        float pos1 = pos;
        // Example: pos 2 gives offset -0.025 and wave 2; pos -0.5 gives offset 0.035 and wave
        // -0.5.
        pos1 = Mathf.Clamp(-pos, -MATERIAL_OWERLAY_POS_MIN, MATERIAL_OWERLAY_POS_MAX);
        cameraWater.OffsetMaterialOnCameraWater(pos1);
        float pos2 = pos;
        pos2 = Mathf.Clamp(pos, CAMERA_WAVE_POSITION_MIN, CAMERA_WAVE_POSITION_MAX);
        cameraWater.OffsetWaveOnCameraWater(pos2);
    }

    /// <summary>
    /// Passing true starts held panning to the left; passing false stops it, and the flags below
    /// let the map coast as after a touch release.
    /// </summary>
    public void ToggleMoveLeft(bool isMenu)
    {
        mapDragging=false;
        mapDragged=false;
        mapToggleMenuPressed=false;
        mapToggleBtnPressed=isMenu;
        mapInertiaFadeOut=true;
        inertiaSpeed.x*=mapInertiaDivider;
        direction=Direction.SwipeLeft;
        ShowCameraWaterMaterialOwerlay(mapPanSpeedMouse);
    }

    public void ToggleMoveRight(bool isMenu)
    {
        mapDragging=false;
        mapDragged=false;
        mapToggleBtnPressed=false;
        mapToggleMenuPressed=isMenu;
        mapInertiaFadeOut=true;
        inertiaSpeed.x*=mapInertiaDivider;
        direction=Direction.SwipeRight;
        ShowCameraWaterMaterialOwerlay(mapPanSpeedMouse);
    }

    /// <summary>
    /// Enabling only recomputes the bounds; mapEnabled stays as it was until a ScrollToPosition
    /// with enableMapOnComplete sets it.
    /// </summary>
    public void ToggleScrollingMap(bool isEnabled)
    {
        if (isEnabled)
        {
            InitScrollingMap();
        }
        else
        {
            mapEnabled=false;
            startPosSet=false;
            iconLevelDisableLeft.SetActive(false);
            iconLevelDisableRight.SetActive(false);
        }
    }

    private void InitScrollingMap()
    {
        mapToggleBtnPressed=false;
        mapToggleMenuPressed=false;
        // Example: with the last open level at x 500 and a distance of 30, posXMax is 470 and the
        // marker moves to 540; posXMin is wherever the camera is now.
        posXMax=LevelManager.Instance.lastOpenLevel.transform.position.x-MAX_DISTANCE_LAST_LEVEL;
        posXMin=transform.position.x;
        startPosition=transform.position;
        Vector3 markerPos=iconLevelDisableLeftPosX.position;
        markerPos.x=posXMax+70f;
        iconLevelDisableLeftPosX.position=markerPos;
    }

    public void CreateMapLevelPointer(Transform levelParentObject)
    {
        GameObject go=Instantiate(levelPointerPrefab,levelPointerPrefab.transform.position,Quaternion.identity,levelParentObject);
        // The pointer is placed 4.5 units above the parent's origin, whatever the prefab's own
        // position was.
        go.transform.localPosition=new Vector3(0,4.5f,0);
    }

    public void MoveToStartPosition(System.Action onComplete=null)
    {
        // Passing false means this scroll does not set mapEnabled.
        ScrollToPosition(startPosition, false, onComplete);
    }

    public void MoveToTutorialPoint()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            // Only these two steps disable the map and move the tutorial on; any other step leaves
            // everything unchanged.
            if (TutorialManager.Instance.CurrentTutorialStep==TutorialManager.TutorialSteps.BackToLevels)
            {
                mapEnabled=false;
                TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.PointLevel3OnMap);
            }
            else if (TutorialManager.Instance.CurrentTutorialStep==TutorialManager.TutorialSteps.GoToNextLevel2)
            {
                mapEnabled=false;
                TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.PointLevel2OnMap);
            }
        }
    }

    public void MoveToCurrentLevel()
    {
        // Level 1 returns to the recorded start; other levels are handed to LevelManager.
        if (LevelManager.Instance.currentLevel==1)
            MoveToStartPosition();
        else
            LevelManager.Instance.GoToCurrentLevel();
    }

    public void ScrollToPosition(Vector3 pos,bool enableMapOnComplete,System.Action onComplete=null)
    {
        // Tween script
        GoTweenConfig goTweenConfigMap=new GoTweenConfig();
        goTweenConfigMap.position(pos);
        goTweenConfigMap.easeType=GoEaseType.Linear;
        goTweenConfigMap.onBegin((tween)=>
        {
            // UI input is blocked for the whole tween and restored in onComplete.
            mainMenu.disableUIInput=true;
        });
        goTweenConfigMap.onComplete((tween)=>
        {
            Go.killAllTweensWithTarget(transform);
            if (enableMapOnComplete)
            {
                mapEnabled=true;
                // startPosSet is delayed, so the edge icons keep their current state until the
                // camera has settled.
                this.RunDelayed(()=>
                {
                    startPosSet=true;
                },0.45f);
            }
            mainMenu.disableUIInput=false;
            if (onComplete!=null)
                onComplete();
        });
        // A linear 0.25 s move of the camera's transform.
        Go.to(transform,0.25f,goTweenConfigMap);
    }
}
