using System.Collections.Generic;
using UnityEngine;
using Logic;


public class ShipModule : MonoBehaviour
{
	public ShipMain Ship;
	public ModulePart Part;
	public ShipModule[] ConnectedModules;
	public bool IsDestroyed;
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
		// Cached at Awake, so loops that use partCount never see parts added to Parts later;
		// GetCriticalParts reads the live Count instead.
		partCount = Parts.Count;
		AssignPartIndices();
	}

	private void DamageCriticalPart(ShipScrap shipScrap, float damage, Projectile projectile)
	{
		if (ContainsPart(shipScrap) && shipScrap.IsCritical)
		{
			for (int i = 0; i < partCount; i++)
			{
				// Sail parts (ScrapType.Parus) are spared when a critical part is hit.
				if (Parts[i] != null && Parts[i].Type != ScrapType.Parus)
				{
					Parts[i].DealDamage(damage);
				}
			}
		}
		// Runs even when the hit part is not critical or not in this list; it only acts once
		// IsDestroyed is set.
		DestroyConnectedModules();
		// Checked after the damage loop, so a critical part destroyed by this same hit sinks the
		// boat now.
		if (shipScrap.IsCritical && shipScrap.IsDestroyed)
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
			// Throws if an entry is null at Awake, although later loops allow null entries.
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

	/// <summary>
	/// Damage must be strictly greater than minDamage; with the default 10, a hit of exactly 10
	/// does nothing.
	/// </summary>
	public void PartsDestruction(ShipScrap shipScrap, float damage, Projectile projectile = null, float minDamage = 10f)
	{
		if (!IsAboveThreshold(damage, minDamage))
		{
			return;
		}
		// Queued before damage is applied; the delayed check then sees whether this hit drowned or
		// downed the ship and credits the projectile.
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
		if (Ship.IsDead)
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
		// Runs for every side, but acts only on a flying ship of type Flying.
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
			// Damages every chain part from the hit part's index to the end of the list, never the
			// ones before it. Example: a hit on index 2 of 5 damages indices 2, 3 and 4 when they
			// are chain parts.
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
			// Relies on Index set in Awake matching the list position.
			int index = shipScrap.Index;
			return Parts[index];
		}
		return null;
	}

	private void RotateBalloon(bool right)
	{
		Ship.FlyingShip.RotateBalloon(right);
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
		// Returns null, not an empty list, when no critical part exists.
		if (criticalParts.Count <= 0)
		{
			return null;
		}
		return criticalParts;
	}

	private void SinkSide(ModulePart module, float damage = 0f)
	{
		// Fires on every module of the hull are put out before sinking starts.
		DisableAllFires();
		switch (module)
		{
			case ModulePart.Left:
				Ship.Sinking.LeftBoat(damage);
				break;
			case ModulePart.Center:
				Ship.Sinking.CenterBoat(damage);
				if (Ship.Type == ShipMain.ShipType.Submarine)
				{
					Ship.MakeAllModulesOnScrap(false);
				}
				break;
			case ModulePart.Right:
				Ship.Sinking.RightBoat(damage);
				break;
		}
	}

	private void DisableAllFires()
	{
		for (int i = 0; i < Ship.Hull.Modules.Length; i++)
		{
			ShipModule shipModule = Ship.Hull.Modules[i];
			for (int l = 0; l < shipModule.Parts.Count; l++)
			{
				if (shipModule.Parts[l] != null && !shipModule.Parts[l].IsDestroyed && shipModule.Parts[l].Fire != null)
				{
					shipModule.Parts[l].Fire.DisableFire(true);
				}
			}
		}
	}

	public void DrownFlyingShip()
	{
		if (Ship.IsFlying && Ship.Type == ShipMain.ShipType.Flying)
		{
			Ship.FlyingShip.StopMoving();
			Ship.FlyingShip.IfAllSidesDestroyed();
			Ship.FlyingShip.TriggerBalloonToSky();
			Ship.FlyingShip.TriggerShipRigidbody();
			Ship.FlyingShip.ActivateRagdolls();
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
		if (shipScrap.Ship == null)
		{
			return;
		}
		if (Ship.IsDead)
		{
			return;
		}
		if (shipScrap.Ship.IsFlying)
		{
			DelayedCall.Run(this, () =>
			{
				if (shipScrap.Ship.FlyingShip.IsDestroyed)
				{
					projectile.ProjectileKillShip(Ship);
				}
			});
		}
		else
		{
			DelayedCall.Run(this, () =>
			{
				if (shipScrap.Ship.Sinking.IsDrowned)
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
					// A null entry ends the whole loop, so modules listed after it are not
					// destroyed.
					return;
				}
				for (int l = 0; l < shipModule.partCount; l++)
				{
					if (shipModule.Parts[l] != null)
					{
						// 100000 is used as damage large enough to destroy any part.
						shipModule.Parts[l].DealDamage(100000f);
					}
				}
			}
		}
	}

	public void SetModuleDestroyed()
	{
		IsDestroyed = true;
		// A flying ship only tilts when a module is lost; a surface ship destroys all parts, which
		// also drowns the boat.
		if (Ship.IsFlying)
		{
			TiltFlyingShip();
		}
		else if (!Ship.IsDead)
		{
			DestroyAllModuleParts();
		}
	}

	private void TiltFlyingShip()
	{
		if (Ship.IsFlying && Ship.Type == ShipMain.ShipType.Flying)
		{
			if (Part == ModulePart.Left)
			{
				// The left module tilts the balloon with right = false, the right module with
				// true; the center does not tilt.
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
		Ship.FlyingShip.ShipSideDestroyed(left);
	}

	private void DestroyAllFlyingShipSides()
	{
		Ship.FlyingShip.DestroyAllSides();
	}
}
