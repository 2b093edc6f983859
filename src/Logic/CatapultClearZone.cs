/*
 * A 2D trigger zone that marks opposing projectiles and catapult or projectile particles entering
 * it with a ghost GroundedDetail, unless the owning catapult is display-only.
 */
using UnityEngine;

namespace Logic
{
	public class CatapultClearZone : MonoBehaviour
	{
		public CatapultLogic ownerCatapult;

		private Side ownerSide;

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (!ownerCatapult.isDisplayOnly)
			{
				if (other.gameObject.CompareTag("Projectile"))
				{
					// Checking for an existing GroundedDetail keeps a projectile from being marked
					// twice.
					if (other.gameObject.GetComponent<Projectile>().projectileSide != ownerSide && !other.gameObject.GetComponent<GroundedDetail>())
					{
						other.gameObject.AddComponent<GroundedDetail>().Init(1, isGhost: true);
					}
				}
				else if (other.gameObject.CompareTag("CatapultParticle") || other.gameObject.CompareTag("ProjectileParticle"))
				{
					other.gameObject.AddComponent<GroundedDetail>().Init(2, isGhost: true);
				}
			}
		}

		private void Start()
		{
			// Outside single mode, ownerSide keeps its default enum value.
			if (!ownerCatapult.isDisplayOnly && NewDataController.Instance.GetGameMode() == GameMode.Single)
			{
				ownerSide = ownerCatapult.gfx;
			}
		}
	}
}
