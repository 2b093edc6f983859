/*
 * Opens a whirlpool in the current water body, then closes and removes it after a timed span.
 * Start gathers the water body, hand mode and screen bound, then places the whirlpool and opens a
 * gap in the water colliders. After a 0.75 s delay, Update widens the trigger collider each frame;
 * once it reaches newEdgeSizeDefault + extraLength, the open countdown starts. While the whirlpool
 * is open, touching water is pushed down, entering ships are captured, and their critical parts
 * are worn away. When the countdown ends, CloseWhirlpool tweens the colliders back, eases
 * waterDownStrength to endWaterDownStrength and then destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterWhirlpool : SkillsMain
{
	public BoxCollider2D myWhirlpoolCollider;

	public PolygonCollider2D myPetalCollider;

	[SerializeField]
	public float whirlpoolDuration = 3f;

	[SerializeField]
	public float screenOffset;

	[SerializeField]
	public float sideAddenumWidth = 1f;

	[SerializeField]
	public float waterWidthOffset = 1f;

	[SerializeField]
	public float extraLength = 1f;

	[SerializeField]
	public float waterPushDown = 0.01f;

	[SerializeField]
	public float waterDownStrength = 3f;

	[SerializeField]
	public float endWaterDownStrength;

	[Space(15f)]
	[SerializeField]
	public float newEdgeSizeDefault;

	[Space(15f)]
	[SerializeField]
	public GameObject holeSpinner;

	[Space(15f)]
	[SerializeField]
	public float downWaterLevel = 1f;

	[SerializeField]
	public float spawnTime = 1.7f;

	[SerializeField]
	public float swapEffectTimer = 2.5f;

	[SerializeField]
	public float hideEffectTimer = 1.5f;

	/// <summary>
	/// Width the trigger collider reached on the last growth step.
	/// </summary>
	private float newEdgeSize;

	[SerializeField]
	public float effectScale;

	[Space(15f)]
	public bool hasWhirlpool;

	public bool isWhirlpoolActive;

	/// <summary>
	/// Set once growth finishes; gates the countdown and the part damage in Update.
	/// </summary>
	private bool isWhirlpoolOpen;

	/// <summary>
	/// Despite the name, this holds the seconds left before the whirlpool closes, counted down in
	/// Update.
	/// </summary>
	private float destructionRate;

	[SerializeField]
	public List<ZippyWater2DCollider> currentWater = new List<ZippyWater2DCollider>();

	[Space(15f)]
	[SerializeField]
	public float effectTiming;

	[SerializeField]
	public float effectRelocatingTiming = 2.5f;

	[SerializeField]
	public float widthGrowSpeed = 0.15f;

	[Space(15f)]
	[SerializeField]
	public List<ShipMain> currentShips = new List<ShipMain>();

	private RectTransform maxXY_RT;

	private ZippyWater2D currentWaterBody;

	private Vector3 myMaxXYPos;

	private float widthSizeLeft;

	private float widthSizeRight;

	private float medianPoint;

	[SerializeField]
	public int partsDestructionRate = 3;

	[SerializeField]
	public float destructionTickRate;

	[SerializeField]
	public float destructionTickBaseRate = 10f;

	[SerializeField]
	public float destructionTickMultiplier = 1.75f;

	/// <summary>
	/// Critical parts of captured ships, kept without duplicates and damaged every frame while the
	/// whirlpool is open.
	/// </summary>
	public List<ShipScrap> newPartsTouchingWater;

	private bool destroyParts;

	private ControlHandednessMode myHandEnum;

	private void FixedUpdate()
	{
		if (currentWater.Count > 0)
		{
			for (int i = 0; i < currentWater.Count; i++)
			{
				// The strength is negated so the water is forced downward; the value can change
				// while CloseWhirlpool eases it out.
				currentWater[i].ForceDownWater(waterPushDown, 0f - waterDownStrength);
				currentWater[i].ToggleWaterHole(true);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.CompareTag("WaterTrigger"))
		{
			ZippyWater2DCollider item = col.gameObject.GetComponent<ZippyWater2DCollider>();
			// Entering the same trigger twice would otherwise list one water collider twice and
			// push it twice per step.
			if (!currentWater.Contains(item))
			{
				currentWater.Add(item);
			}
		}
		// Runs for every collider; SlowDownShipsSpeed does its own tag filtering.
		SlowDownShipsSpeed(col);
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.CompareTag("WaterTrigger"))
		{
			ZippyWater2DCollider item = col.gameObject.GetComponent<ZippyWater2DCollider>();
			if (currentWater.Contains(item))
			{
				currentWater.Remove(item);
			}
		}
	}

	private void SlowDownShipsSpeed(Collider2D col)
	{
		// hasWhirlpool is cleared in RestoreWaterColliders, so ships entering during the closing
		// tweens are not captured.
		if (!hasWhirlpool)
		{
			return;
		}
		if (!col.gameObject.CompareTag("WaterShip"))
		{
			return;
		}
		ShipMain component = col.gameObject.GetComponent<ShipMain>();
		// The isInWhirlpool check keeps a ship from being added to currentShips more than once,
		// since Add does not test for duplicates.
		if (!(component != null) || component.IsWaterSorterShip || component.isInWhirlpool)
		{
			return;
		}
		currentShips.Add(component);
		component._movementController.StopShipMoving();
		component.wasInWhirlpool = true;
		component.isInWhirlpool = true;
		// Ships numbered 3 or more only get heavy angular drag; smaller ones get 1.25 more gravity
		// and low drag.
		if (component.ShipNumber >= 3)
		{
			component._shipObjectBody.angularDrag = 5f;
		}
		else
		{
			component._shipObjectBody.gravityScale += 1.25f;
			component._shipObjectBody.angularDrag = 0.1f;
			component._shipObjectBody.drag = 0.5f;
		}
		AssignShipScraps(component);
	}

	private void RestoreShipsSpeed()
	{
		if (currentShips.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < currentShips.Count; i++)
		{
			// Destroyed ships, ships already released and ships that are drowning are left as they
			// are.
			if (!(currentShips[i] != null) || !currentShips[i].isInWhirlpool || currentShips[i]._drownShip.isDrowning)
			{
				continue;
			}
			currentShips[i].isInWhirlpool = false;
			if (!currentShips[i]._movementController.canDestoySafe)
			{
				currentShips[i]._movementController.isStationary = false;
			}
			// Gravity is reset to 1 outright rather than having the added 1.25 removed.
			currentShips[i]._shipObjectBody.gravityScale = 1f;
			currentShips[i]._shipObjectBody.angularDrag = 0.075f;
		}
	}

	public void AddMultiKillGoldForSmallerShips(bool hasWhirlpool, ShipMain ship)
	{
		if (hasWhirlpool)
		{
			KillShip(ship);
		}
	}

	private void AssignShipScraps(ShipMain _myShip)
	{
		if (!(_myShip != null))
		{
			return;
		}
		int devLevel = _myShip._movementController.blocksCountToSet;
		// With partsDestructionRate 3, a ship whose blocksCountToSet is 2 takes no part damage.
		if (devLevel < partsDestructionRate)
		{
			return;
		}
		ShipModule module = _myShip.GetModule(ShipModule.ModulePart.Center);
		List<ShipScrap> item = module.GetCriticalParts();
		GameExtensions.AddRangeUnique(newPartsTouchingWater, item);
		// Starts the per-frame damage in Update; it is never turned off again.
		destroyParts = true;
	}

	private void RemoveShipScraps(List<ShipScrap> _myScrap, float destructionRate)
	{
		if (_myScrap.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < _myScrap.Count; i++)
		{
			if (!(_myScrap[i] != null))
			{
				continue;
			}
			// destructionRate here is the per-frame amount, destructionTickRate * deltaTime, not
			// the countdown field.
			_myScrap[i].module.PartsDestructionOverTime(_myScrap[i], destructionRate);
			if (_myScrap[i].died)
			{
				// The collider is turned off before KillShip is called, so the ship stops
				// triggering contacts.
				_myScrap[i].shipMain.GetComponent<Collider2D>().enabled = false;
				KillShip(_myScrap[i].shipMain);
			}
			if (_myScrap[i].shipMain.ThisShipCategory == ShipMain.ShipCategory.Submarine && _myScrap[i].shipMain.ShipNumber >= partsDestructionRate)
			{
				_myScrap[i].shipMain._shipObjectBody.isKinematic = false;
			}
		}
	}

	/// <summary>
	/// Setter for the tween in CloseWhirlpool; FixedUpdate picks up each new value on its next
	/// step.
	/// </summary>
	private void UpdateWaterDownStrength(float _newStrength)
	{
		waterDownStrength = _newStrength;
	}

	private void Update()
	{
		if (isWhirlpoolOpen)
		{
			destructionRate -= Time.deltaTime;
			// In the frame the countdown reaches zero, the part damage below still runs once.
			if (destructionRate <= 0f)
			{
				isWhirlpoolOpen = false;
				CloseWhirlpool();
			}
			if (destroyParts)
			{
				RemoveShipScraps(newPartsTouchingWater, destructionTickRate * Time.deltaTime);
			}
		}
		// Runs every frame but only acts while isWhirlpoolActive is set.
		IncreaseWhirlpoolWidth();
	}

	private void Start()
	{
		currentWaterBody = Singleton<ReferencesHolder>.instance.waterChanger.GetCurrentWater();
		myHandEnum = Logic.NewDataController.Instance.GetControlHand();
		maxXY_RT = effectArea.transform.GetChild(0).GetComponent<RectTransform>();
		// Must follow GetControlHand, and must run before SetUpWhirlpool, which clamps against
		// myMaxXYPos.
		CalculateMaxXYPosition();
		destructionRate = CalculateDestructionRate();
		newPartsTouchingWater = new List<ShipScrap>();
		destructionTickRate = CheckDestructionRateMax();
		SetUpWhirlpool();
		// Runs after SetUpWhirlpool because it uses the new transform position and
		// newEdgeSizeDefault.
		SpawnWaterWhirlpool();
	}

	private void SetUpWhirlpool()
	{
		hasWhirlpool = true;
		// Left and right edges of the effect area's first child, converted to world x.
		Vector3 vector = maxXY_RT.TransformPoint(new Vector3(maxXY_RT.rect.xMin, 0f, 0f));
		Vector3 vector2 = maxXY_RT.TransformPoint(new Vector3(maxXY_RT.rect.xMax, 0f, 0f));
		widthSizeLeft = vector.x;
		widthSizeRight = vector2.x;
		float num = widthSizeRight - widthSizeLeft;
		// Target gap width. For example, edges at -2 and 6 with screenOffset 1 give 7.
		num -= screenOffset;
		newEdgeSizeDefault = num;
		// Clamping example: with the water body at x 0, left becomes 1 and right 7. If
		// myMaxXYPos.x is 6, the second check moves them to -1 and 5, so the median is 2.
		if (widthSizeLeft <= currentWaterBody.transform.position.x)
		{
			widthSizeLeft = currentWaterBody.transform.position.x + sideAddenumWidth;
			widthSizeRight = currentWaterBody.transform.position.x + num;
		}
		if (widthSizeRight >= myMaxXYPos.x)
		{
			widthSizeLeft = myMaxXYPos.x - num;
			widthSizeRight = myMaxXYPos.x - waterWidthOffset;
		}
		float num2 = widthSizeRight - widthSizeLeft;
		medianPoint = widthSizeLeft + num2 / 2f;
		// The whirlpool sits at the water body's origin height.
		Vector3 vector3 = new Vector3(medianPoint, currentWaterBody.transform.position.y, 0f);
		base.transform.position = vector3;
		PresentWhirlpool();
		Logic.SoundMgr.Instance.StartWhirlpoolMain();
		// The trigger starts 2 units wide; IncreaseWhirlpoolWidth grows it once the delay has set
		// isWhirlpoolActive.
		myWhirlpoolCollider.size = new Vector2(2f, myWhirlpoolCollider.size.y);
		this.RunDelayed(delegate
		{
			isWhirlpoolActive = true;
		}, 0.75f);
	}

	private void CloseWhirlpool()
	{
		RestoreWaterColliders();
		UpgradesControl.Instance.SetWaterMinesDrag(3f);
		UpgradesControl.Instance.EnableWaterMines(effectTiming + 0.1f);
		RestoreShipsSpeed();
		Logic.SoundMgr.Instance.StopWhirlpoolMain();
		Logic.SoundMgr.Instance.WhirlpoolClose();
		HideWhirlpool();
		// DestroyWhirlpool runs only when this tween completes, after effectTiming seconds.
		Singleton<TweenUtilities>.instance.LerpValue(this, UpdateWaterDownStrength, waterDownStrength, endWaterDownStrength, effectTiming, DestroyWhirlpool);
	}

	private void RestoreWaterColliders()
	{
		hasWhirlpool = false;
		currentWaterBody.col.enabled = true;
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float value)
		{
			// Raises the main collider from -10 back to the offset stored in positions[0].
			currentWaterBody.col.offset = new Vector2(currentWaterBody.col.offset.x, value);
		}, -10f, currentWaterBody.positions[0].offset.y, effectTiming, delegate
		{
			currentWaterBody.Polycol.enabled = false;
			currentWaterBody.Polycol2.enabled = false;
			UpgradesControl.Instance.SetWaterMinesDrag(0.4f, 1f);
		});
		Vector2[] points = currentWaterBody.Polycol.points;
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float value)
		{
			// The left polygon returns to the offset SpawnWaterWhirlpool saved in positions[1],
			// over a longer span than the other tweens.
			MoveLeftEdge(points, value);
		}, currentWaterBody.Polycol.offset.x, currentWaterBody.positions[1].offset.x, effectTiming + effectRelocatingTiming, null);
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float value)
		{
			currentWaterBody.Polycol2.offset = new Vector2(value, currentWaterBody.Polycol2.offset.y);
		}, currentWaterBody.Polycol2.offset.x, currentWaterBody.positions[2].offset.x, effectTiming, null);
		TweenPetalWidth(newEdgeSizeDefault, 0f);
	}

	private void ReleaseCurrentWater()
	{
		if (currentWater.Count <= 0)
		{
			return;
		}
		// Iterates backwards so removing an entry does not skip the next one; null entries are
		// left in the list.
		for (int i = currentWater.Count - 1; i >= 0; i--)
		{
			if (currentWater[i] != null)
			{
				currentWater[i].waterHole = false;
				currentWater.Remove(currentWater[i]);
			}
		}
	}

	private void DestroyWhirlpool()
	{
		ReleaseCurrentWater();
		myWhirlpoolCollider.enabled = false;
		Go.killAllTweensWithTarget(holeSpinner.transform);
		Object.Destroy(base.gameObject);
		Logic.SkillsControl.Instance.ClearCurrentWhirlpool();
	}

	private float CalculateDestructionRate()
	{
		float num = whirlpoolDuration;
		float num2 = 1.5f;
		// Open time is whirlpoolDuration plus 1.5 s per uhu. For example, 3 + 1.5 × 2 gives 6 s;
		// zero or a negative uhu gives just the duration.
		if (uhu == 0)
		{
			return num;
		}
		for (int i = 0; i < uhu; i++)
		{
			num += num2;
		}
		return num;
	}

	private void PresentWhirlpool()
	{
		holeSpinner.SetActive(value: true);
		// The spinner sinks by downWaterLevel over swapEffectTimer while it scales up to
		// effectScale over spawnTime.
		Singleton<TweenUtilities>.instance.GoTo(holeSpinner.transform, holeSpinner.transform.position - new Vector3(0f, downWaterLevel, 0f), swapEffectTimer, GoEaseType.Linear, null, null);
		Singleton<TweenUtilities>.instance.ScaleTo(holeSpinner.transform, new Vector3(effectScale, effectScale, effectScale), spawnTime, null, null);
	}

	private void CalculateMaxXYPosition()
	{
		// LeftHand gives the world position of the top-right screen corner and RightHand the
		// bottom-left one; any other mode leaves myMaxXYPos at zero.
		if (myHandEnum == ControlHandednessMode.LeftHand)
		{
			myMaxXYPos = Logic.GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		}
		else if (myHandEnum == ControlHandednessMode.RightHand)
		{
			myMaxXYPos = Logic.GlobalLogic.Instance.m_camera.ScreenToWorldPoint(Vector3.zero);
		}
	}

	private float CheckDestructionRateMax()
	{
		float num = 0f;
		if (uhu == 0)
		{
			num = destructionTickBaseRate;
		}
		else
		{
			// For example, base 10 with uhu 2 and multiplier 1.75 gives 35 damage per second.
			num = destructionTickBaseRate * uhu * destructionTickMultiplier;
		}
		return num;
	}

	private void HideWhirlpool()
	{
		// The spinner shrinks over effectTiming + 2 s while it drops 4 units over hideEffectTimer.
		Singleton<TweenUtilities>.instance.ScaleTo(holeSpinner.transform, Vector3.zero, effectTiming + 2f, null, null);
		Singleton<TweenUtilities>.instance.GoTo(holeSpinner.transform, holeSpinner.transform.position + new Vector3(0f, -4f, 0f), hideEffectTimer, GoEaseType.Linear, null, null);
	}

	private void TweenPetalWidth(float from, float to)
	{
		Vector2[] points = myPetalCollider.points;
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float width)
		{
			// Vertices 1 and 2 move to +width and 4 and 5 to -width, so the petal stays symmetric;
			// writing the array back is what updates the collider.
			points[1].Set(width, points[1].y);
			points[5].Set(0f - width, points[5].y);
			points[2].Set(width, points[2].y);
			points[4].Set(0f - width, points[4].y);
			myPetalCollider.points = points;
		}, from, to, effectTiming + effectRelocatingTiming, null);
	}

	private void MoveLeftEdge(Vector2[] points, float offsetX)
	{
		currentWaterBody.Polycol.offset = new Vector2(offsetX, currentWaterBody.Polycol.offset.y);
		// Setting vertices 4 and 5 to minus the offset keeps them fixed at local x 0, so only the
		// other vertices move and the left edge stretches.
		points[4].Set(0f - currentWaterBody.Polycol.offset.x, points[4].y);
		points[5].Set(0f - currentWaterBody.Polycol.offset.x, points[5].y);
		currentWaterBody.Polycol.points = points;
	}

	private void SpawnWaterWhirlpool()
	{
		// The solid water collider is sunk out of the way, and the two polygon halves take over
		// around the hole.
		currentWaterBody.col.enabled = false;
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float value)
		{
			currentWaterBody.col.offset = new Vector2(currentWaterBody.col.offset.x, value);
		}, currentWaterBody.col.offset.y, -10f, effectTiming, null);
		currentWaterBody.Polycol.enabled = true;
		currentWaterBody.Polycol2.enabled = true;
		currentWaterBody.whirlpoolLeft.position = base.transform.position;
		currentWaterBody.whirlpoolRight.position = base.transform.position;
		Vector3 vector = currentWaterBody.transform.InverseTransformPoint(base.transform.position);
		float x = currentWaterBody.whirlpoolLeft.GetComponent<Collider2D>().offset.x;
		currentWaterBody.Polycol.offset = new Vector2(vector.x + x, currentWaterBody.Polycol.offset.y);
		currentWaterBody.Polycol2.offset = new Vector2(vector.x + x, currentWaterBody.Polycol2.offset.y);
		// These saved offsets are the targets RestoreWaterColliders slides the polygons back to.
		currentWaterBody.positions[1].offset = currentWaterBody.Polycol.offset;
		currentWaterBody.positions[2].offset = currentWaterBody.Polycol2.offset;
		Vector2[] points = currentWaterBody.Polycol.points;
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float value)
		{
			MoveLeftEdge(points, value);
		}, currentWaterBody.Polycol.offset.x, currentWaterBody.Polycol.offset.x - newEdgeSizeDefault / 2f, effectTiming + effectRelocatingTiming, null);
		Singleton<TweenUtilities>.instance.LerpValue(this, delegate(float value)
		{
			currentWaterBody.Polycol2.offset = new Vector2(value, currentWaterBody.Polycol2.offset.y);
		}, currentWaterBody.Polycol2.offset.x, currentWaterBody.Polycol2.offset.x + newEdgeSizeDefault / 2f, effectTiming + effectRelocatingTiming, null);
		TweenPetalWidth(0f, newEdgeSizeDefault);
	}

	private void IncreaseWhirlpoolWidth()
	{
		if (isWhirlpoolActive)
		{
			// Growth is per frame, not per second. For example, from 2 to a target of 8 at 0.15
			// per frame takes 40 frames.
			newEdgeSize = myWhirlpoolCollider.size.x + widthGrowSpeed;
			myWhirlpoolCollider.size = new Vector2(newEdgeSize, myWhirlpoolCollider.size.y);
			if (myWhirlpoolCollider.size.x >= newEdgeSizeDefault + extraLength)
			{
				isWhirlpoolActive = false;
				isWhirlpoolOpen = true;
			}
		}
	}
}
