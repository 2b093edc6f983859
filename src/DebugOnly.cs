using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Logic;

/**
 * Any script that can interface with normal game operations should technically be put under a DEBUG flag only (macros), however it just causes too much clutter - better to keep them here in one place
 */
public class DebugOnly : MonoBehaviour {

	public ShipSpawnerManager ShipSpawnManager; 
	public FlyingShipSpawnerManager FlyingShipSpawnManager; 

	public InputField FlyingShipsMaxEnemiesField; 
	public InputField MaxEnemiesField; 

	public GameObject currentPanel;

	public Button[] debugButtons;

	/// <summary>
	/// int.Parse throws on empty or non-numeric text, so the limit is left unchanged when the field
	/// holds anything but a whole number.
	/// </summary>
	public void SetWaterSpawnerMaxEnemies() {
		int e = int.Parse(MaxEnemiesField.text);
		ShipSpawnManager.shipSpawnPeak = e;
	}

	public void SetFlyingSpawnerMaxEnemies() {
		int e = int.Parse(FlyingShipsMaxEnemiesField.text);
		FlyingShipSpawnManager.shipsAllowedOnScreen = e;
	}


	public void ClearEditorConsole() {
	}


	void Start() {
		// Buttons are gathered before any are hidden, so a later call can still reach buttons that
		// are inactive.
		debugButtons = currentPanel.GetComponentsInChildren<Button>();

		// Either check alone hides the buttons; nothing here shows them again.
		if(GameBalance.isDebugMode == false) {
			updateDebugButtonCanvases(false);
		}

		if(GlobalLogic.Instance.m_isBossLevel == true) {
			updateDebugButtonCanvases(false);
		}
	}

	private void updateDebugButtonCanvases(bool state) {
		foreach (Button go in debugButtons) {
			go.gameObject.SetActive(state);
		}
	}
}
