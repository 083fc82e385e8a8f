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

	public void AttachParticles()
	{
		throw new System.NotImplementedException();
	}

	public void AttachAvatarForInventory()
	{
		throw new System.NotImplementedException();
	}
}
