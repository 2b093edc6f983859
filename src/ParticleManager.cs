/*
 * Keeps pools of pre-instantiated effect objects, one queue per ParticleType, and places them in
 * the scene on request while capping how many count as active. Awake fills every queue through
 * InitPools, so the prefab fields must be assigned before it runs. The show, spawn and prepare
 * methods share one path: check IsLimitReached, dequeue an object for the type, position it,
 * optionally re-parent it, toggle it and raise activeParticlesCount. OnParticleDisableCallback and
 * ReturnToPoolActive put an object back on a queue and lower the count. Each object's
 * ParticleCallback receives its queue in InitPooledParticle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
	public static ParticleManager Instance;

	public GameObject woodParticle;

	public GameObject stoneParticle;

	public GameObject metalParticle;

	public GameObject groundParticle;

	public GameObject waterEffect;

	public GameObject lightningBoltEffect;

	public GameObject cannonMuzzleFlashSmall;

	public GameObject cannonMuzzleFlashMedium;

	public GameObject cannonMuzzleFlashLarge;

	/// <summary>
	/// Objects handed out minus objects returned, floored at zero by DecreaseActiveCount, and
	/// compared with maxActiveParticles before any object is taken.
	/// </summary>
	public int activeParticlesCount;

	/// <summary>
	/// With the default 20, a request at count 19 succeeds and brings it to 20, after which every
	/// show, spawn or prepare call is refused until something is returned.
	/// </summary>
	public int maxActiveParticles = 20;

	/// <summary>
	/// Used for each of the wood, stone and metal queues, so those three hold 15 objects each; with
	/// the other sizes the pools total 100 instances, five times the default active cap.
	/// </summary>
	private int blockParticlesPoolSize = 15;

	private int groundPoolSize = 10;

	private int waterPoolSize = 10;

	private int lightningPoolSize = 15;

	private int smallFlashPoolSize = 15;

	private int mediumFlashPoolSize = 10;

	private int largeFlashPoolSize = 10;

	/// <summary>
	/// Each queue holds the idle instances of one prefab; objects leave on show, spawn or prepare
	/// and come back through OnParticleDisableCallback or ReturnToPoolActive.
	/// </summary>
	private Queue<GameObject> woodQueue;

	private Queue<GameObject> stoneQueue;

	private Queue<GameObject> metalQueue;

	private Queue<GameObject> groundQueue;

	private Queue<GameObject> waterQueue;

	private Queue<GameObject> lightningQueue;

	private Queue<GameObject> smallFlashQueue;

	private Queue<GameObject> mediumFlashQueue;

	private Queue<GameObject> largeFlashQueue;

	private bool IsLimitReached()
	{
		if (activeParticlesCount >= maxActiveParticles)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Grows a queue by instantiating amountToAdd more copies of the given prefab, the same as
	/// AddEffect; a count of zero or less adds nothing.
	/// </summary>
	public void AddParticles(GameObject particlesQueue, Queue<GameObject> referenceQueue, int amountToAdd)
	{
		for (int i = 0; i < amountToAdd; i++)
		{
			CreatePooledParticle(particlesQueue, referenceQueue);
		}
	}

	/// <summary>
	/// The object ends inactive yet activeParticlesCount still rises by one, so a prepared effect
	/// occupies a slot under maxActiveParticles until it goes back through a return method. A null
	/// object, as from an empty queue, leaves the count untouched.
	/// </summary>
	private void PlaceDisabled(GameObject particleGameObject, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (!(particleGameObject == null))
		{
			particleGameObject.transform.position = position;
			particleGameObject.transform.rotation = quaternion;
			// Without a parent the object keeps its current one, which is the manager while it
			// sits in the pool.
			if (parentTransform != null)
			{
				particleGameObject.transform.parent = parentTransform;
			}
			particleGameObject.SetActive(value: false);
			CountActiveParticle();
		}
	}

	/// <summary>
	/// Returns the placed object so SpawnParticle's caller can keep a handle, or null when the
	/// queue was empty.
	/// </summary>
	private GameObject PlaceEnabled(GameObject particleGameObject, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (particleGameObject == null)
		{
			return null;
		}
		particleGameObject.transform.position = position;
		particleGameObject.transform.rotation = quaternion;
		if (parentTransform != null)
		{
			particleGameObject.transform.parent = parentTransform;
		}
		particleGameObject.SetActive(value: true);
		CountActiveParticle();
		return particleGameObject;
	}

	/// <summary>
	/// Same behaviour as PrepareParticleDisabled.
	/// </summary>
	public void PrepareParticle(ParticleType particleType, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (!IsLimitReached())
		{
			// The limit is checked before the queue, so an empty queue yields null and the call
			// does nothing without touching the count.
			GameObject particleInactiveGameObjectFromQueue = GetParticle(particleType);
			PlaceDisabled(particleInactiveGameObjectFromQueue, position, quaternion, parentTransform);
		}
	}

	private GameObject ActivateParticle(GameObject particleGameObject, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (particleGameObject == null)
		{
			return null;
		}
		particleGameObject.transform.position = position;
		particleGameObject.transform.rotation = quaternion;
		if (parentTransform != null)
		{
			particleGameObject.transform.parent = parentTransform;
		}
		particleGameObject.SetActive(value: true);
		IncreaseActiveCount();
		return particleGameObject;
	}

	/// <summary>
	/// Maps each ParticleType to its queue; an unlisted type returns null, which every caller
	/// treats as nothing to place.
	/// </summary>
	private GameObject GetFromQueueByType(ParticleType particleType)
	{
		switch (particleType)
		{
		case ParticleType.Wood:
			return DequeueParticle(woodQueue);
		case ParticleType.Stone:
			return DequeueParticle(stoneQueue);
		case ParticleType.Metal:
			return DequeueParticle(metalQueue);
		case ParticleType.Ground:
			return DequeueParticle(groundQueue);
		case ParticleType.WaterEffect:
			return DequeueParticle(waterQueue);
		case ParticleType.LightningBoltEffect:
			return DequeueParticle(lightningQueue);
		case ParticleType.CannonMuzzleFlashSmall:
			return DequeueParticle(smallFlashQueue);
		case ParticleType.CannonMuzzleFlashMedium:
			return DequeueParticle(mediumFlashQueue);
		case ParticleType.CannonMuzzleFlashLarge:
			return DequeueParticle(largeFlashQueue);
		default:
			return null;
		}
	}

	private void Awake()
	{
		// Instance is overwritten by whichever manager wakes last.
		Instance = this;
		activeParticlesCount = 0;
		InitPools();
	}

	private GameObject DequeueParticle(Queue<GameObject> referenceQueue)
	{
		// Returns null instead of calling Dequeue on an empty queue, which would throw.
		if (referenceQueue.Count > 0)
		{
			GameObject result = referenceQueue.Dequeue();
			return result;
		}
		return null;
	}

	private GameObject GetSpareParticle(ParticleType particleType)
	{
		return GetSpareParticleByType(particleType);
	}

	private void DecreaseActiveCount()
	{
		// Floors at zero so a return with nothing counted cannot drive the count negative.
		if (activeParticlesCount > 0)
		{
			activeParticlesCount--;
		}
	}

	private void InitPooledParticle(Queue<GameObject> referenceQueue, GameObject go)
	{
		// The prefab must carry a ParticleCallback component, otherwise component is null and Init
		// throws.
		ParticleCallback component = go.GetComponent<ParticleCallback>();
		component.Init(referenceQueue);
		// Deactivated before entering the queue, so idle pool entries are not visible.
		go.SetActive(value: false);
		AddToQueue(referenceQueue, go);
	}

	private void ShowAt(GameObject particleGameObject, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (!(particleGameObject == null))
		{
			particleGameObject.transform.position = position;
			particleGameObject.transform.rotation = quaternion;
			if (parentTransform != null)
			{
				particleGameObject.transform.parent = parentTransform;
			}
			particleGameObject.SetActive(value: true);
			IncreaseActiveCount();
		}
	}

	private void IncreaseActiveCount()
	{
		activeParticlesCount++;
	}

	/// <summary>
	/// Queues the object, frees one active slot, hides it and re-parents it under the manager,
	/// undoing any parentTransform given when it was shown.
	/// </summary>
	public void OnParticleDisableCallback(Queue<GameObject> particlesQueue, GameObject particleGameObject)
	{
		AddToQueue(particlesQueue, particleGameObject);
		DecreaseActiveCount();
		particleGameObject.SetActive(value: false);
		particleGameObject.transform.SetParent(base.transform);
	}

	public void ShowParticle(ParticleType particleType, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (!IsLimitReached())
		{
			GameObject particleInactiveGameObjectFromQueue = GetParticle(particleType);
			ShowAt(particleInactiveGameObjectFromQueue, position, quaternion, parentTransform);
		}
	}

	/// <summary>
	/// Shows the effect unrotated.
	/// </summary>
	public void ShowParticle(ParticleType particleType, Vector3 position)
	{
		ShowParticle(particleType, position, Quaternion.identity);
	}

	private void CountActiveParticle()
	{
		activeParticlesCount++;
	}

	public void AddEffect(GameObject targetGameObject, Queue<GameObject> particlesQueue, int count)
	{
		for (int i = 0; i < count; i++)
		{
			CreatePooledParticle(targetGameObject, particlesQueue);
		}
	}

	/// <summary>
	/// Like ShowParticle but goes through GetSpareParticleByType, which for wood, water, medium and
	/// large flash types will not take the last object of the queue.
	/// </summary>
	public void ShowSpareParticle(ParticleType particleType, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (!IsLimitReached())
		{
			GameObject gameObject = GetSpareParticle(particleType);
			ShowAt(gameObject, position, quaternion, parentTransform);
		}
	}

	private GameObject GetParticle(ParticleType particleType)
	{
		return GetFromQueueByType(particleType);
	}

	private void InitPools()
	{
		woodQueue = new Queue<GameObject>(blockParticlesPoolSize);
		stoneQueue = new Queue<GameObject>(blockParticlesPoolSize);
		metalQueue = new Queue<GameObject>(blockParticlesPoolSize);
		groundQueue = new Queue<GameObject>(groundPoolSize);
		waterQueue = new Queue<GameObject>(waterPoolSize);
		lightningQueue = new Queue<GameObject>(lightningPoolSize);
		smallFlashQueue = new Queue<GameObject>(smallFlashPoolSize);
		mediumFlashQueue = new Queue<GameObject>(mediumFlashPoolSize);
		largeFlashQueue = new Queue<GameObject>(largeFlashPoolSize);
		// Fills the three block queues in step, one of each per pass; the effect queues are then
		// filled with AddEffect.
		for (int i = 0; i < blockParticlesPoolSize; i++)
		{
			CreatePooledParticle(woodParticle, woodQueue);
			CreatePooledParticle(stoneParticle, stoneQueue);
			CreatePooledParticle(metalParticle, metalQueue);
		}
		AddEffect(groundParticle, groundQueue, groundPoolSize);
		AddEffect(waterEffect, waterQueue, waterPoolSize);
		AddEffect(lightningBoltEffect, lightningQueue, lightningPoolSize);
		AddEffect(cannonMuzzleFlashSmall, smallFlashQueue, smallFlashPoolSize);
		AddEffect(cannonMuzzleFlashMedium, mediumFlashQueue, mediumFlashPoolSize);
		AddEffect(cannonMuzzleFlashLarge, largeFlashQueue, largeFlashPoolSize);
	}

	/// <summary>
	/// Returns null both when the cap is reached and when the type's queue is empty, so callers
	/// must check the result; ShowParticleGO behaves the same.
	/// </summary>
	public GameObject SpawnParticle(ParticleType particleType, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (IsLimitReached())
		{
			return null;
		}
		GameObject particleInactiveGameObjectFromQueue = GetParticle(particleType);
		GameObject result = PlaceEnabled(particleInactiveGameObjectFromQueue, position, quaternion, parentTransform);
		return result;
	}

	public GameObject ShowParticleGO(ParticleType particleType, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (IsLimitReached())
		{
			return null;
		}
		GameObject particleInactiveGameObjectFromQueue = GetParticle(particleType);
		GameObject result = ActivateParticle(particleInactiveGameObjectFromQueue, position, quaternion, parentTransform);
		return result;
	}

	/// <summary>
	/// Like OnParticleDisableCallback but leaves the object active, so a visible object sits in the
	/// queue and is handed out as is by the next request.
	/// </summary>
	public void ReturnToPoolActive(Queue<GameObject> particlesQueue, GameObject particleGameObject)
	{
		AddToQueue(particlesQueue, particleGameObject);
		DecreaseActiveCount();
		particleGameObject.SetActive(value: true);
		particleGameObject.transform.SetParent(base.transform);
	}

	private GameObject DequeueSpareParticle(Queue<GameObject> referenceQueue)
	{
		// Requires at least two entries, so one object stays queued: with 2 queued it returns one
		// and leaves 1, with 1 queued it returns null.
		if (referenceQueue.Count > 1)
		{
			GameObject result = referenceQueue.Dequeue();
			return result;
		}
		return null;
	}

	private void CreatePooledParticle(GameObject particleGameObject, Queue<GameObject> referenceQueue)
	{
		// Each instance starts as a child of the manager.
		GameObject gameObject = UnityEngine.Object.Instantiate(particleGameObject, base.transform);
		InitPooledParticle(referenceQueue, gameObject);
	}

	public void PrepareParticleDisabled(ParticleType particleType, Vector3 position, Quaternion quaternion, Transform parentTransform = null)
	{
		if (!IsLimitReached())
		{
			GameObject particleInactiveGameObjectFromQueue = GetParticle(particleType);
			PlaceDisabled(particleInactiveGameObjectFromQueue, position, quaternion, parentTransform);
		}
	}

	private GameObject GetSpareParticleByType(ParticleType particleType)
	{
		// Only Wood, WaterEffect, CannonMuzzleFlashMedium and CannonMuzzleFlashLarge use
		// DequeueSpareParticle; the other types dequeue exactly as GetFromQueueByType does.
		switch (particleType)
		{
		case ParticleType.Wood:
			return DequeueSpareParticle(woodQueue);
		case ParticleType.Stone:
			return DequeueParticle(stoneQueue);
		case ParticleType.Metal:
			return DequeueParticle(metalQueue);
		case ParticleType.Ground:
			return DequeueParticle(groundQueue);
		case ParticleType.WaterEffect:
			return DequeueSpareParticle(waterQueue);
		case ParticleType.LightningBoltEffect:
			return DequeueParticle(lightningQueue);
		case ParticleType.CannonMuzzleFlashSmall:
			return DequeueParticle(smallFlashQueue);
		case ParticleType.CannonMuzzleFlashMedium:
			return DequeueSpareParticle(mediumFlashQueue);
		case ParticleType.CannonMuzzleFlashLarge:
			return DequeueSpareParticle(largeFlashQueue);
		default:
			return null;
		}
	}

	public void AddToQueue(Queue<GameObject> referenceQueue, GameObject particleGameObject)
	{
		referenceQueue.Enqueue(particleGameObject);
	}
}
