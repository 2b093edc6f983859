/*
 * Applies resin oil to enemies under a stream collider. OnEnable plays a sound, waits
 * captureColliderEnableTime seconds, then enables the collider passed to GetCollider and hits each
 * Enemy-tagged overlap that is neither in a transaction nor burning. It records the characters
 * that catch fire, and on destroy it disables the collider and destroys each recorded character's
 * object.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class TowerResin : MonoBehaviour
{
	public Transform startPositionTransform;

	public Transform endPositionTransform;

	private BoxCollider2D myCotaCollider;

	public List<CharacterLogic> myColumnStreams = new List<CharacterLogic>();

	private float captureColliderEnableTime = 1.5f;

	private void UpdateColumnStreamsList(CharacterLogic characterLogic)
	{
		// Only characters burning after the hit are kept, each once, because one character can own
		// several tagged parts.
		if (characterLogic.isFire && !myColumnStreams.Contains(characterLogic))
		{
			myColumnStreams.Add(characterLogic);
		}
	}

	private void DestroyAllColumns()
	{
		if (myColumnStreams.Count == 0)
		{
			return;
		}
		for (int i = 0; i < myColumnStreams.Count; i++)
		{
			if (myColumnStreams[i] != null)
			{
				Object.Destroy(myColumnStreams[i].gameObject);
			}
		}
	}

	public void GetCollider(BoxCollider2D streamCollider)
	{
		myCotaCollider = streamCollider;
	}

	private void QueryForEnemies()
	{
		// The box is axis-aligned at angle 0, centred on the collider's transform and sized by its
		// size. GetCollider must have run before this, or myCotaCollider is null.
		Collider2D[] array = Physics2D.OverlapBoxAll(myCotaCollider.transform.position, myCotaCollider.size, 0f);
		foreach (Collider2D collider2D in array)
		{
			if (collider2D.gameObject.CompareTag("Enemy"))
			{
				CharacterLogic characterLogic = collider2D.GetComponent<CharacterPart>().characterLogic;
				if (!characterLogic.inTransaction && !characterLogic.isFire)
				{
					characterLogic.HitByResinOil();
					UpdateColumnStreamsList(characterLogic);
				}
			}
		}
	}

	public void SetStreamPositions(Vector3 streamStartWorldPosition, Vector3 streamEndWorldPosition)
	{
		startPositionTransform.position = streamStartWorldPosition;
		endPositionTransform.position = streamEndWorldPosition;
	}

	private void OnEnable()
	{
		SoundMgr.Instance.ResinSound();
		Invoke("EnableCollider", captureColliderEnableTime);
	}

	private void EnableCollider()
	{
		myCotaCollider.enabled = true;
		QueryForEnemies();
	}

	private void OnDestroy()
	{
		if (myCotaCollider != null)
		{
			myCotaCollider.enabled = false;
		}
		DestroyAllColumns();
	}
}
