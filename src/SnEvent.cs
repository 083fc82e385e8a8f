using UnityEngine;

/// <summary>
/// A sound channel's event, sent as the message "OnSnEvent" to the object given to SnChannel.Play.
/// </summary>
public class SnEvent
{
	public SnEventType mType;
	public AudioClip mClip;

	public SnEvent(SnEventType inType, AudioClip inClip)
	{
		mType = inType;
		mClip = inClip;
	}
}
