/*
 * Kicks its Rigidbody2D upward with a random force and spin, then reschedules itself every
 * repeatRate to twice repeatRate seconds.
 */
using UnityEngine;

public class ZippyWater2DBeachBall : MonoBehaviour {

	Rigidbody2D rb;
	public float repeatRate=3;

	public float minForce=100;
	public float maxForce= 500;

	// Use this for initialization
	void Start () {
		rb=GetComponent<Rigidbody2D>();
		Invoke("UpForce",Random.Range(0,repeatRate*2));
	}

	void UpForce(){
		// Scaling by mass gives heavier bodies proportionally stronger kicks.
		float upForceMax=maxForce*rb.mass;
		float upForceMin=minForce*rb.mass;
		rb.AddForce(Vector2.up * Random.Range(upForceMin,upForceMax));
		rb.AddTorque (Random.Range(-upForceMax*0.25f,upForceMax*0.25f));
		Invoke("UpForce",Random.Range(repeatRate,repeatRate*2));
	}

}
