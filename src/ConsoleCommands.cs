/*
 * Debug console cheats: static methods that read user arguments, normalise them into flags,
 * amounts or level numbers, and forward them to the game's singletons (GlobalLogic,
 * NewDataController, LevelManager, ReferencesHolder and others). The static constructor registers
 * the class with the command handler system, and the attribute on a method supplies its console
 * name and help text. Commands that need a running level first call CheckifGameScene and return
 * early elsewhere. Catapult-destroying commands share one pattern: god mode is switched off around
 * the explode call and switched back on afterwards.
 */
using UnityEngine;
using Logic;
using Opencoding.CommandHandlerSystem;
using View;

public class ConsoleCommands : MonoBehaviour
{
	/// <summary>
	/// Tracks whether the debug canvas should be visible; ToggleDebugCanvas flips it and then
	/// applies it, so with the initial true the first call hides the canvas.
	/// </summary>
	static bool showDebugCanvas = true;

	/// <summary>
	/// Runs once before the first use of any static member or the first instance, so command
	/// registration happens on first contact with the type.
	/// </summary>
	static ConsoleCommands()
	{
		showDebugCanvas = true;
		CommandHandlers.RegisterCommandHandlers(typeof(ConsoleCommands));
	}

	/// <summary>
	/// Any nonzero value enables the zippy collider triggers on the current water; only 0 disables
	/// them.
	/// </summary>
	public static void ToggleWaterColliderTriggers(int value)
	{
		bool enabled;
		if (value == 0) {
			enabled = false;
		} else {
			enabled = true;
		}
		
		ReferencesHolder.instance.waterChanger.GetCurrentWater().ToggleZippyColliderTriggers(enabled);
    }
	
	[CommandHandler(Name = "canvas_toggle", Description = "toggle canvas")]
	public static void ToggleMainCanvas(int value)
	{
		// Looks up the canvas by the "MainCanvas" tag and acts on its first child, not on the
		// tagged object itself.
		Transform canvase = GameObject.FindGameObjectWithTag("MainCanvas").transform;
		GameObject mainCanvas = canvase.GetChild(0).gameObject;
		if (mainCanvas != null) {
			if (value == 0) {
				mainCanvas.SetActive(false);
			} else {
				mainCanvas.SetActive(true);
			}
		}
    }
	
	/// <summary>
	/// Explodes the catapult with arguments (0, zero vector, true), unlike DestroyCatapultSilently
	/// which passes false as the last argument.
	/// </summary>
	public static void KillCatapult()
	{
		if (!CheckifGameScene ()) {
			return;
		}

		// Remembers whether god mode was on, so GOD_MODE is put back to 1 only in that case and
		// stays 0 if it was already off.
		bool godMode = false;
		if (InitController.Instance.IsInGodMode()) {
			GameBalance.data.GOD_MODE = 0;
			godMode = true;
		}

		CatapultLogic catapultLogic = GlobalLogic.Instance.m_catapult;
		catapultLogic.ExplodeCatapult (0, Vector3.zero, true);

		if (godMode) {
			GameBalance.data.GOD_MODE = 1;
		}
    }

	[CommandHandler(Name = "can_enemies_shoot", Description = "Toggle enemies shoot 1 - yes, 0 - no")]
	public static void CanEnemiesShoot(int value = 1)
	{
		bool shoot = false;
		if (value == 1) {
			shoot = true;
		}
		if (value == 0) {
			shoot = false;
		}

		GlobalLogic.Instance.shootingEnabled = shoot;
    }

	[CommandHandler(Name = "die", Description = " ### WE MUST BE IN GAME SCENE ### Destroy catapult")]
	public static void DestroyCatapult()
	{
		if (!CheckifGameScene ()) {
			return;
		}
		
		bool godMode = false;
		if (InitController.Instance.IsInGodMode()) {
			GameBalance.data.GOD_MODE = 0;
			godMode = true;
		}
		
		CatapultLogic catapultLogic = GlobalLogic.Instance.m_catapult;
		// Calls the explode-and-die variant with arguments (1, zero vector, false), unlike the
		// plain ExplodeCatapult used by the other two catapult commands.
		catapultLogic.ExplodeCatapultAndDie (1, Vector3.zero, false);
		
		if (godMode) {
			GameBalance.data.GOD_MODE = 1;
		}
    }

	public static void DestroyCatapultSilently()
	{
		if (!CheckifGameScene ()) {
			return;
		}
		
		bool godMode = false;
		if (InitController.Instance.IsInGodMode()) {
			GameBalance.data.GOD_MODE = 0;
			godMode = true;
		}
		
		CatapultLogic catapultLogic = GlobalLogic.Instance.m_catapult;
		catapultLogic.ExplodeCatapult (0, Vector3.zero, false);
		
		if (godMode) {
			GameBalance.data.GOD_MODE = 1;
		}
    }

	public static void TurnAllEnemiesBack()
	{
		GlobalLogic.Instance.TurnAllEnemiesBack();
    }

	[CommandHandler(Name = "kill_All_Spawned_Ships", Description = "Destroy All spawned ships, killAll (includes boss)")]
	public static void DestroyAllShips(bool killAll = true)
	{
		GlobalLogic.Instance.DestroyAllShips(killAll);
    }

	[CommandHandler(Name = "kill_boss_only", Description = "Destroy Spawned Bosses")]
	public static void DestroyBossOnly()
	{
		GlobalLogic.Instance.KillBossOnly();
    }

	public static void KillBoss()
	{
		GlobalLogic.Instance.KillBossOnly();
    }
	
	[CommandHandler(Name = "add_skills", Description = "Add Skills from ingame slots! ( works only ingame )")]
	public static void AddSkills()
	{
		if (!CheckifGameScene ()) {
			return;
		}
		
		// The skill slots are the ingame shop panels at indices 3, 4 and 5.
		IngameShopControls slot1 = IngameShop.Instance.panels [3];
		IngameShopControls slot2 = IngameShop.Instance.panels [4];
		IngameShopControls slot3 = IngameShop.Instance.panels [5];
		
		// Buys from each slot up to 100 times; activeSelf is checked on every pass, so a slot
		// whose panel becomes inactive after a purchase is skipped for the remaining passes.
		for (int i = 0; i < 100; i++) {
			if (slot1.gameObject.activeSelf) {
				slot1.BuySkill ();
			}
			
			if (slot2.gameObject.activeSelf) {
				slot2.BuySkill ();
			}
			
			if (slot3.gameObject.activeSelf) {
				slot3.BuySkill ();
			}
		}
    }

	public static void ToggleBossSpawning(bool value = true)
	{
		GlobalLogic.Instance.SetBossCanGoUp(value);
    }

	public static void ToggleSpawning(int value = 1)
	{
		// Starts as true, so values other than 0 and 1 (for example 5) enable spawning, while
		// CanEnemiesShoot disables shooting for such values.
		bool enabled = true;
		if (value == 0) {
			enabled = false;
		}
		if (value == 1) {
			enabled = true;
		}

		GlobalLogic.Instance.SetSpawningEnabled(enabled);
    }
	
	[CommandHandler(Name = "toggle_enemies", Description = "toggle water ship enemies")]
	public  static void ToggleWaterShipEnemies(int value)
	{
		bool spawn ;
		if (value == 0) {
			spawn = false;
		} else {
			spawn = true;
		}

		// Reaches the enemy toggle through the ZippyWaterExtentions component on the current water
		// object.
		ReferencesHolder.instance.waterChanger.GetCurrentWater ().GetComponent<ZippyWaterExtentions> ().ToggleEnemies (spawn);
    }
	
	[CommandHandler(Name = "spend_coins", Description = "Spend coins [ amount coins ]")]
	public static void SpendMoney(float amountOfCoins = 0)
	{
		float currentCoinsAmount = NewDataController.Instance.GetMoney ();
		// A zero or negative amount means spend everything. With 500 coins held: 0 spends 500, 800
		// is capped to 500, 200 spends 200.
		if (amountOfCoins <= 0) {
			amountOfCoins = currentCoinsAmount;
		}
		
		if (amountOfCoins >= currentCoinsAmount) {
			amountOfCoins = currentCoinsAmount;
		}
		
		// Money is saved and logged only when SpendMoney reports success.
		if (NewDataController.Instance.SpendMoney (amountOfCoins)) {
			NewDataController.Instance.SaveMoney();
			Debug.Log("########## Cheat Spend: " + amountOfCoins + " coins #######");
		}
    }

	public static void SpendCoins(float amountOfCoins = 0)
	{
		float currentCoinsAmount = NewDataController.Instance.GetMoney ();
		if (amountOfCoins <= 1809f) {
			amountOfCoins = currentCoinsAmount;
		}
		
		if (amountOfCoins >= currentCoinsAmount) {
			amountOfCoins = currentCoinsAmount;
		}
		
		if (NewDataController.Instance.SpendMoney (amountOfCoins)) {
			NewDataController.Instance.SaveMoney();
			Debug.Log("WaterMine" + amountOfCoins + "Tutorial_Level");
		}
    }

	[CommandHandler(Name = "kill_spikeWall", Description = " ### WE MUST BE IN GAME SCENE ### Kill spike wall")]
	public static void Kill_spikeWall()
	{
		if (!CheckifGameScene ()) {
			return;
		}
		
		UpgradeSpikeWall spikeWall = UpgradesControl.Instance.currentSpikeWall;
		
		// Applies 100000 damage once, only when a spike wall exists and is not already marked
		// destroyed.
		if (spikeWall != null) {
			if (!spikeWall.m_isDestroyed) {
				spikeWall.ReduceHealth (100000);
			}
		}
    }
	
	[CommandHandler(Name = "god", Description = "Toggle God Mode")]
	public static void GodMode()
	{
		GameBalance.ToggleGodMode ();
    }
	
	[CommandHandler(Name = "add_coins", Description = "Add game coins")]
	public static void AddCoins(int amountOfCoins = 0)
	{
		// Zero, which is also the default, is replaced by 100000 coins; any other value, including
		// a negative one, is passed on unchanged.
		if (amountOfCoins == 0) {
			amountOfCoins = 100000;
		}
		
		NewDataController.Instance.AddMoney(amountOfCoins);
		NewDataController.Instance.SaveMoney();
    }
	
	[CommandHandler(Name = "ads_bought_delete", Description = "Delete ads buyght ")]
	public static void DeleteBouughtAds()
	{
		Unity_PurchaiseIAP.Instance.DeleteBoughtAds();
    }
	
	[CommandHandler(Name = "reset_daily_rewards", Description = "Resets daily Reward system")]
	public static void ResetDaily()
	{
		DailyRewardsManager.Instance.ResetDaily();
    }
	
	[CommandHandler(Name = "win", Description = "Finish current level")]
	public static void FinishCurrentLevel(int killAll = 0)
	{
		if (!CheckifGameScene()) {
			return;
		}

		// Only the exact value 1 kills everyone; the default 0 and every other value pass false to
		// DestroyAllShips.
		bool killEveryone = (killAll == 1);
		GlobalLogic.Instance.DestroyAllShips (killEveryone);

		if (LevelManager.Instance.levelModeActive) {
			// Stops every coroutine on scenarioSpawner before LevelPassed runs, so none of them keeps
			// running alongside the pass.
			ReferencesHolder.instance.scenarioSpawner.StopAllCoroutines ();
			ReferencesHolder.instance.scenarioSpawner.LevelPassed (false, false);
		}
    }
	
	[CommandHandler(Name = "set_daily_rewards_day", Description = "day 1 - maxDays, _timeTowaitInSeconds: time in seconds  ")]
	public static void SetDailyRewardsCurrentDay(int day, float _timeTowaitInSeconds = 0)
	{
		// The day and wait time are always stored; the dialog opens only if a GUIControl_MainMenu
		// is in the scene, so elsewhere the change shows up later.
		DailyRewardsManager.Instance.SetCurrentDayCheat (day, _timeTowaitInSeconds);
		GUIControl_MainMenu mainMenu = FindObjectOfType<GUIControl_MainMenu>();
		if (mainMenu != null) {
			mainMenu.OpenDailyRewardsDialog();
		}
	}


	[CommandHandler(Name = "toggle_catapult", Description = "toggle catapult logic ( 1 - On, 0 - Offc")]
	public static void ToggleCatapultLogic(int value = 1)
	{
		bool value1;
		// Any nonzero value enables the CatapultLogic component, and 0 disables it.
		if (value == 0) {
			value1 = false;
		} else {
			value1 = true;
		}
		
		CatapultLogic myCatapult = FindObjectOfType<CatapultLogic>();
		if (myCatapult != null) {
			myCatapult.enabled = value1;
		} else {
			Debug.LogError("There is no catapult logic in the scene");
		}
    }

	[CommandHandler(Name = "kill_tower_critPart", Description = "Destroy one Critical Tower Part")]
	public static void DestroyTowerCriticalPart()
	{
		TowerLogic towerLogic = UpgradesControl.Instance.currentTower;
		towerLogic.DestroyCriticalPartCheat ();
    }
	
	[CommandHandler(Name = "water_collidersToggle", Description = "Toggle Water colliders (0/1)")]
	public static void ToggleWaterColliders(int value)
	{
		bool enabled;
		if (value == 0) {
			enabled = false;
		} else {
			enabled = true;
		}

		ReferencesHolder.instance.waterChanger.GetCurrentWater().ToggleZippyColliderTriggers(enabled);
    }

	[CommandHandler(Name = "toggle_debug_canvas", Description = "Toggles ingame debug canvas")]
	public static void ToggleDebugCanvas()
	{
		if (!CheckifGameScene ()) {
			return;
		}
		
		// Flips the stored flag first and then applies it, so the flag and the canvas object stay
		// in step as long as nothing else changes the canvas.
		showDebugCanvas = !showDebugCanvas;
		ReferencesHolder.instance.debugCanvasObj.SetActive(showDebugCanvas);
    }
	
	[CommandHandler(Name = "fps_toggle", Description = "Toggles fps display")]
	public static void ToggleFps()
	{
		FPSScript fpsComponent = FindObjectOfType<FPSScript>();
		// Both the controller's FPS state and the component are toggled, and only when an
		// FPSScript exists in the scene, so the two switch together.
		if (fpsComponent != null) {
			InitController.Instance.ToggleFps();
			fpsComponent.ToggleFps();
		}
    }
	
	[CommandHandler(Name = "set_currentLevel", Description = "Set Current Level -  ### DO NOT USE THE CHEAT IN THE CAMPAIGN ( MAP ) MENU###")]
	public static void SetCurrentLevel(int lastlevel)
	{
		MapLevel[] levels = LevelManager.Instance.levels;
		// Clamps the level to the range 1 to levels.Length. With 10 levels: 0 or -3 become 1, 9
		// and 10 stay as they are, 15 becomes 10.
		if (lastlevel <= 0) {
			lastlevel = 1;
		}
		
		if (lastlevel > levels.Length - 1) {
			lastlevel = levels.Length;
		}
		
		// Clears stored level progress before marking levels up to lastlevel as passed, then sets
		// the max reached level and the current level to the same number.
		LevelManager.Instance.DeleteAllLevels ();
		LevelManager.SetAllLevelsToPassed (lastlevel);
		LevelManager.SetMaxReachedLevel (lastlevel);
		LevelManager.Instance.SetCurrentLevel (lastlevel);
    }
	
	[CommandHandler(Name = "kill_unparented_stickmans", Description = "Kill all unparented stickmans")]
	public static void KillUnparentedStickmans()
	{
		GlobalLogic.Instance.KillUnparentedStickmans();
    }
	
	/// <summary>
	/// Same clamping and reset as SetCurrentLevel, but finishes through SetCurrentLevelMapMenu; it
	/// has no command attribute.
	/// </summary>
	public static void SetCurrentLevelMapMenu(int lastlevel)
	{
		MapLevel[] levels = LevelManager.Instance.levels;
		if (lastlevel <= 0) {
			lastlevel = 1;
		}
		
		if (lastlevel > levels.Length - 1) {
			lastlevel = levels.Length;
		}
		
		LevelManager.Instance.DeleteAllLevels ();
		LevelManager.SetAllLevelsToPassed (lastlevel);
		LevelManager.SetMaxReachedLevel (lastlevel);
		LevelManager.Instance.SetCurrentLevelMapMenu (lastlevel);
    }
	
	[CommandHandler(Name = "catapult_SwapeFactor", Description = "Change catapult swipe factor")]
	public static void ChangeCatapultSwipeFactor(float swipeFactor = 1)
	{
		// Does nothing when no CatapultLogic is in the scene.
		CatapultLogic catapultLogic = FindObjectOfType<CatapultLogic>();
		if (catapultLogic != null) {
			catapultLogic.ChangeSwipeFactor(swipeFactor);
		}
    }

	[CommandHandler(Name = "water_toggle", Description = "Toggle Water gameobject (0/1)")]
	public static void ToggleWater(int value)
	{
		// The current water and the old water are always set to opposite states: 1 shows the
		// current water, 0 shows the old water.
		bool isActive = (value == 0) ? false : true;
		
		ReferencesHolder.instance.waterChanger.GetCurrentWater().gameObject.SetActive(isActive);
		ReferencesHolder.instance.oldWater.SetActive(!isActive);
    }

	public static void ToggleOldWater(int value)
	{
		// Mapping is the reverse of ToggleWater: 0 shows the current water and 1 shows the old
		// water.
		bool isActive = (value == 0);
		
		ReferencesHolder.instance.waterChanger.GetCurrentWater().gameObject.SetActive(isActive);
		ReferencesHolder.instance.oldWater.SetActive(!isActive);
    }
	
	[CommandHandler(Name = "popup_Error", Description = "Popup error test ")]
	public static void PopupErrorTest()
	{
		// Opens the error popup with fixed text, so the popup can be checked without a real error.
		PopupMenuManager.Instance.OpenErrorPopup ("Error", "Test error description");
    }

	public static void PopupPurchaseTest()
	{
		PopupMenuManager.Instance.OpenPopup ("Catapult", "<------------ Мы приобрели 15000 золотых монет ------------->", PopupMenuManager.Instance.CloseCurrentPopup);
    }
	
	private static bool CheckifGameScene()
	{
		// Used as a guard by the commands that need a running level; it returns false and logs a
		// warning in every scene other than GameScene.
		if (SELNONO_ScenesLoader.instance.currentScene == SELNONO_ScenesLoader.SceneEnum.GameScene) {
			return true;
		} else {
			Debug.LogWarning("You must be in 'Game Scene' to use this cheat!");
			return false;
		}
	}
}
