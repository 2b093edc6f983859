/*
 * After touching an enemy part, stops physics between this collider and the part's other collider.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class IgnoreCollisionWith : MonoBehaviour
{
	public bool ignoreEnabled = false;
	private Collider2D ownCollider;


	void OnCollisionEnter2D(Collision2D collision)
	{
		if (!ignoreEnabled) return;

		if (collision.gameObject.CompareTag("Enemy"))
		{
			var cp = collision.gameObject.GetComponent<Logic.CharacterPart>();
			if (cp != null && cp.other != null)
			{
				// This first contact has already happened; only later contacts with that collider
				// are skipped.
				Physics2D.IgnoreCollision(ownCollider, cp.other);
			}
		}
	}
	void Awake()
	{
		ownCollider = GetComponent<Collider2D>();
	}
}
