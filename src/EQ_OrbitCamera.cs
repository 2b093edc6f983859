/*
 * Orbits the camera around target: each LateUpdate reads mouse input into a pitch, a yaw and a
 * desired distance, turns them into a goal point around the target, then eases the camera toward
 * that point and aims it at the target. Start must run first, because it measures the starting
 * distance that Reset and the zoom range rely on.
 */
using UnityEngine;

public class EQ_OrbitCamera : MonoBehaviour
{
    public Transform target;                // desired target for the camera to orbit around
    public float distance = 10.0f;          // distance to that target
    public float xDistortionMin = 5f;       // minimum distance
    public float xDistortionMax = 15f;      // maximum distance

    public float xSpeed = 5f;               // speed at which chnages horizontally
    public float ySpeed = 5f;               // speed at which camaera changes vertically
    public float mouseWheel = 5f;           // speed at which mouse wheel controls distance

    public float yMinLimit = 15f;           // minimum vertical limit
    public float yMaxLimit = 70f;           // maximum vertical limit

    public float distanceSmoothing = 0.025f;
    Vector3 position = Vector3.zero;
    public float xSmooth = 0.05f;
    public float ySmooth = 0.1f;
    Vector3 correctPosition = Vector3.zero;

    float startDistance;
    float desiredDistance;

    /// <summary>
    /// xTemp is the pitch and y the yaw, both in degrees and passed to Quaternion.Euler; the vel
    /// fields carry SmoothDamp velocities from frame to frame.
    /// </summary>
    float xTemp = 0, y = 0, velDistance = 0, velX = 0, velY = 0, velZ = 0;

    void Start()
    {
        distance = Vector3.Distance(target.transform.position, gameObject.transform.position);
        // Widening the maximum keeps the first scroll clamp from pulling a far-placed camera in to
        // xDistortionMax.
        if (distance > xDistortionMax)
            xDistortionMax = distance;
        startDistance = distance;
        Reset();
    }
    void Reset()
    {
        y = 0;
        xTemp = 0;
        distance = startDistance;
        desiredDistance = distance;
    }
    void Update()
    {
    }
    void LateUpdate()
    {
        if (target == null)
            return;

        Test0();
        Orbit();
        SmoothDampPosition();
    }
    void Orbit()
    {
        distance = Mathf.SmoothDamp(distance, desiredDistance, ref velDistance, distanceSmoothing);
        correctPosition = distanceRotation(xTemp, y, distance);
    }
    Vector3 distanceRotation(float X, float Y, float D)
    {
        // The offset points back along -Z, so with X=0, Y=0, D=10 the goal is target + (0,0,-10);
        // the rotation then tilts it by X and turns it by Y.
        Vector3 vectorDistance = new Vector3(0, 0, -D);
        Quaternion rotation = Quaternion.Euler(X, Y, 0);
        return target.position + rotation * vectorDistance;
    }
    void Test0()
    {
        float scrollThreshold = 0.01f;
        if (Input.GetMouseButton(0))
        {
            y += Input.GetAxis("Mouse X") * xSpeed;
            xTemp -= Input.GetAxis("Mouse Y") * ySpeed;
        }

        xTemp = ClampAngle(xTemp, yMinLimit, yMaxLimit);

        // Small scroll values are ignored; otherwise the target is measured from the current
        // smoothed distance, so a positive scroll brings the camera closer, kept within
        // xDistortionMin..xDistortionMax.
        if (Input.GetAxis("Mouse ScrollWheel") < -scrollThreshold || Input.GetAxis("Mouse ScrollWheel") > scrollThreshold)
            desiredDistance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * mouseWheel, xDistortionMin, xDistortionMax);
    }
    void SmoothDampPosition()
    {
        // x and z share xSmooth while height uses ySmooth, so vertical motion can lag differently.
        float xTemp = Mathf.SmoothDamp(position.x, correctPosition.x, ref velX, xSmooth);
        float y = Mathf.SmoothDamp(position.y, correctPosition.y, ref velY, ySmooth);
        float z = Mathf.SmoothDamp(position.z, correctPosition.z, ref velZ, xSmooth);
        position = new Vector3(xTemp, y, z);
        transform.position = position;
        transform.LookAt(target);
    }
    float ClampAngle(float angle, float min, float max)
    {
        // Only values beyond ±360 are folded back before clamping: 400 becomes 40 and stays within
        // 15..70, while -20 is clamped up to 15.
        while (angle < -360f || angle > 360f)
        {
            if (angle < -360f)
                angle += 360f;
            if (angle > 360f)
                angle -= 360f;
        }

        return Mathf.Clamp(angle, min, max);
    }
}
