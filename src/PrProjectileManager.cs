using UnityEngine;

/// <summary>
/// Keeps the projectiles in flight.
/// </summary>
public class PrProjectileManager
{
	static System.Collections.Generic.List<GameObject> mProjectiles = new System.Collections.Generic.List<GameObject>();

	public static void AddProjectile(GameObject inProjectile)
	{
		mProjectiles.RemoveAll(p => p == null);
		mProjectiles.Add(inProjectile);
	}

	/// <summary>
	/// The projectile's flight is over: it is no longer kept.
	/// </summary>
	public static void DestroyProjectile(GameObject inProjectile)
	{
		mProjectiles.Remove(inProjectile);
		UtDebug.Log("Projectile done: " + inProjectile.name + ", " + mProjectiles.Count + " in flight");
	}
}
