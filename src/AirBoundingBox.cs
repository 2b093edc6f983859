/*
 * Holds one play-area box made of four edge transforms and a body, plus its bounds, center and
 * size. The manager places the edges first. Then SetOptions snapshots the right edge, body, center
 * and width, so that ResetBoxDimensions can undo ChangeBoxDimensions. ToggleBox uses the parent
 * that SetOptions caches, so SetOptions must run first.
 */
using UnityEngine;

public class AirBoundingBox : MonoBehaviour
{
    public AirBoundingBoxManager.BoxType boxType;
    public Transform left;
    public Transform up;
    public Transform right;
    public Transform down;
    public Transform body;
    public Vector2 centerPoint;
    public float maxX;
    public float minX;
    public float maxY;
    public float minY;
    public float boxWidth;
    public float boxHeight;

    private Vector3 defaultRightCenterPointTransform;
    private Vector2 defaultCenterPoint;
    private Vector3 defaultMovingBodyPosition;
    private float defaultBoxWidth;

    private Transform boxParent;


    public void SetOptions(AirBoundingBoxManager.BoxType box)
    {
        boxParent = body.parent;
        left.gameObject.SetActive(false);
        SetResetParameters();
        SetBoxType(box);
    }

    /// <summary>
    /// Copies the world positions of all five transforms and every bound and size field; boxType
    /// and the saved reset values stay as they were.
    /// </summary>
    public void CopyAndSetDimensions(AirBoundingBox box)
    {
        left.position = box.left.position;
        up.position = box.up.position;
        right.position = box.right.position;
        down.position = box.down.position;
        body.position = box.body.position;
        centerPoint = box.centerPoint;
        maxX = box.maxX;
        minX = box.minX;
        maxY = box.maxY;
        minY = box.minY;
        boxWidth = box.boxWidth;
        boxHeight = box.boxHeight;
    }

    private void SetResetParameters()
    {
        defaultRightCenterPointTransform = right.position;
        defaultMovingBodyPosition = body.position;
        defaultCenterPoint = centerPoint;
        defaultBoxWidth = boxWidth;
    }


    /// <summary>
    /// Moves this right edge onto the other box's left edge and recenters the body on the x
    /// midpoint. For example, left at -8 and the other box's left at 3 give center x -2.5 and,
    /// outside SpecialBox, width 8 + 3 = 11. The bound fields and colliders keep their old values.
    /// </summary>
    public void ChangeBoxDimensions(AirBoundingBox box, float value1 = 0f, float value2 = 0f)
    {
        right.position = box.left.position;
        float x;
        x = (right.position.x + left.position.x) / 2f;

        if (boxType == AirBoundingBoxManager.BoxType.SpecialBox)
        {
            // For SpecialBox the caller supplies the width: 25 - 15 = 10 with the manager's
            // default offsets.
            boxWidth = value1 - value2;
        }
        else
        {
            boxWidth = Mathf.Abs(left.position.x) + Mathf.Abs(right.position.x);
        }

        centerPoint = new Vector2(x , centerPoint.y);
        body.position = centerPoint;
    }


    public void ResetBoxDimensions()
    {
        // Left is untouched here and in ChangeBoxDimensions, so restoring the right edge, width,
        // center and body is enough.
        right.position = defaultRightCenterPointTransform;
        boxWidth = defaultBoxWidth;
        centerPoint = defaultCenterPoint;
        body.position = defaultMovingBodyPosition;
    }

    public void ToggleBox(bool active)
    {
        boxParent.gameObject.SetActive(active);
    }

    public void SetBoxType(AirBoundingBoxManager.BoxType box)
    {
        this.boxType = box;
    }
}
