/*
 * Spins its own transform about one world axis each frame while spinIt is set, and can snap
 * myTransform to one of several stored Euler angles.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{

    public bool spinIt;
    public float speed = 5;
    public enum Rotation
    {
        X_Axis,
        Y_Axis,
        Z_Axis
    }
    public Rotation rotAxis;
    private Vector3 finalVector;
    [Space(10)]
    public Transform myTransform;
    public Vector3[] presetRotations;
    public bool ResetRotationToNone;
    // Use this for initialization
    void Start()
    {
        if (ResetRotationToNone) spinIt = false;
        // The axis is read only here, so changing rotAxis after Start does not change the spin.
        finalVector = GetVector();
    }

    public void PresetRotations(int rot)
    {
        myTransform.eulerAngles = presetRotations[rot];
    }

    // Update is called once per frame
    void Update()
    {
        Spinner();
    }


    Vector3 GetVector()
    {
        switch (rotAxis)
        {
            case Rotation.X_Axis:
                return Vector3.right;
            case Rotation.Y_Axis:
                return Vector3.up;
            case Rotation.Z_Axis:
                return Vector3.forward;
            default:
                return Vector3.zero;
        }
    }

    void Spinner()
    {
        if (spinIt && gameObject.activeSelf)
        {
            // The negated axis times speed gives degrees per second, so with Y_Axis and speed 5 it
            // turns -5 degrees each second about world up.
            transform.Rotate(-finalVector * speed * Time.deltaTime, Space.World);
        }
    }
}
