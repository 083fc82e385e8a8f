using UnityEngine;

/// <summary>
/// Keeps the projectiles in flight.
/// </summary>
public class PrProjectileManager
{
	public static void DestroyProjectile(GameObject inProjectile)
	{
		throw new System.NotImplementedException();
	}
}
