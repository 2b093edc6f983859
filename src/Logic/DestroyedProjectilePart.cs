using UnityEngine;

namespace Logic
{
	/// <summary>
	/// The pieces of a shattered stone, taken from a pool: they fly on from where the stone broke and
	/// are put away (deactivated) after lifeTime seconds.
	/// </summary>
	public class DestroyedProjectilePart : MonoBehaviour
	{
		public Rigidbody2D[] pieces;
		public float lifeTime = 3f;

		private Vector3[] startPositions;

		private void Awake()
		{
			if (pieces == null || pieces.Length == 0)
			{
				pieces = GetComponentsInChildren<Rigidbody2D>(true);
			}
			startPositions = new Vector3[pieces.Length];
			for (int i = 0; i < pieces.Length; i++)
			{
				startPositions[i] = pieces[i].transform.localPosition;
			}
		}

		/// <summary>
		/// The pieces get half the stone's velocity plus a random scatter.
		/// </summary>
		public void ActivateDestroyedPart(Vector3 position, Vector2 velocity)
		{
			base.transform.position = position;
			base.gameObject.SetActive(true);
			for (int i = 0; i < pieces.Length; i++)
			{
				pieces[i].transform.localPosition = startPositions[i];
				pieces[i].bodyType = RigidbodyType2D.Dynamic;
				pieces[i].velocity = velocity * 0.5f + Random.insideUnitCircle * 3f;
			}
			CancelInvoke();
			Invoke("Deactivate", lifeTime);
		}

		private void Deactivate()
		{
			base.gameObject.SetActive(false);
		}
	}
}
