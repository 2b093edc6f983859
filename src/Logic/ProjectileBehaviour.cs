namespace Logic
{
	/// <summary>
	/// Names of the projectiles of the catapult's catalogue, in shop order (slot 0 is the free stone).
	/// </summary>
	public static class ProjectileBehaviour
	{
		public enum ProjectileRank
		{
			Stone,
			Tripple,
			Bomb,
			StoneThorns,
			Steel,
			StoneShoot,
			BombThorns,
			Barrel,
			BarrelAcid,
			StoneFire
		}
	}
}
