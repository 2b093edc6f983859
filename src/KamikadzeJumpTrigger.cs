/*
 * Tells a ship tagged WaterShip that enters this trigger to make its stickman jump, if it has a
 * KamikadzeShip.
 */
using UnityEngine;

public class KamikadzeJumpTrigger : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D col2D)
	{
		if (!col2D.gameObject.CompareTag("WaterShip"))
		{
			return;
		}
		KamikadzeShip kamikadzeShip = col2D.gameObject.GetComponent<KamikadzeShip>();
		if (kamikadzeShip != null)
		{
			kamikadzeShip.StickmanJump();
		}
	}
}
