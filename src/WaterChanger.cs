using UnityEngine;

public class WaterChanger : MonoBehaviour
{
    public WaterType qd;

    /// <summary>
    /// Indexed by the integer value of it, so the order here must match the enum values.
    /// </summary>
    [Space(5f)] public GameObject[] qe;

    [HideInInspector] public ZippyWater2D qf;

    public GameObject qg;

    public GameObject qh;

    public void qi()
    {
        qy(WaterType.Wavy);
    }

    public void qj(bool state)
    {
        if (state)
        {
            qg.SetActive(false);
            qh.SetActive(true);
            return;
        }

        qh.SetActive(true);
        qg.SetActive(false);
    }

    public void qk()
    {
        qo(WaterType.Wavy);
    }

    private void Update()
    {
        // Keys are checked in order, so if several are pressed in one frame, C wins.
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
        qd = type;
        if (type == 0)
        {
            qd = WaterType.Poison;
        }
        else
        {
            switch (type)
            {
                case WaterType.Wavy:
                    qd = WaterType.Poison;
                    break;
                case WaterType.Poison:
                    qd = (WaterType)4;
                    break;
            }
        }

        // Activation uses the type passed in, not the remapped qd.
        ActivateWaterSkippingFirst(type);
    }

    public ZippyWater2D qn()
    {
        if (qf == null)
        {
            Debug.LogError("Enemy");
            return null;
        }

        return qf;
    }

    public void qo(WaterType type)
    {
        qd = type;
        if (type == 0)
        {
            qd = WaterType.Wavy;
        }
        else
        {
            switch (type)
            {
                case WaterType.Wavy:
                    qd = WaterType.Wavy;
                    break;
                case (WaterType)8:
                    qd = WaterType.Poison;
                    break;
            }
        }

        ActivateWaterSkippingFirst(type);
    }

    public void qp(bool state)
    {
        if (state)
        {
            qg.SetActive(false);
            qh.SetActive(true);
            return;
        }

        qh.SetActive(false);
        qg.SetActive(false);
    }

    public void ChangeWaterType(WaterType type)
    {
        qd = type;
        switch (type)
        {
            case WaterType.Wavy:
                qd = WaterType.Wavy;
                break;
            case WaterType.Poison:
                qd = WaterType.Poison;
                break;
            case WaterType.Lava:
                qd = WaterType.Lava;
                break;
        }

        ActivateWater(type);
    }

    public void qv()
    {
        qy(WaterType.Wavy);
    }

    /// <summary>
    /// True shows qg and false shows qh, so exactly one of them is active.
    /// </summary>
    public void SwapWater(bool state)
    {
        if (state)
        {
            qg.SetActive(true);
            qh.SetActive(false);
            return;
        }

        qh.SetActive(true);
        qg.SetActive(false);
    }

    private void ActivateWater(WaterType type)
    {
        foreach (var obj in qe)
        {
            obj.SetActive(false);
        }

        // Every entry is switched off first, so only this one stays active. An out-of-range type
        // throws.
        qe[(int)type].SetActive(true);
        qf = qe[(int)type].GetComponent<ZippyWater2D>();
    }

    public void qx(bool state)
    {
        if (state)
        {
            qg.SetActive(true);
            qh.SetActive(false);
            return;
        }

        qh.SetActive(true);
        qg.SetActive(false);
    }

    public void qy(WaterType type)
    {
        qd = type;
        if (type == 0)
        {
            qd = WaterType.Poison;
        }
        else
        {
            switch (type)
            {
                case WaterType.Wavy:
                    qd = WaterType.Poison;
                    break;
                case (WaterType)8:
                    qd = (WaterType)6;
                    break;
            }
        }

        DeactivateWaterSkippingFirst(type);
    }

    public void qz()
    {
        qy(WaterType.Poison);
    }

    public ZippyWater2D GetCurrentWater()
    {
        if (qf == null)
        {
            Debug.LogError("Water is null or something else went terribly wrong");
            return null;
        }

        return qf;
    }

    private void DeactivateWaterSkippingFirst(WaterType type)
    {
        // Starts at 1, so entry 0 keeps its state unless it is the type given.
        for (var i = 1; i < qe.Length; i++)
        {
            qe[i].SetActive(false);
        }

        qe[(int)type].SetActive(false);
        // qf still refers to the water that was just switched off.
        qf = qe[(int)type].GetComponent<ZippyWater2D>();
    }

    public ZippyWater2D rb()
    {
        if (qf == null)
        {
            Debug.LogError("Player");
            return null;
        }

        return qf;
    }

    private void ActivateWaterSkippingFirst(WaterType type)
    {
        // Starts at 1, so entry 0 stays on unless it is the type chosen.
        for (var i = 1; i < qe.Length; i++)
        {
            qe[i].SetActive(false);
        }

        qe[(int)type].SetActive(true);
        qf = qe[(int)type].GetComponent<ZippyWater2D>();
    }

    public void Start()
    {
        // Sets qf at startup; until then the getters log an error and return null.
        ChangeWaterType(WaterType.Wavy);
    }

    public void re(bool state)
    {
        if (state)
        {
            qg.SetActive(true);
            qh.SetActive(false);
            return;
        }

        qh.SetActive(true);
        qg.SetActive(true);
    }
}
