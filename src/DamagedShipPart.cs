/*
 * Pulses a sprite between white and red; PulseColorFaster takes effect only once.
 */
using UnityEngine;
using Logic;

public class DamagedShipPart : MonoBehaviour {

	SpriteRenderer spriteRenderer;

	Color col = Color.white;
	float multiplier = 1f;

	bool hasPulsedFaster;

	void Start() {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}


	void Update() {
		if(gameObject.activeSelf == true) {
			col = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, multiplier));
			spriteRenderer.color = col;

		}
	}

	public void PulseColorFaster()
	{
		if (!hasPulsedFaster)
		{
			hasPulsedFaster = true;
			// PingPong then spans 0 to 0.5, so the cycle drops from 2s to 1s and the tint only
			// reaches halfway to red.
			multiplier *= 0.5f;
		}
	}
}
