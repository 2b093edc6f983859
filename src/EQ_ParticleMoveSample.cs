/*
 * Moves this object along a path in its parent's local space, chosen by select: back and forth
 * along X or Y, or turning around the local origin in the XY, XZ or YZ plane. Update compares
 * select and distanceUI with cached copies and, when either differs, moves the object to the
 * path's start point before stepping it. isTargetMoving holds the direction of the back-and-forth
 * modes.
 */
using UnityEngine;

public class EQ_ParticleMoveSample : MonoBehaviour {
    public float distanceUI = 5;
    /// <summary>
    /// Cached copies of distanceUI and select; a mismatch with the public values makes Update call
    /// UpdateDistance.
    /// </summary>
    float tempDist = 5;
    public Equal select;
    Equal temp;
    /// <summary>
    /// UpdateDistance leaves this flag as it is, so a newly chosen line mode starts in whatever
    /// direction the previous one ended.
    /// </summary>
    bool isTargetMoving;
    public float speed = 2;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (select != temp || distanceUI != tempDist)
        {
            temp = select;
            UpdateDistance();
        }
        switch (select)
        {
            case Equal.LeftRight:
                UpdateLeftRightPosition(speed);
                break;
            case Equal.UpDown:
                UpdateUpDownPosition(speed);
                break;
            case Equal.CircularXY_Clockwise:
                UpdateCircularPosition4(speed);
                break;
            case Equal.CircularXY_CounterClockwise:
                UpdateCircularPosition(speed);
                break;
            case Equal.CircularXZ_Clockwise:
                UpdateCircularPosition3(speed);
                break;
            case Equal.CircularXZ_CounterClockwise:
                UpdateCircularPosition2(speed);
                break;
            case Equal.CircularYZ_Clockwise:
                UpdateCircularPosition0(speed);
                break;
            case Equal.CircularYZ_CounterClockwise:
                UpdateCircularPosition1(speed);
                break;
            default:
                break;
        }
    }
    private void UpdateLeftRightPosition(float speed)
    {
        if (!isTargetMoving)
        {
            // Line modes move speed units per second and turn around on reaching ±distanceUI, with
            // the other two axes pinned to 0; with speed 2 and distanceUI 5, one swing from -5 to
            // 5 takes about 5 seconds.
            transform.localPosition = new Vector3(transform.localPosition.x - speed * Time.deltaTime, 0, 0);
            if (transform.localPosition.x <= -distanceUI)
            {
                isTargetMoving = true;
            }
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x + speed * Time.deltaTime, 0, 0);
            if (transform.localPosition.x >= distanceUI)
            {
                isTargetMoving = false;
            }
        }
    }
    private void UpdateUpDownPosition(float speed)
    {
        // Same scheme on Y, except the false state moves upward.
        if (!isTargetMoving)
        {
            transform.localPosition = new Vector3(0, transform.localPosition.y + speed * Time.deltaTime, 0);
            if (transform.localPosition.y >= distanceUI)
            {
                isTargetMoving = true;
            }
        }
        else
        {
            transform.localPosition = new Vector3(0, transform.localPosition.y - speed * Time.deltaTime, 0);
            if (transform.localPosition.y <= -distanceUI)
            {
                isTargetMoving = false;
            }
        }
    }
    private void UpdateCircularPosition0(float speed)
    {
        // Each circular mode rotates the current point about the origin by speed/360 radians per
        // frame using the 2D rotation formula, with the third axis set to 0. The step is not
        // scaled by Time.deltaTime, so the turning rate follows the frame rate: with speed 2 a
        // step is about 0.0056 rad, about 1131 frames per turn.
        Vector3 center = new Vector3(0, 0, 0);

        float ny = center.y + ((transform.localPosition.y - center.y) * Mathf.Cos(speed / 360) - (transform.localPosition.z - center.z) * Mathf.Sin(speed / 360));
        float nz = center.z + ((transform.localPosition.y - center.y) * Mathf.Sin(speed / 360) + (transform.localPosition.z - center.z) * Mathf.Cos(speed / 360));
        transform.localPosition = new Vector3(0, ny, nz);
    }
    private void UpdateCircularPosition3(float speed)
    {
        Vector3 center = new Vector3(0, 0, 0);

        float nx = center.x + ((transform.localPosition.x - center.x) * Mathf.Cos(speed / 360) - (transform.localPosition.z - center.z) * Mathf.Sin(speed / 360));
        float nz = center.z + ((transform.localPosition.x - center.x) * Mathf.Sin(speed / 360) + (transform.localPosition.z - center.z) * Mathf.Cos(speed / 360));
        transform.localPosition = new Vector3(nx, 0, nz);
    }
    private void UpdateCircularPosition1(float speed)
    {
        Vector3 center = new Vector3(0, 0, 0);

        // The negated angle turns the point the opposite way from UpdateCircularPosition0 in the
        // same plane.
        float ny = center.y + ((transform.localPosition.y - center.y) * Mathf.Cos(-speed / 360) - (transform.localPosition.z - center.z) * Mathf.Sin(-speed / 360));
        float nz = center.z + ((transform.localPosition.y - center.y) * Mathf.Sin(-speed / 360) + (transform.localPosition.z - center.z) * Mathf.Cos(-speed / 360));
        transform.localPosition = new Vector3(0, ny, nz);
    }
    private void UpdateCircularPosition2(float speed)
    {
        Vector3 center = new Vector3(0, 0, 0);

        float nx = center.x + ((transform.localPosition.x - center.x) * Mathf.Cos(-speed / 360) - (transform.localPosition.z - center.z) * Mathf.Sin(-speed / 360));
        float nz = center.z + ((transform.localPosition.x - center.x) * Mathf.Sin(-speed / 360) + (transform.localPosition.z - center.z) * Mathf.Cos(-speed / 360));
        transform.localPosition = new Vector3(nx, 0, nz);
    }
    private void UpdateCircularPosition4(float speed)
    {
        Vector3 center = new Vector3(0, 0, 0);

        float nx = center.x + ((transform.localPosition.x - center.x) * Mathf.Cos(speed / 360) - (transform.localPosition.y - center.y) * Mathf.Sin(speed / 360));
        float ny = center.y + ((transform.localPosition.x - center.x) * Mathf.Sin(speed / 360) + (transform.localPosition.y - center.y) * Mathf.Cos(speed / 360));
        transform.localPosition = new Vector3(nx, ny, 0);
    }
    private void UpdateDistance()
    {
        // Line modes start at the origin; circular modes start at radius distanceUI on an axis
        // inside their plane, since a point at the origin would never move under rotation, and
        // rotation then keeps that radius.
        switch (select)
        {
            case Equal.LeftRight:
                case Equal.UpDown:
                transform.localPosition = new Vector3(0, 0, 0);
                break;
            case Equal.CircularXY_Clockwise:
                case Equal.CircularXY_CounterClockwise:
                case Equal.CircularXZ_Clockwise:
                case Equal.CircularXZ_CounterClockwise:
                transform.localPosition = new Vector3(distanceUI, 0, 0);
                break;
            case Equal.CircularYZ_Clockwise:
                case Equal.CircularYZ_CounterClockwise:
                transform.localPosition = new Vector3(0, 0, distanceUI);
                break;
            default:
                break;
        }
        // Recording the distance stops Update from calling this again until distanceUI or select
        // changes.
        tempDist = distanceUI;
    }
    void UpdateCircularPosition(float speed)
    {
        Vector3 center = new Vector3(0, 0, 0);

        // Negative-angle counterpart of UpdateCircularPosition4 in the XY plane.
        float nx = center.x + ((transform.localPosition.x - center.x) * Mathf.Cos(-speed / 360) - (transform.localPosition.y - center.y) * Mathf.Sin(-speed / 360));
        float ny = center.y + ((transform.localPosition.x - center.x) * Mathf.Sin(-speed / 360) + (transform.localPosition.y - center.y) * Mathf.Cos(-speed / 360));
        transform.localPosition = new Vector3(nx, ny, 0);
    }
}
