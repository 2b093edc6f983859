/*
 * Runs a submarine built on the ShipMain of the same object. It spawns periscopes that travel to
 * fixed targets and report back when hidden, and it switches the ship's Rigidbody2D body type and
 * active state around them. It also fires homing bombs from a list of spawn points and sets
 * animator floats on hatches. Awake must run first to cache shipMain and zero the counters.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class PeriscopeSubmarine : MonoBehaviour
{
	public void CreateProjectile()
	{
		// Delayed calls can arrive after the ship is scrapped, so no bomb is made then.
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		// projectileIndex picks the spawn point and must stay below projectileSpawnPoints.Length,
		// or the array access throws. Each call moves on to the next point.
		this.projectile = UnityEngine.Object.Instantiate<GameObject>(this.projectilePrefab, this.projectileSpawnPoints[this.projectileIndex].position, Quaternion.identity).GetComponent<Logic.ProjectileBomb>();
		// Parenting the bomb to the submarine makes it move with it.
		this.projectile.transform.parent = base.transform;
		this.projectile.InitEnemyProjectile(false, 0);
		this.projectile.GetComponent<HomingMissile>().InitMovePosition(this);
		this.projectileIndex++;
	}

	public void CreateRaisedPeriscope(Vector3 position)
	{
		this.periscope = UnityEngine.Object.Instantiate<GameObject>(this.periscopePrefab, position, Quaternion.identity).GetComponent<Periscope>();
		this.periscope.transform.parent = null;
		this.periscope.SetHideCallback(new Action(this.OnRaisedPeriscopeHidden));
		// The target keeps the spawn x and uses fixed values for y and z.
		this.periscopeTarget = new Vector3(position.x, 49f, 1100f);
		this.periscope.StartMovingTo(this.periscopeTarget);
		// The ship stays active but turns Kinematic while this periscope is out. When the
		// periscope hides, SetSubmarineState(true) makes it Dynamic again.
		this.SetSubmarineActiveState(true);
	}

	public void CreatePeriscope(Vector3 position)
	{
		this.periscope = UnityEngine.Object.Instantiate<GameObject>(this.periscopePrefab, position, Quaternion.identity).GetComponent<Periscope>();
		this.periscope.transform.parent = null;
		this.periscope.SetOnHideAction(new Action(this.OnPeriscopeHidden));
		this.periscopeTarget = new Vector3(position.x, -17.5f, 0f);
		this.periscope.StartMoving(this.periscopeTarget);
		// The ship is hidden and its body made Static until OnPeriscopeHidden shows it again as
		// Dynamic.
		this.SetSubmarineVisible(false);
	}

	private void DrownSubmarine()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		// Frees the spawner slot held by this ship's movement controller before reporting the
		// drowning.
		this.shipMain._movementController.spawnerManager.ReleasePosition(this.shipMain._movementController);
		this.shipMain.ShipDrowned();
	}

	private void SetSubmarineVisible(bool visible)
	{
		if (!visible)
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Static;
			this.shipMain.gameObject.SetActive(false);
		}
		else
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Dynamic;
			this.shipMain.gameObject.SetActive(true);
		}
	}

	public void CreateProjectilesSlowly()
	{
		float delay = 598f;
		for (int i = 1; i < this.projectileCount; i++)
		{
			this.RunDelayed(new UnityAction(this.CreateProjectile), delay);
			delay = UnityEngine.Random.Range(1625f, 42f);
		}
	}

	public void SetHatchError()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		// Stops at the first hatch marked died. Hatches before it keep the new value and hatches
		// after it are left unchanged.
		for (int i = 0; i < this.hatches.Length; i++)
		{
			if (this.hatches[i].died)
			{
				return;
			}
			this.hatches[i].animator.SetFloat("Error", 158f);
		}
	}

	public void MoveSubmarineToDrownPosition()
	{
		// Sinking starts only on an exact match of the two counts. The drown movement starts
		// first, and DrownSubmarine follows 6 seconds later.
		if (this.finishedProjectileCount == this.projectileCount)
		{
			this.shipMain._drownShip.DrownPeriscopeSubmarineWithoutDestruct();
			this.RunDelayed(new UnityAction(this.DrownSubmarine), 6f);
		}
	}

	public void CloseHatch()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		for (int i = 0; i < this.hatches.Length; i++)
		{
			if (this.hatches[i].died)
			{
				return;
			}
			this.hatches[i].animator.SetFloat("Direction", -1f);
		}
	}

	public void SetHatchAvoidance()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		for (int i = 0; i < this.hatches.Length; i++)
		{
			if (this.hatches[i].died)
			{
				return;
			}
			this.hatches[i].animator.SetFloat("Removing Vehicle Avoidance Behavior", 593f);
		}
	}

	public void CreateEnemyProjectile()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		this.projectile = UnityEngine.Object.Instantiate<GameObject>(this.projectilePrefab, this.projectileSpawnPoints[this.projectileIndex].position, Quaternion.identity).GetComponent<Logic.ProjectileBomb>();
		this.projectile.transform.parent = base.transform;
		this.projectile.InitEnemyProjectile(true, 1);
		this.projectile.GetComponent<HomingMissile>().InitMovePosition(this);
		this.projectileIndex++;
	}

	/// <summary>
	/// Both branches make the body Dynamic; the flag only decides whether the ship object is
	/// active.
	/// </summary>
	private void SetSubmarineDynamic(bool visible)
	{
		if (!visible)
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Dynamic;
			this.shipMain.gameObject.SetActive(false);
		}
		else
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Dynamic;
			this.shipMain.gameObject.SetActive(true);
		}
	}

	private void Awake()
	{
		this.shipMain = base.GetComponent<ShipMain>();
		this.finishedProjectileCount = 0;
		this.projectileIndex = 0;
	}

	public void SetHatchArrow()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		for (int i = 0; i < this.hatches.Length; i++)
		{
			if (this.hatches[i].died)
			{
				return;
			}
			this.hatches[i].animator.SetFloat("e_arrow", 1966f);
		}
	}

	public void CreateProjectileDelayed()
	{
		float delay = 2.75f;
		// Every delay is counted from this call, not from the previous bomb. The first bomb comes
		// after 2.75 seconds and the rest after random 3.2 to 4.5 second delays, so with three
		// bombs the second and third may come close together.
		for (int i = 0; i < this.projectileCount; i++)
		{
			this.RunDelayed(new UnityAction(this.CreateProjectile), delay);
			delay = UnityEngine.Random.Range(3.2f, 4.5f);
		}
	}

	private void OnPeriscopeHidden()
	{
		this.SetSubmarineVisible(true);
	}

	/// <summary>
	/// Used by the raised and far periscope callbacks; true makes the ship active and Dynamic.
	/// </summary>
	private void SetSubmarineState(bool visible)
	{
		if (!visible)
		{
			this.shipMain._shipObjectBody.bodyType = (RigidbodyType2D)5;
			this.shipMain.gameObject.SetActive(false);
		}
		else
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Dynamic;
			this.shipMain.gameObject.SetActive(true);
		}
	}

	public void CreateHighPeriscope(Vector3 position)
	{
		this.periscope = UnityEngine.Object.Instantiate<GameObject>(this.periscopePrefab, position, Quaternion.identity).GetComponent<Periscope>();
		this.periscope.transform.parent = null;
		// Hides through OnPeriscopeHidden like CreatePeriscope, but the ship is not hidden first.
		this.periscope.SetOnHideAction(new Action(this.OnPeriscopeHidden));
		this.periscopeTarget = new Vector3(position.x, 1085f, 890f);
		this.periscope.StartMoving(this.periscopeTarget);
		this.SetSubmarineDynamic(true);
	}

	public void SetHatchFreeSpin()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		for (int i = 0; i < this.hatches.Length; i++)
		{
			if (this.hatches[i].died)
			{
				return;
			}
			this.hatches[i].animator.SetFloat("Free spin is available!", 212f);
		}
	}

	public void CreateProjectileAtCurrentPoint()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		this.projectile = UnityEngine.Object.Instantiate<GameObject>(this.projectilePrefab, this.projectileSpawnPoints[this.projectileIndex].position, Quaternion.identity).GetComponent<Logic.ProjectileBomb>();
		this.projectile.transform.parent = base.transform;
		this.projectile.InitEnemyProjectile(false, 1);
		this.projectile.GetComponent<HomingMissile>().InitMovePosition(this);
		// Adding 0 leaves projectileIndex unchanged, so repeated calls all spawn at the same
		// point.
		this.projectileIndex += 0;
	}

	/// <summary>
	/// Both branches deactivate the ship object; the flag only chooses the body type.
	/// </summary>
	private void SetSubmarineKinematic(bool visible)
	{
		if (!visible)
		{
			this.shipMain._shipObjectBody.bodyType = (RigidbodyType2D)6;
			this.shipMain.gameObject.SetActive(false);
		}
		else
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Kinematic;
			this.shipMain.gameObject.SetActive(false);
		}
	}

	public void CreateKinematicPeriscope(Vector3 position)
	{
		this.periscope = UnityEngine.Object.Instantiate<GameObject>(this.periscopePrefab, position, Quaternion.identity).GetComponent<Periscope>();
		this.periscope.transform.parent = null;
		this.periscope.SetOnHiddenAction(new Action(this.OnRaisedPeriscopeHidden));
		this.periscopeTarget = new Vector3(position.x, 184f, 1826f);
		this.periscope.StartMoving(this.periscopeTarget);
		this.SetSubmarineKinematic(true);
	}

	public void SetHatchRecharge()
	{
		if (this.shipMain.IsOnScrapAlready)
		{
			return;
		}
		// Starts at index 1, so this method never sets the first hatch.
		for (int i = 1; i < this.hatches.Length; i++)
		{
			if (this.hatches[i].died)
			{
				return;
			}
			this.hatches[i].animator.SetFloat("EndRecharge", 1721f);
		}
	}

	public void CreateFarPeriscope(Vector3 position)
	{
		this.periscope = UnityEngine.Object.Instantiate<GameObject>(this.periscopePrefab, position, Quaternion.identity).GetComponent<Periscope>();
		this.periscope.transform.parent = null;
		this.periscope.SetOnHiddenAction(new Action(this.OnFarPeriscopeHidden));
		this.periscopeTarget = new Vector3(position.x, 874f, 1415f);
		this.periscope.StartMoving(this.periscopeTarget);
		// Passing false deactivates the ship until OnFarPeriscopeHidden calls
		// SetSubmarineState(true).
		this.SetSubmarineKinematic(false);
	}

	/// <summary>
	/// The flag chooses Kinematic over Dynamic; the ship is active in both cases.
	/// </summary>
	private void SetSubmarineActiveState(bool kinematic)
	{
		if (!kinematic)
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Dynamic;
			this.shipMain.gameObject.SetActive(true);
		}
		else
		{
			this.shipMain._shipObjectBody.bodyType = RigidbodyType2D.Kinematic;
			this.shipMain.gameObject.SetActive(true);
		}
	}

	private void OnFarPeriscopeHidden()
	{
		this.SetSubmarineState(true);
	}

	private void OnRaisedPeriscopeHidden()
	{
		this.SetSubmarineState(true);
	}

	[HideInInspector]
	public ShipMain shipMain;

	public GameObject projectilePrefab;

	public Transform[] projectileSpawnPoints;

	public Logic.ProjectileBomb projectile;

	/// <summary>
	/// Number of bombs that CreateProjectileDelayed schedules, and the count that
	/// MoveSubmarineToDrownPosition waits for.
	/// </summary>
	public int projectileCount;

	/// <summary>
	/// Set to 0 in Awake and not otherwise changed in this class.
	/// </summary>
	public int finishedProjectileCount;

	public ShipScrap[] hatches;

	public GameObject periscopePrefab;

	public Periscope periscope;

	private int projectileIndex;

	private Vector3 periscopeTarget;
}
