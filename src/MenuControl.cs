using Logic;
using UnityEngine;
using View;

/// <summary>
/// The main menu's scenery: the tower with its upgrades and the catapult standing on it, and the
/// equipped shield shown on them while the shop is browsed.
/// </summary>
public class MenuControl : MonoBehaviour
{
    /// <summary>
    /// The main menu this scenery belongs to.
    /// </summary>
    public GUIControl_MainMenu mainMenuControl;

    /// <summary>
    /// The catapult spawned on the menu tower; replaced when another catapult is equipped.
    /// </summary>
    public GameObject menuCatapult;

    /// <summary>
    /// Parent of the menu tower.
    /// </summary>
    public Transform menuTowerParent;

    /// <summary>
    /// Parent of the spike wall upgrade.
    /// </summary>
    public Transform menuSpikeWallParent;

    /// <summary>
    /// Holds one child slot per water mine.
    /// </summary>
    public Transform menuWaterMineSlots;

    public ShopControl shopControl;

    /// <summary>
    /// Catapult prefabs by catapult type, as GlobalLogic.newAddedCatapults in the battle.
    /// </summary>
    public GameObject[] catapultPrefabs;

    /// <summary>
    /// Shield pictures by shield index, shown on the menu tower.
    /// </summary>
    public GameObject[] menuShields = new GameObject[0];

    /// <summary>
    /// The menu shows the bought upgrades on its tower, and the tower the equipped catapult.
    /// </summary>
    private void Start()
    {
        UpgradesControl.Instance.SpawnUpgrades();
    }

    public ShopControl GetShopControl()
    {
        return shopControl;
    }

    /// <summary>
    /// Puts the equipped catapult on the menu tower; the tower must have been spawned first.
    /// </summary>
    public void SpawnMenuCatapult()
    {
        int selectedCatapult = NewDataController.Instance.GetCurrentCatapultType();
        Transform catapultParent = UpgradesControl.Instance.currentTower.towerTopPoint;
        menuCatapult = Instantiate(catapultPrefabs[selectedCatapult], catapultParent.position, Quaternion.identity, catapultParent);
        // As GlobalLogic.SpawnPlayer does: the crew and parts know their catapult, and the tower knows it too.
        CatapultLogic catapult = menuCatapult.GetComponentInChildren<CatapultLogic>();
        catapult.InitCatapultInPool();
        UpgradesControl.Instance.currentTower.SetCatapult(catapult);
        RefreshShield();
    }

    public void ToggleCatapultLogic(bool active)
    {
        menuCatapult.GetComponentInChildren<CatapultLogic>().enabled = active;
    }

    /// <summary>
    /// Shows the equipped shield (none while no shield is equipped) or hides every shield.
    /// </summary>
    public void ActivateMenuShield(bool active)
    {
        int currentShield = NewDataController.Instance.GetCurrentShield();
        for (int i = 0; i < menuShields.Length; i++)
        {
            menuShields[i].SetActive(active && i == currentShield);
        }
    }

    public void RefreshShield()
    {
        ActivateMenuShield(true);
    }

    public void ResetShield()
    {
        ActivateMenuShield(true);
    }

    public void DisableShield()
    {
        ActivateMenuShield(false);
    }
}
