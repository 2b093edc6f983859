using Logic;
using UnityEngine;

public class ShipHealthSystem : MonoBehaviour
{
    public ShipModule[] modules;
    
    private ShipMain _ship;
    public float GetPartHealth(TempDType dt)
    {
        return _ship.m_PlayerData.GetArmour(dt);
    }

    public ShipModule GetModule(ShipModule.ShModType type)
    {
        for (var i = 0; i < modules.Length; i++)
        {
            // Returns the first module of the type, or null if none matches.
            if (modules[i].type == type)
            {
                return modules[i];
            }
        }

        return null;
    }

    private void Awake()
    {
        // Needs a ShipMain on the same object for health queries to work.
        _ship = GetComponent<ShipMain>();
    }
}
