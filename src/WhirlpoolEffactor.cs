/*
 * When a parent whirlpool is active, objects entering this trigger have their physics rewritten by
 * tag: characters are killed and given set mass, gravity scale and drag, cannons get their own set
 * values, and scrap parts get the scrap values through their own method. Start caches the parent
 * whirlpool and its collider, which every later trigger call relies on.
 */
using Logic;
using UnityEngine;

public class WhirlpoolEffactor : MonoBehaviour
{
	public float scrapDrag;

	public float characterMass;

	public float characterGravityScale;

	public float characterDrag;

	public float cannonMass;

	public float cannonGravityScale;

	public float cannonDrag;

	private WaterWhirlpool whirlpool;

	private Collider2D whirlpoolCollider;

	private void Start()
	{
		this.whirlpool = base.GetComponentInParent<WaterWhirlpool>();
		this.whirlpoolCollider = this.whirlpool.myWhirlpoolCollider;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// An inactive whirlpool leaves entering objects untouched.
		if (!this.whirlpool.isWhirlpoolActive)
		{
			return;
		}
		// All three run on every entry; each filters by tag, so only the one matching the object's
		// tag has any effect.
		this.ApplyToCharacter(other);
		this.ApplyToScrap(other);
		this.ApplyToCannon(other);
	}

	private void ApplyToCharacter(Collider2D other)
	{
		if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("Player"))
		{
			CharacterPart component = other.gameObject.GetComponent<CharacterPart>();
			if (component == null)
			{
				return;
			}
			CharacterLogic gop = component.characterLogic;
			if (gop != null)
			{
				if (!gop.isDead)
				{
					gop.killedByWhirlpool = true;
					gop.StickmanDeath();
				}
				// Only the first rigidbody in mRigidRef gets the new values.
				gop.mRigidRef[0].mass = this.characterMass;
				gop.mRigidRef[0].gravityScale = this.characterGravityScale;
				gop.mRigidRef[0].drag = this.characterDrag;
				// isDead is read again after the kill call: a character still alive stops
				// colliding with the whirlpool collider, while a dead one collides with it again.
				if (!gop.isDead)
				{
					Physics2D.IgnoreCollision(other, this.whirlpoolCollider, true);
				}
				else
				{
					Physics2D.IgnoreCollision(other, this.whirlpoolCollider, false);
				}
			}
		}
	}

	private void ApplyToCannon(Collider2D other)
	{
		if (other.gameObject.CompareTag("Cannon") || other.gameObject.CompareTag("BossCannon"))
		{
			Rigidbody2D component = other.gameObject.GetComponent<Rigidbody2D>();
			if (component != null)
			{
				component.mass = this.cannonMass;
				component.gravityScale = this.cannonGravityScale;
				component.drag = this.cannonDrag;
			}
		}
	}

	private void ApplyToScrap(Collider2D other)
	{
		if (other.gameObject.CompareTag("ScrapPart"))
		{
			ShipScrap component = other.gameObject.GetComponent<ShipScrap>();
			if (component != null)
			{
				component.SetScrapPartsWeightInWhirlpool(this.scrapMass, this.scrapGravityScale, this.scrapDrag);
			}
		}
	}

	[Space(10f)]
	public float scrapMass = 30f;

	public float scrapGravityScale = 2f;
}
