using UnityEngine;

/// <summary>
/// Holds the track pieces of the ride.
/// </summary>
public class TrackManager : MonoBehaviour
{
	public bool IsStartTrackLoaded()
	{
		throw new System.NotImplementedException();
	}

	public void OnPause()
	{
		throw new System.NotImplementedException();
	}

	public void OnResume()
	{
		throw new System.NotImplementedException();
	}
}
