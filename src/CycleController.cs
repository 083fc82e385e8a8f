using UnityEngine;

/// <summary>
/// Steers the ride (the cycle and its rider) down the track.
/// </summary>
public class CycleController : MonoBehaviour
{
	public GameObject _Cycle;
	public GameObject _AvatarHi;
	public GameObject _AvatarLo;
	public bool _AttachRideParticles = false;
	/// <summary>
	/// Largest angle, either way, that the slide control can turn the cycle to.
	/// </summary>
	public float _SliderRestrictionAngle = 30.0f;

	/// <summary>
	/// Angle the cycle turns towards.
	/// </summary>
	public float pFinalRotation { get; set; }
	/// <summary>
	/// True while the angle comes from the HUD's slider rather than from tilt.
	/// </summary>
	public bool pUISliderSliding { get; set; }
	public bool pShowingSlideControl { get; set; }
	/// <summary>
	/// Particle effect of the ride, put on the cycle by AttachParticles.
	/// </summary>
	public GameObject _RideParticles;

	GameObject mParticles;
	GameObject mAvatar;

	/// <summary>
	/// Seats the chosen rider (_AvatarHi) once it is given, and turns the cycle to the steering angle, kept within
	/// _SliderRestrictionAngle either way.
	/// </summary>
	void Update()
	{
		if (_Cycle == null)
			return;
		if (_AvatarHi != null && mAvatar == null)
		{
			mAvatar = (GameObject)Instantiate(_AvatarHi);
			AvAvatar.pObject = mAvatar;
			Attach(mAvatar);
		}
		if (pUISliderSliding)
			_Cycle.transform.localRotation = Quaternion.Euler(0, Mathf.Clamp(pFinalRotation, -_SliderRestrictionAngle, _SliderRestrictionAngle), 0);
	}

	void Attach(GameObject inObject)
	{
		inObject.transform.parent = _Cycle.transform;
		inObject.transform.localPosition = Vector3.zero;
		inObject.transform.localRotation = Quaternion.identity;
	}

	public void AttachParticles()
	{
		if (_RideParticles != null && mParticles == null)
		{
			mParticles = (GameObject)Instantiate(_RideParticles);
			Attach(mParticles);
		}
	}

	/// <summary>
	/// Seats the rider shown on the selection screen (AvAvatar.pObject) on the cycle.
	/// </summary>
	public void AttachAvatarForInventory()
	{
		Attach(AvAvatar.pObject);
	}
}
