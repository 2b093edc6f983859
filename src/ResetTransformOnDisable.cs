/*
 * Records the object's rotation as Euler angles in Awake and restores it whenever the component is
 * disabled, undoing any rotation applied while it was active.
 */
using UnityEngine;

public class ResetTransformOnDisable : MonoBehaviour
{
    private Vector3 _startEuler;

    private void RestoreEulerAngle()
    {
        transform.eulerAngles = _startEuler;
    }

    private void SaveEulerAngle()
    {
        _startEuler = transform.eulerAngles;
    }

    private void Awake()
    {
        _startEuler = transform.eulerAngles;
    }

    private void OnDisable()
    {
        transform.eulerAngles = _startEuler;
    }
}
