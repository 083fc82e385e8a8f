using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sound channel as SnChannel.Play and FindChannel hand it out.
/// </summary>
public interface SnIChannel
{
	AudioSource pAudioSource { get; }
	bool pLoop { get; set; }
	float pVolume { get; set; }
	bool pIsPlaying { get; }
	/// <summary>The clips still to play after the current one; null when none.</summary>
	List<AudioClip> pClipQueue { get; }
}
