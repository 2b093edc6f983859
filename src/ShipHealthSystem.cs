/*
 * Finds a ship module by part type, returning the first match in array order, or null if none
 * matches. It also caches ShipMain in Awake.
 */
using Logic;
using UnityEngine;

public class ShipHealthSystem : MonoBehaviour
{
    public ShipModule[] modules;
    
    private ShipMain _ship;

    public ShipModule GetModule(ShipModule.ModulePart type)
    {
        for (var i = 0; i < modules.Length; i++)
        {
            if (modules[i].Part == type)
            {
                return modules[i];
            }
        }

        return null;
    }

    private void Awake()
    {
        _ship = GetComponent<ShipMain>();
    }
}
