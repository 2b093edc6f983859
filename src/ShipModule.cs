/*
 * A Unity component that holds the scrap parts of one ship section (left, center or right) and
 * routes incoming damage to them. PartsDestruction drops hits at or below a minimum and queues an
 * end-of-frame kill check for the projectile. It then picks critical, chain or single-part damage
 * from the hit part's flags. Critical hits can cascade into connected modules and sink the boat
 * through DrownBoat, which either sinks a side or breaks a flying ship's side before running
 * flying, kamikaze and special-weapon teardown. The part indices set in Awake are what chain and
 * single-part damage rely on.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;


public class ShipModule : MonoBehaviour
{
	public ShipMain Ship;
	public ModulePart Part;
	public ShipModule[] ConnectedModules;
	public bool IsDestroyed;
	/// <summary>
	/// Captured once in Awake, so parts added to Parts later are skipped by every loop bounded by
	/// it; GetCriticalParts uses Parts.Count instead.
	/// </summary>
	private int partCount;
	public List<ShipScrap> Parts = new List<ShipScrap>();

	public enum ModulePart
	{
		None = 0,
		Left = 1,
		Center = 2,
		Right = 3,
	}

	private void Awake()
	{
		partCount = Parts.Count;
		// Index has to be set here before any damage call, because DamageChainParts and GetPart
		// read it as a position in Parts.
		AssignPartIndices();
	}

	private void DamageCriticalPart(ShipScrap shipScrap, float damage, Projectile projectile)
	{
		// A part that does not belong to this module deals no spread damage, but connected modules
		// and drowning are still checked below.
		if (ContainsPart(shipScrap) && shipScrap.IsCritical)
		{
			for (int i = 0; i < partCount; i++)
			{
				// Sail parts (ShipPartType.Parus) are spared when a critical part is hit.
				if (Parts[i] != null && Parts[i].shipPart != ShipPartType.Parus)
				{
					Parts[i].DealDamage(damage);
				}
			}
		}
		// Has an effect only once SetModuleDestroyed has set IsDestroyed.
		DestroyConnectedModules();
		if (shipScrap.IsCritical && shipScrap.died)
		{
			DrownBoat();
		}
	}

	public void DestroyAllModuleParts()
	{
		for (int i = 0; i < partCount; i++)
		{
			if (Parts[i] != null)
			{
				// 100000 is used as a kill-everything amount, here and for connected modules.
				Parts[i].DealDamage(100000f);
			}
		}
		DestroyConnectedModules();
		DrownBoat();
	}

	private bool ContainsPart(ShipScrap shipScrap)
	{
		if (Parts.Contains(shipScrap))
		{
			return true;
		}
		return false;

	}

	private void AssignPartIndices()
	{
		for (int i = 0; i < partCount; i++)
		{
			Parts[i].Index = i;
		}
	}

	public void PartsDestructionOverTime(ShipScrap shipScrap, float damage)
	{
		if (shipScrap.IsCritical)
		{
			DamageCriticalPart(shipScrap, damage, null);
		}
		else if (shipScrap.IsChainPart && !shipScrap.IsCritical)
		{
			DamageChainParts(shipScrap, damage);
		}
		else
		{
			DamageSinglePart(shipScrap, damage);
		}
	}

	public void PartsDestruction(ShipScrap shipScrap, float damage, Projectile projectile = null, float minDamage = 10f)
	{
		// The comparison is strict: with the default minDamage of 10, a hit of 10 is ignored and a
		// hit of 10.5 goes through.
		if (!IsAboveThreshold(damage, minDamage))
		{
			return;
		}
		// Called before damage is dealt, but its checks are deferred to the end of the frame, so
		// they see the sinking state that this hit produced.
		ProjectileKillShip(shipScrap, projectile);
		if (shipScrap.IsCritical)
		{
			DamageCriticalPart(shipScrap, damage, projectile);
		}
		else if (shipScrap.IsChainPart && !shipScrap.IsCritical)
		{
			DamageChainParts(shipScrap, damage);
		}
		else
		{
			DamageSinglePart(shipScrap, damage);
		}
	}

	public void DrownBoat()
	{
		// Keeps a ship that is already scrap from being sunk or torn apart a second time.
		if (Ship.IsOnScrapAlready)
		{
			return;
		}
		if (Part == ModulePart.Left)
		{
			if (!Ship.IsFlying)
			{
				SinkSide(ModulePart.Left, 0f);
			}
			else
			{
				DestroyFlyingShipSide(true);
			}
		}
		if (Part == ModulePart.Center)
		{
			if (!Ship.IsFlying)
			{
				SinkSide(ModulePart.Center, 0f);
			}
			else
			{
				DestroyAllFlyingShipSides();
			}
		}
		if (Part == ModulePart.Right)
		{
			if (!Ship.IsFlying)
			{
				SinkSide(ModulePart.Right, 0f);
			}
			else
			{
				DestroyFlyingShipSide(false);
			}
		}
		// Called for every section, but it only acts on flying ships of the Flying category.
		DrownFlyingShip();
		ExplodeKamikadzeBomb();
		DestroySpecialWeapons();
	}

	private void DestroySpecialWeapons()
	{
		if (Ship != null)
		{
			Ship.DestroySpecialWeapons();
		}
	}

	private void ExplodeKamikadzeBomb()
	{
		KamikadzeShip kamikadzeShip = Ship.GetComponent<KamikadzeShip>();
		if (kamikadzeShip != null)
		{
			kamikadzeShip.ExplodeKamikadzeBomb(false, false);
		}
	}

	private void DamageChainParts(ShipScrap shipScrap, float damage)
	{
		if (ContainsPart(shipScrap) && shipScrap.IsChainPart)
		{
			int startIndex = shipScrap.Index;
			// Damage runs from the hit index to the end only; a hit on index 3 of 6 damages chain
			// parts 3, 4 and 5 and leaves 0 to 2 untouched.
			for (int i = startIndex; i < partCount; i++)
			{
				if (Parts[i] != null && Parts[i].IsChainPart)
				{
					Parts[i].DealDamage(damage);
				}
			}
		}
	}

	private void DamageSinglePart(ShipScrap shipScrap, float damage)
	{
		if (ContainsPart(shipScrap))
		{
			ShipScrap part = GetPart(shipScrap);
			if (part != null)
			{
				part.DealDamage(damage);
			}
		}
	}

	private ShipScrap GetPart(ShipScrap shipScrap)
	{
		if (ContainsPart(shipScrap))
		{
			int index = shipScrap.Index;
			// Relies on Index still matching the part's position in Parts.
			return Parts[index];
		}
		return null;
	}

	private void RotateBalloon(bool right)
	{
		Ship._flyingShip.RotateBalloon(right);
	}

	public List<ShipScrap> GetCriticalParts()
	{
		List<ShipScrap> criticalParts = new List<ShipScrap>();
		for (int i = 0; i < Parts.Count; i++)
		{
			if (Parts[i] != null && ContainsPart(Parts[i]) && Parts[i].IsCritical)
			{
				criticalParts.Add(Parts[i]);
			}
		}
		// Returns null rather than an empty list, so callers must null-check.
		if (criticalParts.Count <= 0)
		{
			return null;
		}
		return criticalParts;
	}

	private void SinkSide(ModulePart module, float damage = 0f)
	{
		// Turns off fire on every living part of every module on the ship, not only this one.
		DisableAllFires();
		switch (module)
		{
			case ModulePart.Left:
				Ship._drownShip.LeftBoat(damage);
				break;
			case ModulePart.Center:
				Ship._drownShip.CenterBoat(damage);
				if (Ship.ThisShipCategory == ShipMain.ShipCategory.Submarine)
				{
					// For submarines, sinking the center also puts every module on scrap.
					Ship.MakeAllModulesOnScrap(false);
				}
				break;
			case ModulePart.Right:
				Ship._drownShip.RightBoat(damage);
				break;
		}
	}

	private void DisableAllFires()
	{
		for (int i = 0; i < Ship._shipModules.modules.Length; i++)
		{
			ShipModule shipModule = Ship._shipModules.modules[i];
			for (int l = 0; l < shipModule.Parts.Count; l++)
			{
				if (shipModule.Parts[l] != null && !shipModule.Parts[l].died && shipModule.Parts[l].shipOnFire != null)
				{
					shipModule.Parts[l].shipOnFire.DisableFire(true);
				}
			}
		}
	}

	public void DrownFlyingShip()
	{
		if (Ship.IsFlying && Ship.ThisShipCategory == ShipMain.ShipCategory.Flying)
		{
			Ship._flyingShip.StopMoving();
			Ship._flyingShip.IfAllSidesDestroyed();
			Ship._flyingShip.TriggerBalloonToSky();
			Ship._flyingShip.TriggerShipRigidbody();
			Ship._flyingShip.ActivateRagdolls();
		}
	}

	public void ProjectileKillShip(ShipScrap shipScrap, Projectile projectile)
	{
		if (projectile == null)
		{
			return;
		}
		if (shipScrap == null)
		{
			return;
		}
		if (shipScrap.shipMain == null)
		{
			return;
		}
		if (Ship.IsOnScrapAlready)
		{
			return;
		}
		if (shipScrap.shipMain.IsFlying)
		{
			this.RunAtEndOfFrame(() =>
			{
				if (shipScrap.shipMain._flyingShip.bEndGame)
				{
					projectile.ProjectileKillShip(Ship);
				}
			});
		}
		else
		{
			this.RunAtEndOfFrame(() =>
			{
				if (shipScrap.shipMain._drownShip.isDrowning)
				{
					projectile.ProjectileKillShip(Ship);
				}
			});
		}
	}

	private void DestroyConnectedModules()
	{
		if (ConnectedModules.Length == 0)
		{
			return;
		}
		if (IsDestroyed)
		{
			for (int i = 0; i < ConnectedModules.Length; i++)
			{
				ShipModule shipModule = ConnectedModules[i];
				if (shipModule == null)
				{
					// Returning here ends the whole loop, so modules listed after a null entry
					// take no damage.
					return;
				}
				for (int l = 0; l < shipModule.partCount; l++)
				{
					if (shipModule.Parts[l] != null)
					{
						shipModule.Parts[l].DealDamage(100000f);
					}
				}
			}
		}
	}

	public void SetModuleDestroyed()
	{
		IsDestroyed = true;
		// Flying ships only tilt here; their parts are not destroyed through this path.
		if (Ship.IsFlying)
		{
			TiltFlyingShip();
		}
		else if (!Ship.IsOnScrapAlready)
		{
			DestroyAllModuleParts();
		}
	}

	private void TiltFlyingShip()
	{
		if (Ship.IsFlying && Ship.ThisShipCategory == ShipMain.ShipCategory.Flying)
		{
			// Left passes false and right passes true; a center module does not tilt the balloon.
			if (Part == ModulePart.Left)
			{
				RotateBalloon(false);
			}
			else if (Part == ModulePart.Right)
			{
				RotateBalloon(true);
			}
		}
	}

	private bool IsAboveThreshold(float damage, float minDamage)
	{
		if (damage > minDamage)
		{
			return true;
		}
		return false;
	}

	private void DestroyFlyingShipSide(bool left)
	{
		Ship._flyingShip.ShipSideDestroyed(left);
	}

	private void DestroyAllFlyingShipSides()
	{
		Ship._flyingShip.DestroyAllSides();
	}
}
