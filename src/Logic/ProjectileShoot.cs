using UnityEngine;

namespace Logic
{
	/// <summary>
	/// A shot that splits: past the top of its arc it lets its parts (ProjectileShootPart) fly on
	/// in a fan, each with a third of its damage and push.
	/// </summary>
	public class ProjectileShoot : Projectile
	{
		public ProjectileShootPart[] parts;

		/// <summary>
		/// Degrees between two neighbouring parts of the fan.
		/// </summary>
		public float spreadAngle = 15f;

		private bool isSplit;

		public override void Init(Transform owner, CatapultLogic catapultLogic, bool invisible = false)
		{
			base.Init(owner, catapultLogic, invisible);
			isSplit = false;
		}

		public override void Update()
		{
			if (isShot && !isSplit && flyingBody != null && flyingBody.velocity.y < 0f)
			{
				Split();
			}
		}

		/// <summary>
		/// Sends the parts off around the shot's heading; the parts keep the shot's speed too. A split
		/// shot is used up, so it is destroyed rather than pooled.
		/// </summary>
		public void Split()
		{
			if (isSplit)
			{
				return;
			}
			isSplit = true;
			Vector2 velocity = flyingBody != null ? flyingBody.velocity : Vector2.zero;
			Vector3 heading = velocity.sqrMagnitude > 0f ? (Vector3)velocity.normalized : base.transform.right;
			for (int i = 0; i < parts.Length; i++)
			{
				ProjectileShootPart part = parts[i];
				if (part == null)
				{
					continue;
				}
				float angle = (i - (parts.Length - 1) * 0.5f) * spreadAngle;
				part.transform.up = Quaternion.Euler(0f, 0f, angle) * heading;
				part.gameObject.SetActive(true);
				part.ShootPart(this);
				Rigidbody2D partBody = part.GetComponent<Rigidbody2D>();
				if (partBody != null)
				{
					partBody.velocity += velocity;
				}
			}
			parts = new ProjectileShootPart[0];
			poolIndex = -1;
			ToggleSpriteRenderer(false);
			ReturnToPool(true);
		}
	}
}
