using UnityEngine;

/// <summary>
/// Holds the track pieces of the ride.
/// </summary>
public class TrackManager : MonoBehaviour
{
	/// <summary>
	/// Distance ridden a second while the track moves.
	/// </summary>
	public float _Speed = 10.0f;

	bool mPaused = false;

	/// <summary>
	/// The track runs along z from the start: each animal beside it reacts when the ride reaches its z.
	/// </summary>
	void Start()
	{
		foreach (AnimalObstacle lAnimal in FindObjectsOfType(typeof(AnimalObstacle)))
			lAnimal.SetTimeForSound(lAnimal.transform.position.z);
	}

	/// <summary>
	/// Current speed: none while paused.
	/// </summary>
	public float pSpeed
	{
		get { return mPaused ? 0.0f : _Speed; }
	}

	/// <summary>
	/// The start track is the first track of the slide settings.
	/// </summary>
	public bool IsStartTrackLoaded()
	{
		return PSSlideSettings.pIsReady && PSSlideSettings.pSlideDataSettings.TrackDataList != null && PSSlideSettings.pSlideDataSettings.TrackDataList.Length > 0;
	}

	public void OnPause()
	{
		mPaused = true;
	}

	public void OnResume()
	{
		mPaused = false;
	}
}
