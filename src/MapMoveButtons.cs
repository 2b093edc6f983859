/*
 * Clears InitController's shared input-blocked flag whenever this component is disabled.
 */
using Logic;
using UnityEngine;

public class MapMoveButtons : MonoBehaviour
{
    private void OnDisable()
    {
        InitController.Instance.isInputBlocked = false;
    }
}
