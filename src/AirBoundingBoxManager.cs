/*
 * Builds three boxes against the top edge of the camera view, registers them by type and shows one
 * at a time. Start positions each box, lets it snapshot that layout as its reset state and adds it
 * to the dictionary. ChangeBox then looks up a box, hands it to the ship spawner, hides all three
 * and shows only that one. ChangeBoxesDimensionsForScenarioMode narrows boxes so each ends at the
 * next box's left edge.
 */
using System.Collections.Generic;
using UnityEngine;

public class AirBoundingBoxManager : MonoBehaviour
{
    public enum BoxType{ 
        BigBox, SpecialBox, BossBox, 
    }

[Header("Boundingbox one")]
    public AirBoundingBox BigBox;

[Header("Boundigbox Two")]
    public AirBoundingBox SpecialBox;

    public AirBoundingBox BossBox;

    public AirBoundingBox currentBox;

    private Camera mainCamera;

    public Vector3 screenBL;

    public float BigBoxOffset = 50f;
    public float SpecialBoxOffset = 25f;
    public float BossBoxOffset = 15f;

    public Dictionary<BoxType,AirBoundingBox> boxDictionary = new Dictionary<BoxType, AirBoundingBox>();

    void Awake()
    {
        mainCamera = Camera.main;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitializeBoundingBoxes();
    }

    private void InitializeBoundingBoxes()
    {
        InitializeBigBox();
        InitializeSpecialBox();
        InitializeBossBox();
    }

    private void InitializeSpecialBox()
    {
        SetBoxPosition(SpecialBox);
        SpecialBox.SetOptions(BoxType.SpecialBox);
        AddBoxToDictionary( BoxType.SpecialBox, SpecialBox);
    }

    private void InitializeBossBox()
    {
        SetBoxPosition(BossBox);
        BossBox.SetOptions(BoxType.BossBox);
        AddBoxToDictionary( BoxType.BossBox, BossBox);
    }

    private void InitializeBigBox()
    {
        SetBoxPosition(BigBox);
        BigBox.SetOptions(BoxType.BigBox);
        AddBoxToDictionary( BoxType.BigBox, BigBox);
    }

    private void SetBoxPosition(AirBoundingBox box)
    {
        // These are the world points of the top-right and top-left screen corners; screenBL is
        // overwritten for each box.
        Vector3 pos = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
        screenBL = mainCamera.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 0f));
        
        // This reads the boxType already set on the component, because SetOptions assigns the type
        // only after this method; an unmatched type gives -1.
        float offset = GetMaxOffset(box.boxType);
        Vector3 boxPosition;
        // BigBox is measured from the left screen edge and the others back from the right edge.
        // With top-right x at 10, SpecialBox's left edge lands at -15 and BossBox's at -5.
        if (box.boxType == BoxType.BigBox)
            boxPosition = new Vector2(screenBL.x + offset, pos.y);
        else
            boxPosition = new Vector2(pos.x - offset, pos.y);
        boxPosition.z = 0f;
        box.left.position = boxPosition;
        box.maxX = boxPosition.x;
       
        // Only x changes here; up keeps its scene height, which becomes minY, the lower edge.
        Vector3 vec = box.up.position; vec.x = boxPosition.x; box.up.position = vec;
        
        box.minX = pos.x;
        box.maxY = pos.y;
        box.minY = box.up.position.y;
        box.right.position = new Vector3(pos.x, pos.y, 0f);
        box.down.position = new Vector3(pos.x, box.up.position.y, 0f);
        Vector3 tmp = (box.left.position + pos) * 0.5f;
        Vector3 tmp2 = (pos + box.up.position) * 0.5f;
        box.centerPoint = new Vector2(tmp.x, tmp2.y);
        box.body.position = box.centerPoint;
        // maxX holds the left edge and minX the right, so boxWidth is negative, for example -15 -
        // 10 = -25.
        box.boxWidth = box.maxX - box.minX;
        box.boxHeight = box.maxY - box.minY;
        SetBoxColliders(box);
    }

    /// <summary>
    /// Turns each edge collider into one side of the rectangle, 0.25 thick. Left (top-left) runs
    /// right along the top, right runs down, down (bottom-right) runs left along the bottom and up
    /// (bottom-left) runs up. Widths are negated because boxWidth is negative, so a width of -25
    /// gives a left collider 25 wide at offset +12.5.
    /// </summary>
    private void SetBoxColliders(AirBoundingBox box)
    {
        BoxCollider2D leftCollider = box.left.GetComponent<BoxCollider2D>();
        BoxCollider2D rightCollider = box.right.GetComponent<BoxCollider2D>();
        BoxCollider2D upCollider = box.up.GetComponent<BoxCollider2D>();
        BoxCollider2D downCollider = box.down.GetComponent<BoxCollider2D>();
        float thickness = 0.25f;

        leftCollider.size = new Vector2(-box.boxWidth, thickness);
        leftCollider.offset = new Vector2(-box.boxWidth / 2f, 0f);

        rightCollider.size = new Vector2(thickness, box.boxHeight);
        rightCollider.offset = new Vector2(0f, -box.boxHeight / 2f);

        downCollider.size = new Vector2(-box.boxWidth, thickness);
        downCollider.offset = new Vector2(box.boxWidth / 2f, 0f);

        upCollider.size = new Vector2(thickness, box.boxHeight);
        upCollider.offset = new Vector2(0f, box.boxHeight / 2f);
    }

    /// <summary>
    /// If both flags are false, nothing changes. With both true, BigBox ends at SpecialBox's left
    /// edge, and SpecialBox ends at BossBox's with its width set to the offset difference.
    /// </summary>
    public void ChangeBoxesDimensionsForScenarioMode(bool startAllBosses , bool didIReachThirdBoss)
    {
        if( !startAllBosses && didIReachThirdBoss){
            BigBox.ChangeBoxDimensions(BossBox, 0f, 0f);
        }

        if(startAllBosses && didIReachThirdBoss){
            BigBox.ChangeBoxDimensions(SpecialBox, 0f, 0f);
            SpecialBox.ChangeBoxDimensions(BossBox, SpecialBoxOffset - BossBoxOffset, 0f);
        }

        if( startAllBosses && !didIReachThirdBoss){
            BigBox.ChangeBoxDimensions(BossBox, 0f, 0f);
        }
    }
    
    private void AddBoxToDictionary(AirBoundingBoxManager.BoxType key, AirBoundingBox box)
    {
        // A type that is already registered keeps its first box.
        if(!boxDictionary.ContainsKey(key))
            boxDictionary.Add(key, box);
    }

    public AirBoundingBox GetBox(AirBoundingBoxManager.BoxType type)
    {
        if (boxDictionary.ContainsKey(type))
            return boxDictionary[type];else
        {
            Debug.LogError("I dont have that box in my list");
            return null;
        }
    }

    private float GetMaxOffset(BoxType box)
    {
        if (box == AirBoundingBoxManager.BoxType.BigBox)
            return BigBoxOffset;
        else if (box == AirBoundingBoxManager.BoxType.SpecialBox)
            return SpecialBoxOffset;
        else if (box == AirBoundingBoxManager.BoxType.BossBox)
            return BossBoxOffset;else
        {
            Debug.LogError("Error");
            return -1f;
        }
    }

    public void ChangeBox(AirBoundingBoxManager.BoxType boxType, FlyingShipSpawnerManager flySpawnerManager)
    {
        // A missing type leaves both currentBox and the spawner's box null; all boxes are then
        // hidden and an error is logged.
        currentBox = GetBox(boxType);
        flySpawnerManager.localFlyingShipBox = currentBox;
        // Hiding all three before showing is what leaves the chosen box visible.
        ToggleBoundingBoxes();
        ShowCurrentBox();
    }

    private void ToggleBoundingBoxes()
    {
        if (BigBox != null)
            BigBox.ToggleBox(false);

        if (SpecialBox != null)
            SpecialBox.ToggleBox(false);

        if (BossBox != null)
            BossBox.ToggleBox(false);
    }

    private void ShowCurrentBox()
    {
        if (currentBox == null)
        {
            Debug.LogError("CurrentBox is null");
            return;
        }
        currentBox.ToggleBox(true);
    }
}
