using UnityEngine;

namespace Logic
{
	/// <summary>
	/// A part of the catapult that shots, arrows, fire and acid can hit (tag "Catapult"); the hits go to
	/// the catapult's logic, which the callers reach as Catapult, gdm, stickman or eventEntry.
	/// </summary>
	public class CatapultComponent : MonoBehaviour
	{
		/// <summary>
		/// A part that sends arrows back instead of taking their damage.
		/// </summary>
		public bool IsReflectArrows;

		private CatapultLogic m_catapult;

		public CatapultLogic Catapult
		{
			get
			{
				if (m_catapult == null)
				{
					m_catapult = GetComponentInParent<CatapultLogic>();
				}
				return m_catapult;
			}
		}

		internal void SetCatapult(CatapultLogic catapult)
		{
			m_catapult = catapult;
		}

		/// <summary>
		/// The part was hit for the given damage; destroyPrefab (the hitter's effect) is shown at the
		/// hit point.
		/// </summary>
		public void ComponentHit(float damage, GameObject destroyPrefab = null, Vector3? hitPoint = null, Vector2? hitVelocity = null)
		{
			Vector3 point = hitPoint ?? base.transform.position;
			if (destroyPrefab != null)
			{
				Instantiate(destroyPrefab, point, Quaternion.identity);
			}
			if (Catapult != null)
			{
				Catapult.CatapultHit(damage, point);
			}
		}

		/// <summary>
		/// The catapult fell into the sea.
		/// </summary>
		public void OnWaterHit()
		{
			if (Catapult != null && !Catapult.m_catapultDead)
			{
				Catapult.ExplodeCatapultAndDie(1, base.transform.position, false);
			}
		}
	}
}
