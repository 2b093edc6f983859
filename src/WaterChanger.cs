/*
 * Switches which of several water GameObjects is active by indexing waterObjects with the
 * WaterType's integer value, and keeps the matching ZippyWater2D in activeWater for the getters.
 * Start and the Z, X and C keys go through ChangeWaterType, which turns every water object off
 * before enabling one. ShowWater, HideWater and qm also record a remapped currentWaterType but
 * leave element 0 untouched unless it is the target. A separate set of bool methods toggles the
 * waterFront and waterBack objects.
 */
using UnityEngine;

public class WaterChanger : MonoBehaviour
{
    /// <summary>
    /// Holds the last type recorded by a show, hide or change call; ShowWater, HideWater and qm may
    /// store a value that differs from the object actually toggled.
    /// </summary>
    public WaterType currentWaterType;

    /// <summary>
    /// Indexed by (int)WaterType, so the element order must follow the enum's values; a type beyond
    /// the array length throws IndexOutOfRangeException.
    /// </summary>
    [Space(5f)] public GameObject[] waterObjects;

    /// <summary>
    /// Assigned by each activate or deactivate helper from the target element's ZippyWater2D
    /// component.
    /// </summary>
    [HideInInspector] public ZippyWater2D activeWater;

    public GameObject waterFront;

    public GameObject waterBack;

    public void HideWavyWater()
    {
        HideWater(WaterType.Wavy);
    }

    public void ShowWaterBack(bool state)
    {
        if (state)
        {
            waterFront.SetActive(false);
            waterBack.SetActive(true);
            return;
        }

        waterBack.SetActive(true);
        waterFront.SetActive(false);
    }

    public void ShowWavyWater()
    {
        ShowWater(WaterType.Wavy);
    }

    /// <summary>
    /// Keys pressed in the same frame are handled in Z, X, C order, so the last of them decides the
    /// active water.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            ChangeWaterType(WaterType.Wavy);
        }

        if (Input.GetKeyDown(KeyCode.X))
        {
            ChangeWaterType(WaterType.Poison);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            ChangeWaterType(WaterType.Lava);
        }
    }

    public void qm(WaterType type)
    {
        currentWaterType = type;
        // Comparing with 0 checks the enum's zero value, whatever member that is; otherwise only
        // Wavy and Poison are remapped, and other types are stored as passed.
        if (type == 0)
        {
            currentWaterType = WaterType.Poison;
        }
        else
        {
            switch (type)
            {
                case WaterType.Wavy:
                    currentWaterType = WaterType.Poison;
                    break;
                case WaterType.Poison:
                    currentWaterType = (WaterType)4;
                    break;
            }
        }

        // Activation uses the type passed in, not the remapped currentWaterType.
        ActivateWaterSkippingFirst(type);
    }

    /// <summary>
    /// Returns activeWater, or logs an error and returns null when none is assigned, just as
    /// GetCurrentWater and rb do.
    /// </summary>
    public ZippyWater2D qn()
    {
        if (activeWater == null)
        {
            Debug.LogError("Enemy");
            return null;
        }

        return activeWater;
    }

    public void ShowWater(WaterType type)
    {
        currentWaterType = type;
        // Zero maps to Wavy, Wavy stays Wavy, (WaterType)8 is stored as Poison, and any other type
        // is kept as passed.
        if (type == 0)
        {
            currentWaterType = WaterType.Wavy;
        }
        else
        {
            switch (type)
            {
                case WaterType.Wavy:
                    currentWaterType = WaterType.Wavy;
                    break;
                case (WaterType)8:
                    currentWaterType = WaterType.Poison;
                    break;
            }
        }

        // Unlike ActivateWater, this leaves element 0 in its current state unless type selects it,
        // so it can stay visible beside the chosen water.
        ActivateWaterSkippingFirst(type);
    }

    public void ToggleWaterBack(bool state)
    {
        // True shows only waterBack; false turns both waterFront and waterBack off.
        if (state)
        {
            waterFront.SetActive(false);
            waterBack.SetActive(true);
            return;
        }

        waterBack.SetActive(false);
        waterFront.SetActive(false);
    }

    public void ChangeWaterType(WaterType type)
    {
        // Each switch case assigns the value it matched, so currentWaterType always ends equal to
        // type.
        currentWaterType = type;
        switch (type)
        {
            case WaterType.Wavy:
                currentWaterType = WaterType.Wavy;
                break;
            case WaterType.Poison:
                currentWaterType = WaterType.Poison;
                break;
            case WaterType.Lava:
                currentWaterType = WaterType.Lava;
                break;
        }

        // Uses the helper that disables every element, index 0 included, before enabling the
        // chosen one.
        ActivateWater(type);
    }

    public void qv()
    {
        HideWater(WaterType.Wavy);
    }

    /// <summary>
    /// True shows waterFront and false shows waterBack, so exactly one of them is active.
    /// </summary>
    public void SwapWater(bool state)
    {
        if (state)
        {
            waterFront.SetActive(true);
            waterBack.SetActive(false);
            return;
        }

        waterBack.SetActive(true);
        waterFront.SetActive(false);
    }

    private void ActivateWater(WaterType type)
    {
        // Turning every element off first leaves only the target enabled once the next line runs.
        foreach (var obj in waterObjects)
        {
            obj.SetActive(false);
        }

        waterObjects[(int)type].SetActive(true);
        activeWater = waterObjects[(int)type].GetComponent<ZippyWater2D>();
    }

    /// <summary>
    /// Same effect as SwapWater: true shows only waterFront, false shows only waterBack.
    /// </summary>
    public void qx(bool state)
    {
        if (state)
        {
            waterFront.SetActive(true);
            waterBack.SetActive(false);
            return;
        }

        waterBack.SetActive(true);
        waterFront.SetActive(false);
    }

    public void HideWater(WaterType type)
    {
        currentWaterType = type;
        // Records Poison for zero or Wavy and (WaterType)6 for (WaterType)8; the object hidden is
        // still the one indexed by the original type.
        if (type == 0)
        {
            currentWaterType = WaterType.Poison;
        }
        else
        {
            switch (type)
            {
                case WaterType.Wavy:
                    currentWaterType = WaterType.Poison;
                    break;
                case (WaterType)8:
                    currentWaterType = (WaterType)6;
                    break;
            }
        }

        DeactivateWaterSkippingFirst(type);
    }

    public void HidePoisonWater()
    {
        HideWater(WaterType.Poison);
    }

    public ZippyWater2D GetCurrentWater()
    {
        if (activeWater == null)
        {
            Debug.LogError("Water is null or something else went terribly wrong");
            return null;
        }

        return activeWater;
    }

    private void DeactivateWaterSkippingFirst(WaterType type)
    {
        // Starts at 1, so element 0 keeps its state unless type selects it for the deactivation
        // below.
        for (var i = 1; i < waterObjects.Length; i++)
        {
            waterObjects[i].SetActive(false);
        }

        waterObjects[(int)type].SetActive(false);
        // activeWater still refers to the water that was just switched off.
        activeWater = waterObjects[(int)type].GetComponent<ZippyWater2D>();
    }

    public ZippyWater2D rb()
    {
        if (activeWater == null)
        {
            Debug.LogError("Player");
            return null;
        }

        return activeWater;
    }

    private void ActivateWaterSkippingFirst(WaterType type)
    {
        for (var i = 1; i < waterObjects.Length; i++)
        {
            waterObjects[i].SetActive(false);
        }

        waterObjects[(int)type].SetActive(true);
        activeWater = waterObjects[(int)type].GetComponent<ZippyWater2D>();
    }

    public void Start()
    {
        // Sets activeWater at startup; until then the getters log an error and return null.
        ChangeWaterType(WaterType.Wavy);
    }

    public void re(bool state)
    {
        // True shows only waterFront; false sets both waterBack and waterFront active.
        if (state)
        {
            waterFront.SetActive(true);
            waterBack.SetActive(false);
            return;
        }

        waterBack.SetActive(true);
        waterFront.SetActive(true);
    }
}
