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

	/// <summary>
	/// Distance flown a second along its forward direction.
	/// </summary>
	public float _Speed = 20.0f;
	/// <summary>
	/// Seconds of flight before it is removed without a hit.
	/// </summary>
	public float _LifeTime = 3.0f;

	float mAge = 0.0f;

	public virtual void Update()
	{
		transform.position += transform.rotation * Vector3.forward * (_Speed * Time.deltaTime);
		mAge += Time.deltaTime;
		if (mAge > _LifeTime)
			DestroySelf(false);
	}

	public virtual void DestroySelf(bool hit)
	{
		PrProjectileManager.DestroyProjectile(gameObject);
		Destroy(gameObject);
	}

	/// <summary>
	/// Sent by the engine when it meets a collider; this kind only disappears.
	/// </summary>
	public virtual void OnTriggerEnter(Collider c)
	{
		DestroySelf(true);
	}
}
