using UnityEngine;

/// <summary>
/// Moves its object towards _Target each frame, e.g. a star pulled by a magnet.
/// </summary>
public class LerpToTarget : MonoBehaviour
{
	public GameObject _Target;
	/// <summary>
	/// Part of the remaining way covered each second (Lerp clamps it to the whole way).
	/// </summary>
	public float _Speed = 5.0f;

	void Update()
	{
		if (_Target == null)
			return;
		transform.position = Vector3.Lerp(transform.position, _Target.transform.position, _Speed * Time.deltaTime);
	}
}
