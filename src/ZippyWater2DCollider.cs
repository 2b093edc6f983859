/*
 * Trigger segment of a ZippyWater2D surface, parented under it, that routes buoyancy and splashes
 * for bodies touching it through the parent. Enter registers the body's transform in the parent's
 * transformPositionsGivenToTriggers and splashes if the body is above this segment. Stay pushes
 * the body up and records its collider in the parent's TriggersInWater. Exit unregisters the
 * transform and splashes again. All three handlers skip filtered tags and water-hole segments, and
 * they skip everything unless splashing is allowed or the segment was visible at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZippyWater2DCollider : MonoBehaviour {
	[HideInInspector]
	public int colliderId;		
	[HideInInspector]
	public float oldForce;
	[HideInInspector]
	public float oldVelocity;
	[HideInInspector]
	public Transform thisTransform;
	public float buoyancyOffset = 0;
	public bool waterHole;
	/// <summary>
	/// Start overwrites this with whether the collider is visible to the main camera, so the
	/// inspector value is not kept.
	/// </summary>
	public bool onlyWhenVisible;
	[HideInInspector]
	public bool PlayerInWater;
	Collider2D thisCollider;
	ZippyWater2D parent_ZippyWater2D;

	void Awake () {
		thisTransform = transform;
		// The parent must carry ZippyWater2D, since every handler dereferences it.
		parent_ZippyWater2D = transform.parent.GetComponent<ZippyWater2D>();
	}

	// Use this for initialization
	void Start () {
		thisCollider = GetComponent<Collider2D> ();
		onlyWhenVisible = GameExtensions.IsVisibleFrom (thisCollider,Singleton<ReferencesHolder>.instance.mainCamera);
		// A segment that is off-screen at start has its collider disabled, which stops its trigger
		// callbacks.
		ToggleCollider (onlyWhenVisible);
	}

	void ToggleCollider(bool value){
		thisCollider.enabled = value;
	}

	//Check if is already in list
	bool affectingCheck(Transform tr){
		for(int i=0;i<parent_ZippyWater2D.transformPositionsGivenToTriggers.Count;i++){
			if(parent_ZippyWater2D.transformPositionsGivenToTriggers[i]==tr){
				return true;
			}
		}
		return false;
	}

	//Check if collider was already affected
	bool affectedOldStateCheck(Collider2D col){
		for(int i=0;i<parent_ZippyWater2D.TriggersInWater.Count;i++){
			if(parent_ZippyWater2D.TriggersInWater[i]==col){
				return true;
			}
		}
		return false;
	}

	void OnTriggerStay2D(Collider2D col){
		if (!parent_ZippyWater2D.allowSplashing && !onlyWhenVisible) {return;}
		if(ColliderTagCheck(col)){return;}
		if (waterHole) {return;}
		Rigidbody2D rig = col.transform.GetComponent<Rigidbody2D> ();
		if (rig == null) {
			return;
		}
		if (parent_ZippyWater2D.affectIntensity <= 0) {
			return;
		}
		// Once a collider is listed it gets no further buoyancy here while it stays listed.
		if (affectedOldStateCheck (col)) {
			return;
		}
		// Example: oldForce -5 with affectIntensity 2 gives an upward force of -5 × 2 × 0.1 = -1.
		if (oldForce > 0) {
			rig.AddForce (Vector2.up * oldForce * parent_ZippyWater2D.affectIntensity);
		} else {
			rig.AddForce (Vector2.up * oldForce * parent_ZippyWater2D.affectIntensity * .1f);
		}
		if (parent_ZippyWater2D.randomizeRotationForces != 0) {
			rig.AddTorque (oldForce * parent_ZippyWater2D.affectIntensity * Random.Range (0, parent_ZippyWater2D.randomizeRotationForces));
		}
		// Ships and level blocks get an extra push and spin scaled by
		// randomizeRotationForcesMultiplier on top of the normal buoyancy.
		if (col.gameObject.CompareTag ("WaterShip")||col.gameObject.CompareTag ("LevelBlock")) {
			rig.AddForce (Vector2.up * oldForce * parent_ZippyWater2D.randomizeRotationForcesMultiplier);
			rig.AddTorque (oldForce * parent_ZippyWater2D.randomizeRotationForcesMultiplier * Random.Range(0, parent_ZippyWater2D.randomizeRotationForces));
		}
		parent_ZippyWater2D.TriggersInWater.Add (col);
	}

	/// <summary>
	/// Returns true for colliders the water ignores: air scrap, active colliders, scare triggers,
	/// and scrap parts unless they carry ShipScrap with hitWater set.
	/// </summary>
	bool ColliderTagCheck(Collider2D col){
        if (col.gameObject.CompareTag("ScrapPart_Air"))
        {
            return true;
        }
        if (col.gameObject.CompareTag("ScrapPart"))
        {
            ShipScrap realship = col.gameObject.GetComponent<ShipScrap>();
            if (realship != null)
            {
                if (realship.hitWater)
                {
                    return false;
                }
            }
            return true;
        }
        if (col.gameObject.CompareTag("ActiveColliders"))
        {
            return true;
        }
        if (col.gameObject.CompareTag("StickmanScareTrigger"))
        {
            return true;
        }
        return false;
	}

	void OnTriggerExit2D(Collider2D col){
		if (!parent_ZippyWater2D.allowSplashing && !onlyWhenVisible) {return;}
		if(ColliderTagCheck(col)){return;}
		if (waterHole) {return;}
		if (affectingCheck (col.transform)) {
			parent_ZippyWater2D.transformPositionsGivenToTriggers.Remove(col.transform);
		}
		if (col.gameObject.CompareTag ("Player")) {PlayerInWater = false;}
		// Unregistering and the player flag still run when only visibility let the call through;
		// the splash below also needs allowSplashing.
		if (!parent_ZippyWater2D.allowSplashing) {return;}
		Rigidbody2D rig = col.transform.GetComponent<Rigidbody2D> ();
		if(rig==null){return;}
		// Splashes only for bodies whose position is above this segment's transform.
		if (rig.position.y > thisTransform.position.y) {
			// Example: a vertical velocity of -12 with clampDownForce 8 passes -8; exit uses raw
			// velocity and 2f, while enter uses velocity times mass and 1f.
			parent_ZippyWater2D.Splash (colliderId, Mathf.Clamp(rig.velocity.y,-parent_ZippyWater2D.clampDownForce,parent_ZippyWater2D.clampDownForce),rig.velocity.magnitude,2f,false);
			// Adds a small random sideways push and spin that grow with vertical velocity.
			rig.AddForce (Vector2.right * oldForce * parent_ZippyWater2D.affectIntensity*Random.Range(-0.1f,0.1f)*rig.velocity.y);
			rig.AddTorque (oldForce * parent_ZippyWater2D.affectIntensity*Random.Range(-0.1f,0.1f)*rig.velocity.y);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (!parent_ZippyWater2D.allowSplashing && !onlyWhenVisible) {return;}
		if(ColliderTagCheck(col)){return;}
		if (waterHole) {return;}
		if (!affectingCheck (col.transform)) {
			parent_ZippyWater2D.transformPositionsGivenToTriggers.Add(col.transform);
		}
		if (col.gameObject.CompareTag ("Player")) {PlayerInWater = true;}
		Rigidbody2D rig = col.transform.GetComponent<Rigidbody2D> ();
		if(rig==null){return;}
		if (rig.position.y > thisTransform.position.y) {
			// Example: a vertical velocity of -3 on a mass of 4 gives -12, which clampDownForce 10
			// limits to -10.
			parent_ZippyWater2D.Splash (colliderId, Mathf.Clamp (rig.velocity.y * rig.mass, -parent_ZippyWater2D.clampDownForce, parent_ZippyWater2D.clampDownForce), rig.velocity.magnitude, 1f, false);
		}
	}

	public void ToggleWaterHole(bool value){
		waterHole = value;
	}
		
	//Register Visibility State
	public bool IsVisible(){
		return onlyWhenVisible;
	}

	//Helper functions
	public void ForceDownWater(float force,float radius){
		// Passes this segment's colliderId so the parent knows where to push the surface.
		parent_ZippyWater2D.ForceWaterDown (colliderId, force,radius);
	}
}
