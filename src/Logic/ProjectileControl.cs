using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
	/// <summary>
	/// The catalogue of the catapult's projectiles: their prefabs and names in shop order, how many of
	/// each the player holds (slot 0, the plain stone, is never used up), the two projectiles put in
	/// the battle slots, and a pool of made shots per catalogue entry.
	/// </summary>
	public class ProjectileControl : MonoBehaviour
	{
		public static ProjectileControl Instance;

		public GameObject[] projectiles;
		public ProjectileBehaviour.ProjectileRank[] projectileRanks;

		/// <summary>
		/// Catalogue indexes of the projectiles in the two battle slots.
		/// </summary>
		public int[] equippedProjectiles = new int[2];

		private int[] counts;
		private List<Projectile>[] pools;
		// Kept in PlayerPrefs under a prefix plus an index, as SkillsControl keeps the skills.
		const string countKey = "projectileCount_";
		const string slotKey = "projectileSlot_";

		/// <summary>
		/// One catalogue for the whole game: the saved data and the statistics read it from the first
		/// scene on.
		/// </summary>
		private void Awake()
		{
			if (Instance != null)
			{
				Destroy(base.gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(base.gameObject);
			if (projectileRanks == null || projectileRanks.Length < projectiles.Length)
			{
				projectileRanks = new ProjectileBehaviour.ProjectileRank[projectiles.Length];
				for (int i = 0; i < projectileRanks.Length; i++)
				{
					projectileRanks[i] = (ProjectileBehaviour.ProjectileRank)i;
				}
			}
			counts = new int[projectiles.Length];
			pools = new List<Projectile>[projectiles.Length];
			for (int i = 0; i < projectiles.Length; i++)
			{
				pools[i] = new List<Projectile>();
				counts[i] = PlayerPrefs.GetInt(countKey + i);
			}
			for (int i = 0; i < equippedProjectiles.Length; i++)
			{
				equippedProjectiles[i] = PlayerPrefs.GetInt(slotKey + i);
			}
		}

		public int GetProjectilesLenght()
		{
			return projectiles.Length;
		}

		public int GetProjectileCount(int index)
		{
			return counts[index];
		}

		/// <summary>
		/// A projectile can be thrown when it is the plain stone or when some are left.
		/// </summary>
		public bool HasProjectile(int index)
		{
			return index == 0 || (index > 0 && index < projectiles.Length && counts[index] > 0);
		}

		/// <summary>
		/// Adds bought projectiles; returns how many the player now holds.
		/// </summary>
		public int BuyProjectile(int index, int count)
		{
			counts[index] += count;
			PlayerPrefs.SetInt(countKey + index, counts[index]);
			return counts[index];
		}

		/// <summary>
		/// One projectile was thrown; the plain stone is never used up.
		/// </summary>
		public void UseProjectile(int index)
		{
			if (index > 0 && counts[index] > 0)
			{
				counts[index]--;
				PlayerPrefs.SetInt(countKey + index, counts[index]);
			}
		}

		/// <summary>
		/// Puts the projectile in the first battle slot holding the plain stone (0); -1 when it is
		/// already in a slot or both are taken.
		/// </summary>
		public int EquipProjectile(int index)
		{
			if (index <= 0 || equippedProjectiles[0] == index || equippedProjectiles[1] == index)
			{
				return -1;
			}
			for (int i = 0; i < equippedProjectiles.Length; i++)
			{
				if (equippedProjectiles[i] == 0)
				{
					equippedProjectiles[i] = index;
					PlayerPrefs.SetInt(slotKey + i, index);
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The battle slot goes back to the plain stone.
		/// </summary>
		public void ClearSlot(int slot)
		{
			equippedProjectiles[slot] = 0;
			PlayerPrefs.SetInt(slotKey + slot, 0);
		}

		public void SetCurrentSlots(ProjectileSavedData data)
		{
			for (int i = 0; i < equippedProjectiles.Length && i < data.selectedProjectiles.Length; i++)
			{
				equippedProjectiles[i] = data.selectedProjectiles[i];
			}
			for (int i = 0; i < data.projectileData.Length && i < projectiles.Length; i++)
			{
				OverwriteProjectileData(i, data);
			}
		}

		public void OverwriteProjectileData(int id, ProjectileSavedData data)
		{
			if (id < 0 || id >= projectiles.Length || id >= data.projectileData.Length || data.projectileData[id] == null)
			{
				return;
			}
			counts[id] = data.projectileData[id].projectileCount;
		}

		/// <summary>
		/// Hands out a shot of the catalogue entry: a pooled one when there is one, else a new one.
		/// </summary>
		public Projectile GetProjectile(int index)
		{
			Projectile projectile = null;
			List<Projectile> pool = pools[index];
			while (pool.Count > 0 && projectile == null)
			{
				projectile = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
			}
			if (projectile == null)
			{
				projectile = Instantiate(projectiles[index]).GetComponent<Projectile>();
			}
			projectile.poolIndex = index;
			projectile.projectileRank = projectileRanks[index];
			projectile.gameObject.SetActive(true);
			return projectile;
		}

		public void ReturnProjectile(Projectile projectile)
		{
			projectile.gameObject.SetActive(false);
			projectile.transform.parent = base.transform;
			if (!pools[projectile.poolIndex].Contains(projectile))
			{
				pools[projectile.poolIndex].Add(projectile);
			}
		}
	}
}
