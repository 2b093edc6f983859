using UnityEngine;

namespace Logic
{
	/// <summary>
	/// A piece of a blown-up catapult: thrown away from the blast, it sinks when it falls into the
	/// water and is removed a few seconds later.
	/// </summary>
	public class DestroyedCatapultParticle : MonoBehaviour
	{
		public float lifeTime = 6f;

		private Rigidbody2D body;
		private bool inWater;

		private void Awake()
		{
			body = GetComponent<Rigidbody2D>();
		}

		/// <summary>
		/// Pushes the piece away from the blast point, a little upwards.
		/// </summary>
		public void Launch(Vector3 explosionPoint, float force)
		{
			if (body == null)
			{
				body = GetComponent<Rigidbody2D>();
			}
			if (body != null)
			{
				Vector2 direction = base.transform.position - explosionPoint;
				direction = (direction.normalized + Vector2.up).normalized;
				body.bodyType = RigidbodyType2D.Dynamic;
				body.AddForce(direction * force + Random.insideUnitCircle, ForceMode2D.Impulse);
			}
			Destroy(base.gameObject, lifeTime);
		}

		public void OnWaterHit()
		{
			if (inWater)
			{
				return;
			}
			inWater = true;
			if (body != null)
			{
				body.velocity *= 0.2f;
				body.drag = 3f;
				body.gravityScale = 0.3f;
			}
			Destroy(base.gameObject, 3f);
		}
	}
}
