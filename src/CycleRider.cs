using UnityEngine;

/// <summary>
/// A rider model's voices.
/// </summary>
public class CycleRider : MonoBehaviour
{
	/// <summary>
	/// Played when the rider is chosen.
	/// </summary>
	public AudioClip[] RiderSndIntro = new AudioClip[0];
	/// <summary>
	/// Played when the ride starts.
	/// </summary>
	public AudioClip[] RiderSndStart = new AudioClip[0];
}
