/*
 * Turns this object into a sail that attaches to a ship. When its trigger meets an object tagged
 * SailCollider, it registers with that object's SailDetector, if there is one, and pins its Cloth
 * to that object's CapsuleCollider. Start caches the Cloth and BoxCollider that this step uses.
 */
using UnityEngine;
using UnityEngine.Events;

public class ParusCheckProjectile : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("SailCollider"))
		{
			SailDetector component = other.gameObject.GetComponent<SailDetector>();
			if (component != null)
			{
				component.SetParus(this);
			}
			this.AttachCapsuleCollider(other);
		}
	}

	private void Start()
	{
		this.cloth = base.GetComponent<Cloth>();
		this.boxCollider = base.GetComponent<BoxCollider>();
		// RunDelayed schedules DisableParent on this component after 5 seconds.
		this.RunDelayed(new UnityAction(this.DisableParent), 5f);
	}

	private void DisableParent()
	{
		// Assumes this object has a parent; deactivating the parent also hides this sail.
		GameObject gameObject = base.transform.parent.gameObject;
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	private void AttachCapsuleCollider(Collider sailCollider)
	{
		if (this.cloth != null)
		{
			CapsuleCollider[] capsuleColliders = this.cloth.capsuleColliders;
			CapsuleCollider component = sailCollider.GetComponent<CapsuleCollider>();
			// Only the first capsule slot is overwritten, so the Cloth must already have at least
			// one slot. The array is then assigned back as a whole. Disabling the box collider
			// stops further trigger contacts through it.
			capsuleColliders[0] = component;
			this.cloth.capsuleColliders = capsuleColliders;
			this.boxCollider.enabled = false;
		}
	}

	[HideInInspector]
	public Cloth cloth;

	private BoxCollider boxCollider;
}
