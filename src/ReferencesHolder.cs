/*
 * Collects scene references that other code reads through the singleton: spawners, camera, canvas,
 * borders, walls, physics materials, prefabs and pool transforms. Besides plain lookups for walls
 * and the levels parent, it forwards coin changes to NewDataController and saves after every
 * change. Start moves the side borders outside the screen in game scenes and then looks up the
 * main canvas by tag.
 */
using Logic;
using UnityEngine;
using View;

public class ReferencesHolder : Singleton<ReferencesHolder>
{
	[Space(10f)]
	public ShipSpawnerManager shipSpawnerManager;

	public FlyingShipSpawnerManager flyingShipSpawnerManager;

	public ScenarioSpawner scenarioSpawner;

	public EndlessSpawner endlessSpawner;

	[Space(10f)]
	public Camera mainCamera;

	public Canvas mainCanvas;

	public WaterChanger waterChanger;

	public GameObject sceneRoot;

	public GameObject levelsParent;

	public GameObject extraSceneObject;

	[Space(10f)]
	public Transform leftBorder;

	public Transform rightBorder;

	public Transform upperBorder;

	public Transform lowerBorder;

	public BlockWall[] walls;

	public Collider2D groundCollider;

	public PhysicsMaterial2D firstPhysicsMaterial;

	public PhysicsMaterial2D secondPhysicsMaterial;

	public PhysicsMaterial2D thirdPhysicsMaterial;

	/// <summary>
	/// Where swimming stickmen head: swimToTowerPoint toward the tower, swimAwayCannoneersPoint and swimAwayPoint away from it (cannoneers and
	/// the others).
	/// </summary>
	public Transform swimToTowerPoint;

	public Transform swimAwayCannoneersPoint;

	public Transform swimAwayPoint;

	/// <summary>
	/// Where a warrior that got into the tower comes out on top of it.
	/// </summary>
	public Transform mWeaponRef;

	[Space(10f)]
	public GameObject firstPrefab;

	public GameObject secondPrefab;

	public GameObject thirdPrefab;

	public Transform spawnParent;

	public LoadingScreen loadingScreen;

	[Space(10f)]
	public GameObject debugCanvasObj;

	public GameObject oldWater;

	public Collider2D playerCollider;

	public Transform m_towerHolder;

	/// <summary>
	/// Stickmen that fall off their ship are put here.
	/// </summary>
	public Transform m_backgroundPool;

	/// <summary>
	/// GetLevelsRoot, GetLevelsContainer, GetLevelsParent and GetLevelsObject all return
	/// levelsParent, or null when it is unset.
	/// </summary>
	public GameObject GetLevelsRoot()
	{
		if (levelsParent != null)
		{
			return levelsParent;
		}
		return null;
	}

	/// <summary>
	/// Linear search returning the first wall whose wallType matches, or null when none does;
	/// GetWall does the same. A null entry in walls throws when reached.
	/// </summary>
	public BlockWall FindWall(BlockWall.WallType position)
	{
		for (int i = 0; i < walls.Length; i++)
		{
			if (walls[i].wallType == position)
			{
				return walls[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Adds and saves at once, so each call writes the balance; AddCoins behaves the same.
	/// </summary>
	public void AddDebugCoins(int debugCoinsAmount)
	{
		NewDataController.Instance.AddMoney(debugCoinsAmount);
		NewDataController.Instance.SaveMoney();
	}

	public GameObject GetLevelsContainer()
	{
		if (levelsParent != null)
		{
			return levelsParent;
		}
		return null;
	}

	public GameObject GetLevelsParent()
	{
		if (levelsParent != null)
		{
			return levelsParent;
		}
		return null;
	}

	public BlockWall GetWall(BlockWall.WallType position)
	{
		for (int i = 0; i < walls.Length; i++)
		{
			if (walls[i].wallType == position)
			{
				return walls[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Each border gets its screen edge's x, 30 units outside it, and only x changes; their y and z
	/// stay as placed in the scene.
	/// </summary>
	private void PlaceBorders()
	{
		Vector3 position = leftBorder.position;
		position.x = GameExtensions.GetScreenBounds(30f).left;
		leftBorder.position = position;
		Vector3 position2 = rightBorder.position;
		position2.x = GameExtensions.GetScreenBounds(30f).right;
		rightBorder.position = position2;
	}

	public void RemoveDebugCoins(int creditsToRemove)
	{
		// Spends through NewDataController and saves; RemoveCoins is identical.
		NewDataController.Instance.SpendMoney(creditsToRemove);
		NewDataController.Instance.SaveMoney();
	}

	private void Start()
	{
		// Borders move only in game scenes; elsewhere they keep their scene positions.
		if (SELNONO_ScenesLoader.instance.IsGameScene())
		{
			PlaceBorders();
		}
		// Replaces any canvas assigned in the inspector with the one on the object tagged
		// MainCanvas, so that object must exist in the scene.
		mainCanvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
	}

	public void AddCoins(int coins)
	{
		NewDataController.Instance.AddMoney(coins);
		NewDataController.Instance.SaveMoney();
	}

	public void RemoveCoins(int coinsToRemove)
	{
		NewDataController.Instance.SpendMoney(coinsToRemove);
		NewDataController.Instance.SaveMoney();
	}

	public BlockWall FindWallFromSecond(BlockWall.WallType position)
	{
		// Starts at index 1, so the wall in slot 0 is never returned even if it matches.
		for (int i = 1; i < walls.Length; i++)
		{
			if (walls[i].wallType == position)
			{
				return walls[i];
			}
		}
		return null;
	}

	public GameObject GetLevelsObject()
	{
		if (levelsParent != null)
		{
			return levelsParent;
		}
		return null;
	}
}
