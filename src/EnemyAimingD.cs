/*
 * Drives an enemy archer that repeatedly aims at and shoots arrows at a target transform. For each
 * shot, NextShot schedules StartAiming after a delay. StartAiming picks a downward launch angle
 * and solves projectile equations for a launch speed, then starts Rotate. Rotate animates bow,
 * string and hands over half a second and schedules ArrowFly, which spawns the arrow with a force
 * and calls NextShot again. Update starts this loop once the start delay has elapsed, and endLine,
 * set by KillEnemy, makes each step return early.
 */
using UnityEngine; 
using System.Collections; 
using Logic;

public class EnemyAimingD : MonoBehaviour { 

	public Transform objectHolster; 
	public Transform mainHandle; 
	public Transform bowHolder; 
	public Transform stringHolder; 
	public Transform stringPiece; 
	public Transform arrowHolder; 
	public Transform frontHandPart; 
	private Vector2 run; 
	private Vector2 jump; 
	private Vector2 stringPos; 
	public SpriteRenderer stringR; 
	private bool isLaunching; 
	private bool readyShoot; 
	public GameObject launchPos; 
	public GameObject currentArrow; 
	public Transform target; 
	private Transform trg; 
	public float rotationStart; 
	public float rotationEnd; 
	public float speedPower; 
	private float startTime; 
	private float risingAngle; 
	public bool endLine; 
	public Transform bowHandHolder; 
	public Transform bowHandHolderR; 
	private Quaternion deftSpine; 
	private Quaternion deftSpineR; 
	private Vector3 deftScale; 
	public float MinEnemyShootDelay; 
	public float MaxEnemyShootDelay; 
	private float nextShootDelay; 
	private bool isMissed; 
	private Vector2 shootForce; 
	private float bowHandHolderWorldBit; 
	private float targetX; 
	private float targetY; 
	private float selfX; 
	private float selfY; 
	private float distanceX; 
	private float flightTimeSquared; 
	private float flightTime; 
	private float needToMissTimer; 
	private bool firstShotScheduled; 
	private Logic.CharacterLogic charLogic; 
	private ShipMain shipMain; 
	private bool needToMiss; 
   
 
	/// <summary>
	/// Restores the hand poses captured in Start; both hands get the left hand's captured scale,
	/// undoing the stretching done by PointRotationToObject.
	/// </summary>
	private void ResetJointAngle()
	{
		bowHandHolder.localRotation = deftSpine; 
		bowHandHolderR.localRotation = deftSpineR; 
		bowHandHolder.localScale = deftScale; 
		bowHandHolderR.localScale = deftScale;
	}
   

	private bool waitingToStart = true; 

	/// <summary>
	/// The Z rotation of angle+90 turns the object's local negative Y axis toward target. When the
	/// pull magnitude exceeds 4, Y scale becomes half of it, raised to 2.4 if that half is under
	/// 2.3: pull -6 gives 3, pull -4.4 gives 2.2 and then 2.4, and pull -4.7 keeps 2.35.
	/// </summary>
	private void PointRotationToObject(Transform obj, float arrowsF)  
	{ 
		Vector3 dn = target.position - obj.position; 
		float angle = Mathf.Atan2(dn.y, dn.x) * Mathf.Rad2Deg; 
		obj.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 90f)); 
		float localscaleY = Mathf.Abs(arrowsF); 
		if (localscaleY > 4f) 
		{ 
			float lsY = localscaleY / 2f; 
			if (lsY < 2.3f) 
			{ 
				lsY = 2.4f; 
			} 
			Vector3 localScale = obj.localScale; 
			localScale.y = lsY; 
			obj.localScale = localScale; 
		} 
	} 
 
	/// <summary>
	/// Sets endLine so the aiming steps stop, then lets arrowHolder hang from its hinge as a
	/// non-kinematic body with the string shown.
	/// </summary>
	public void KillEnemy() 
	{
		endLine = true;
		StopShooting();
		arrowHolder.GetComponent<Rigidbody2D>().isKinematic = false; 
		arrowHolder.GetComponent<HingeJoint2D>().enabled = true;
		ResetJointAngle();
		arrowHolder.localPosition = new Vector2(0.0f, -0.76f);
		stringR.enabled = true;
	}

	/// <summary>
	/// Only doubles the random speed spread in SpeedRandom; the aim itself is unchanged.
	/// </summary>
	public void SetMissOffset()
	{
		isMissed = true;
	}

	public void StopShooting()
	{
		CancelInvoke();
		StopAllCoroutines();
	}

	private void ArrowFly() 
	{ 
		if (endLine) 
		{ 
			return; 
		} 
		launchPos.SetActive(false); 
		// rotationEnd is never positive after StartAiming, so cosRot is positive and sinRot is
		// zero or negative.
		float cosRot = Mathf.Cos(rotationEnd * Mathf.Deg2Rad); 
		float sinRot = Mathf.Sin(rotationEnd * Mathf.Deg2Rad); 
		GameObject arrow = Instantiate(currentArrow, launchPos.transform.position, 
			launchPos.transform.rotation);
		SoundMgr.Instance.ArrowShoot();
		// The force bucket below is picked by risingAngle, which was computed before this random
		// change and the miss scaling.
		speedPower += SpeedRandom();
		if (needToMiss) {
			speedPower = speedPower * 0.75f;
		}
		// risingAngle equals -|speedPower|/6, so the multiplier is 200 when |speedPower| is over
		// 15, 400 when it is 9 to 15, and 500 when it is under 9. Later ifs overwrite earlier
		// ones. Both sign branches give a negative X force, so arrows always go left.
		if (speedPower < 0.0f)  
		{ 
			if (risingAngle < -2.5f) 
			{ 
				shootForce = new Vector2(cosRot * 200f * speedPower, sinRot * 200f * speedPower);
			} 
			if (risingAngle > -2.5f) 
			{
                shootForce = new Vector2(cosRot * 400f * speedPower,
                    Mathf.Abs(sinRot * 400f * speedPower));
			} 
			if (risingAngle > -1.5f) 
			{
                shootForce = new Vector2(cosRot * 500f * speedPower,
                    Mathf.Abs(sinRot * 500f * speedPower));
			} 
		} 
		else 
		{ 
			if (risingAngle < -2.5f)  
			{ 
                shootForce = new Vector2(cosRot * 200f * -speedPower, sinRot * 200f * speedPower);
			} 
			if (risingAngle > -2.5f) 
			{
                shootForce = new Vector2(cosRot * 400f * -speedPower,
                    Mathf.Abs(sinRot * 400f * speedPower));
			} 
			if (risingAngle > -1.5f) 
			{
                shootForce = new Vector2(cosRot * 500f * -speedPower,
                    Mathf.Abs(sinRot * 500f * speedPower));
			} 
		} 
		arrow.GetComponent<Rigidbody2D>().AddForce(shootForce); 
		ResetJointAngle(); 
		NextShot(); 
	} 
 
	/// <summary>
	/// Spread bands by delay are: up to Min+1 gives ±4, up to Min+2 gives ±3.5, up to Max-1 gives
	/// ±2.5, and above that ±4. With Min 2 and Max 6, a delay of 3.5 gives ±2.5.
	/// </summary>
	private float SpeedRandom() 
	{ 
		float spd = 0f; 
		if (nextShootDelay <= MinEnemyShootDelay + 1f) 
		{ 
			spd = Random.Range(-4f, 4f); 
		} 
		else if (nextShootDelay > MinEnemyShootDelay + 1f && nextShootDelay <= MinEnemyShootDelay + 2f) 
		{ 
			spd = Random.Range(-3.5f, 3.5f);  
		} 
		else if (nextShootDelay > MinEnemyShootDelay + 1f && nextShootDelay <= MaxEnemyShootDelay - 1f) 
		{ 
			spd = Random.Range(-2.5f, 2.5f);  
		}
		else
		{
			spd = Random.Range(-4f, 4f);
		}
		 
		if (isMissed) 
		{ 
			spd *= 2f; 
		} 
		 
		return spd; 
	} 
 
	/// <summary>
	/// Runs after startTime is set by StartAiming and interpolates toward the new aim.
	/// </summary>
	IEnumerator Rotate() 
	{ 
		if (endLine) 
		{ 
			StopCoroutine("Rotate"); 
			yield return null; 
		}
		float angle = -500f; 
		float t = 0f; 
		while (t <= 1f) 
		{ 
			// Lerp clamps t, so the final pass past 0.5 s applies exactly rotationEnd and
			// risingAngle.
			t = (Time.time - startTime) / .5f; 
			angle = Mathf.Lerp(rotationStart, rotationEnd, t); 
			float pull = Mathf.Lerp(0f, risingAngle, t); 
			RotateCore(angle, pull); 
			yield return null; 
		} 
		// The drawn pose is held for another half second before the arrow is released.
		this.RunDelayed(ArrowFly, .5f); 
	} 
 
	private void RotateCore(float angle, float pull) 
	{ 
		if (endLine) 
		{ 
			return; 
		} 
		// The bow only follows angles within ±25 degrees, while the handle always follows.
		if (angle < 25f && angle > -25f) 
		{ 
			bowHolder.rotation = Quaternion.AngleAxis(angle, Vector3.forward); 
		} 
		mainHandle.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward); 
		// The Asin argument stays within ±0.4334, so a4 is always defined. Example: angle -30
		// gives offset -0.2167 and a4 ≈ -12.5. That makes an = 180+12.5+30-90 = 132.5, and
		// stringHolder is rotated by -132.5.
		float stringPieceRotationOffset = bowHandHolderWorldBit * Mathf.Sin(angle * Mathf.Deg2Rad); 
		float a4 = Mathf.Asin(stringPieceRotationOffset) * Mathf.Rad2Deg; 
		float an = 180f - a4 - angle; 
		an -= 90f;
		stringHolder.rotation = Quaternion.AngleAxis(-an, Vector3.forward); 
		stringPos.y = (mainHandle.InverseTransformPoint( 
			frontHandPart.position).y) + 1.607f;
		// pull is never positive, so a deeper pull raises the arrow: pull -2 adds 0.5.
		arrowHolder.localPosition = new Vector2(0f, stringPos.y + -pull / 4f); 
		// Above this height the string sprite is hidden.
		if (arrowHolder.localPosition.y > 0.029f) 
		{ 
			stringR.enabled = false; 
		} 
		else 
		{ 
			stringR.enabled = true; 
		} 
		Vector3 g = new Vector3(0f, 0f, -(90f + a4)); 
		stringPiece.localRotation = Quaternion.Euler(g); 
		if (bowHandHolder != null && bowHandHolderR != null) 
		{ 
			PointRotationToObject(bowHandHolder, pull); 
			PointRotationToObject(bowHandHolderR, pull); 
		} 
	} 

	/// <summary>
	/// Same base height as RotateCore with no pull applied.
	/// </summary>
	private void ResetStringPosition()
	{
		float stringY = mainHandle.InverseTransformPoint(frontHandPart.position).y + 1.607f;
		arrowHolder.localPosition = new Vector2(0f, stringY);
		stringR.enabled = true;
	}

	private void StartAiming()
	{
		if (endLine)
		{
			return;
		}
		ResetStringPosition();
		launchPos.SetActive(true);
		// The next animation starts from the previous shot's final angle.
		rotationStart = rotationEnd;
		// Without a target, the previously stored coordinates are reused.
		if (trg)
		{
			targetX = trg.position.x;
			targetY = trg.position.y;
			selfX = transform.position.x;
			selfY = transform.position.y;
		}
		Vector2 direction = new Vector2(selfX - targetX, selfY - targetY);
		direction.Normalize();
		// A target lower than this enemy makes direction.y positive and raises the upper bound. A
		// level target gives a range of -60 to -15 before the sign flip.
		float maxAngle = Mathf.Asin(direction.y) * Mathf.Rad2Deg;
		rotationEnd = Random.Range(-60f, maxAngle - 15f);
		if (rotationEnd > 0f)
		{
			rotationEnd = rotationEnd * -1f;
		}
		distanceX = targetX - selfX;
		// Solves targetY = selfY + dx·tanθ - g·t²/2 for t². Example: self (0,0), target (-10,0), θ
		// = -30 gives t² = 2·5.77/9.81 ≈ 1.18 and t ≈ 1.085.
		flightTimeSquared = 2f * (selfY + (targetX - selfX) * Mathf.Tan(rotationEnd * Mathf.Deg2Rad) - targetY) / 9.81f;
		if (flightTimeSquared <= 0f)
		{
			flightTime = Mathf.Sqrt(flightTimeSquared * -1f);
		}
		else
		{
			flightTime = Mathf.Sqrt(flightTimeSquared);
		}
		// Continuing that example, speedPower = -10/1.085/0.866 ≈ -10.6, so risingAngle ≈ -1.77
		// and ArrowFly uses the 400 multiplier.
		speedPower = distanceX / flightTime / Mathf.Cos(rotationEnd * Mathf.Deg2Rad);
		risingAngle = speedPower / 6f;
		if (risingAngle > 0f)
		{
			risingAngle = risingAngle * -1f;
		}
		if (risingAngle > 6f)
		{
			risingAngle = 6f;
		}
		startTime = Time.time;
		StartCoroutine(Rotate());
	}

	private void NextShot()
	{
		// Set before the endLine check, so Update never calls NextShot again until StartAfterAwake
		// clears it.
		readyShoot = true;
		if (endLine)
		{
			return;
		}
		if (!firstShotScheduled)
		{
			// The first shot after start or resurrection fires almost immediately.
			nextShootDelay = Random.Range(0.1f, 0.2f);
			firstShotScheduled = true;
		}
		else
		{
			nextShootDelay = Random.Range(MinEnemyShootDelay, MaxEnemyShootDelay);
		}
		this.RunDelayed(StartAiming, nextShootDelay);
	}

	private void Update()
	{
		if (!GlobalLogic.Instance.isControllerOn)
		{
			return;
		}
		// Game end or victory halts every action, even after endLine.
		if (GlobalLogic.Instance.IsGameFinished || shipMain.isVictory)
		{
			this.StopAllActions();
			return;
		}
		if (endLine)
		{
			return;
		}
		if (trg == null)
		{
			this.StopAllActions();
			return;
		}
		// The start delay from Start only counts down while the character's needToAimITOM flag is
		// set.
		if (waitingToStart && charLogic.needToAimITOM)
		{
			needToMissTimer -= Time.deltaTime;
			if (needToMissTimer <= 0f)
			{
				waitingToStart = false;
				if (!isLaunching)
				{
					isLaunching = true;
				}
			}
		}
		if (isLaunching && !readyShoot && !waitingToStart)
		{
			NextShot();
		}
	}
 
	private void OnEnable() 
	{ 
		// Pairs with OnDisable so a disabled enemy receives no resurrection callbacks.
		GlobalLogic.Instance.m_playerRessurected += AwakeAfterPlayerRessurection;
	}
 
	private void OnDisable() 
	{ 
		GlobalLogic.Instance.m_playerRessurected -= AwakeAfterPlayerRessurection;
	} 
    
    void Start() 
    {
        charLogic = GetComponentInParent<Logic.CharacterLogic>();
        shipMain = charLogic.mShipRef;
        MinEnemyShootDelay = shipMain.Properties.arrowsData.MinRepeatShootDelay;
        MaxEnemyShootDelay = shipMain.Properties.arrowsData.MaxRepeatShootDelay;
        // Shot delays and the start delay come from the ship's arrow settings.
        needToMissTimer = shipMain.Properties.arrowsData.GetRandomStartDelay();
        
        if (bowHandHolder != null && bowHandHolderR != null) 
        {
            deftSpine = bowHandHolder.localRotation;
            deftSpineR = bowHandHolderR.localRotation;
            deftScale = bowHandHolder.localScale;
        }
        
        if (launchPos != null) 
        {
            launchPos.GetComponent<Collider2D>().enabled = false;
        }
        
        bowHandHolderWorldBit = 0.4334147f;

        // Without a player transform, the tutorial retarget is skipped and Update stops all
        // actions.
        trg = GlobalLogic.Instance.GetPlayerTransform();
        if (trg == null) 
        {
            return;
        }
        rotationEnd = 0f;
        CheckTutorialPosition();
    }

    private void CheckTutorialPosition()  
    {
        // In the upgrade tutorial the enemy aims at the first upgrade icon and shoots at 0.75
        // speed.
        if (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.isTutorialUpgrade)
        {
            needToMiss = true;
            trg = UpgradesControl.Instance.upgradesView.UpgradesIcons[0].transform;
        }
    }
    
    /// <summary>
    /// Clearing readyShoot lets Update call NextShot once more to restart the shooting cycle.
    /// </summary>
    private void StartAfterAwake() 
    {
        trg = GlobalLogic.Instance.GetPlayerTransform();
        isLaunching = true;
        readyShoot = false;
    }
 
    private void AwakeAfterPlayerRessurection() 
    {
        // StartAfterAwake is passed to GlobalLogic as a callback rather than called here.
        GlobalLogic.Instance.AwakeEnemiesAfterRessurection(StartAfterAwake);
    }
} 
