/*
 * Overrides the Rigidbody2D's center of mass with the inspector value on Awake.
 */
using UnityEngine;

public class ZippyWater2DCenterOfMass : MonoBehaviour {

	public Vector2 centerOfMass;

	void Awake () {
		GetComponent<Rigidbody2D> ().centerOfMass = centerOfMass;		
	}
	
}
