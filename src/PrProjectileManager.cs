using UnityEngine;

/// <summary>
/// Told when a projectile's flight is over.
/// </summary>
public class PrProjectileManager
{
	/// <summary>
	/// The projectile's flight is over.
	/// </summary>
	public static void DestroyProjectile(GameObject inProjectile)
	{
		UtDebug.Log("Projectile done: " + inProjectile.name);
	}
}
