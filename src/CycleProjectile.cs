using UnityEngine;

/// <summary>
/// Something the ride shoots at the obstacles.
/// </summary>
public class CycleProjectile : MonoBehaviour
{
	/// <summary>
	/// Spawned where the projectile hits.
	/// </summary>
	public GameObject _CollideEffect;
	/// <summary>
	/// Floating text (a TextMesh) that shows the points won.
	/// </summary>
	public GameObject _PointText;

	public virtual void DestroySelf(bool hit)
	{
		throw new System.NotImplementedException();
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		throw new System.NotImplementedException();
	}
}
