/*
 * Swaps a furled sail mesh for a cloth sail. On the first activation it hides the mesh, shows the
 * collider's parent, plays the sail-down sound and sets both flags. Later activations do nothing.
 */
using Logic;
using UnityEngine;

public class SailSwapScr : MonoBehaviour
{
    public GameObject sailCollider;
    public GameObject sailMesh;
    
    public bool isSail;
    // Set when the sail comes down; the flying ship reads and clears it.
    [HideInInspector] public bool collectedSail;
    
    private Cloth parusCloth;

    public Cloth GetCloth()
    {
        if (parusCloth != null)
            return parusCloth;
        return null;
    }
    public void ActivateClothSail()
    {
        if (sailMesh != null && sailCollider != null)
        {
            if (isSail)
                return;
            SpawnSail();
        }
    }

    private void Awake()
    {
        // Caches the Cloth in Awake, so sailCollider must be assigned before Awake runs.
        parusCloth = sailCollider.GetComponent<Cloth>();
    }
    private void SpawnSail()
    {
        if (sailMesh != null && sailCollider != null)
        {
            isSail = true;
            collectedSail = true;
            sailMesh.SetActive(false);
            sailCollider.transform.parent.gameObject.SetActive(true);
            SoundMgr.Instance.SailDown();
        }
    }
}
