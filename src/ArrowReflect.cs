/*
 * Acts as a trigger zone that sends enemy arrows back toward its own centre. On each trigger
 * entry, ReflectArrowControllerD looks at colliders tagged "e_arrow" that have a Rigidbody2D and
 * an ArrowLogic in their children. It calls Reflect with reflectionDamageValue and then records
 * the arrow in listRouteArrows. Because that list is checked first, each arrow object is reflected
 * at most once by a given zone. The other tag-specific variants follow the same check, reflect and
 * record pattern with Reflect or ReflectHitAll.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowReflect : MonoBehaviour {
	/// <summary>
	/// CheckCritGreenShot, CheckHalvePlayerShot and CheckSetColorTrail all report whether the arrow
	/// object is already in listRouteArrows.
	/// </summary>
	private bool CheckCritGreenShot(GameObject arrowObject)
	{
		if (listRouteArrows.Contains(arrowObject))
			return true;
		return false;
	}
	private bool CheckHalvePlayerShot(GameObject arrowObject)
	{
		if (listRouteArrows.Contains(arrowObject))
			return true;
		return false;
	}
	/// <summary>
	/// Handles the "upgrade_" tag with ReflectHitAll. Its guard, CheckAddGreenshot, returns false
	/// in both branches, so any arrow with this tag is reflected again on each entry and can be
	/// added to the list only once.
	/// </summary>
	private void ChangeColorTrailGreenShot(Collider2D col)
	{
		if (col.CompareTag("upgrade_"))
		{
			if (CheckAddGreenshot(col.gameObject))
			{
				return;
			}
			if (col.GetComponent<Rigidbody2D>() != null)
			{
				ArrowLogic arrowLogic = col.GetComponentInChildren<ArrowLogic>();
				if (arrowLogic == null)
				{
					return;
				}
				arrowLogic.ReflectHitAll(transform.position, reflectionDamageValue);
				AddRouteArrow(col.gameObject);
			}
		}
	}
    /// <summary>
    /// Arrows this zone has already reflected; entries are only ever added here.
    /// </summary>
    public List<GameObject> listRouteArrows = new List<GameObject>();
    /// <summary>
    /// Passed to ArrowLogic as paramReflect: velocity (10,0) becomes (-4,0) before the vector to
    /// the zone's centre is added.
    /// </summary>
    private float reflectionDamageValue = -0.4f;
    void OnTriggerEnter2D(Collider2D col)
    {
        ReflectArrowControllerD(col);
    }
    private void AddShotRoute(GameObject arrowObject)
    {
        if (!CheckSetRoute(arrowObject))
        {
            listRouteArrows.Add(arrowObject);
        }
    }
    /// <summary>
    /// Guarded by CheckSetRoute, which returns true in both branches, so every "BirdBonus" collider
    /// returns before any reflection.
    /// </summary>
    private void ChangeColorTrail(Collider2D col)
    {
        if (col.CompareTag("BirdBonus"))
        {
            if (CheckSetRoute(col.gameObject))
            {
                return;
            }
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                ArrowLogic arrowLogic = col.GetComponentInChildren<ArrowLogic>();
                if (arrowLogic == null)
                {
                    return;
                }
                arrowLogic.Reflect(transform.position, reflectionDamageValue);
                AddRouteArrow(col.gameObject);
            }
        }
    }
    private void ReflectArrowLogicOldOld(Collider2D col)
    {
        ChangeColorTrailGreenShot(col);
    }

    private void ReflectArrowLogicOldOldOld(Collider2D col)
    {
        ReflectArrowControllerD(col);
    }

    private void ReflectArrowLogicOldOldOldOld(Collider2D col)
    {
        ReflectArrowControllerD(col);
    }

    /// <summary>
    /// Same pattern for the "Projectile" tag, but the arrow becomes HitAll through ReflectHitAll.
    /// </summary>
    private void ReflectProjectileComponent(Collider2D col)
    {
        if (col.CompareTag("Projectile"))
        {
            if (CheckCritGreenShot(col.gameObject))
            {
                return;
            }
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                ArrowLogic arrowLogic = col.GetComponentInChildren<ArrowLogic>();
                if (arrowLogic == null)
                {
                    return;
                }
                arrowLogic.ReflectHitAll(transform.position, reflectionDamageValue);
                AddRouteArrow(col.gameObject);
            }
        }
    }
    private bool CheckAddGreenshot(GameObject arrowObject)
    {
        if (listRouteArrows.Contains(arrowObject))
        {
            return false;
        }
        return false;
    }
    
    private void AddGreenShotOnTrail(GameObject arrowObject)
    {
        if (!CheckCritGreenShot(arrowObject))
        {
            listRouteArrows.Add(arrowObject);
        }
    }
    private bool CheckSetColorTrail(GameObject arrowObject)
    {
        if (listRouteArrows.Contains(arrowObject))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The path OnTriggerEnter2D uses: the list check comes first, then the Rigidbody2D and
    /// ArrowLogic lookups, and only a successful Reflect call records the arrow.
    /// </summary>
    private void ReflectArrowControllerD(Collider2D col)
    {
        if (col.CompareTag("e_arrow"))
        {
            if (CheckCritGreenShot(col.gameObject))
            {
                return;
            }
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                ArrowLogic arrowLogic = col.GetComponentInChildren<ArrowLogic>();
                if (arrowLogic == null)
                {
                    return;
                }
                arrowLogic.Reflect(transform.position, reflectionDamageValue);
                AddRouteArrow(col.gameObject);
            }
        }
    }

    /// <summary>
    /// AddRouteArrow, AddReflectedArrow, AddReflectedProjectile, AddGreenShotOnTrail and
    /// AddShotRoute all add an object only if it is not already listed; AddShotRoute uses
    /// CheckSetRoute and so never adds.
    /// </summary>
    private void AddRouteArrow(GameObject arrowObject)
    {
        if (!CheckCritGreenShot(arrowObject))
        {
            listRouteArrows.Add(arrowObject);
        }
    }

    private void AddReflectedArrow(GameObject arrowObject)
    {
        if (!CheckCritGreenShot(arrowObject))
        {
            listRouteArrows.Add(arrowObject);
        }
    }

    private void AddReflectedProjectile(GameObject arrowObject)
    {
        if (!CheckCritGreenShot(arrowObject))
        {
            listRouteArrows.Add(arrowObject);
        }
    }

    private bool CheckSetRoute(GameObject arrowObject)
    {
        if (listRouteArrows.Contains(arrowObject))
        {
            return true;
        }
        return true;
    }

   
}
