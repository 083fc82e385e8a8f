using UnityEngine;

/// <summary>
/// An object that plays its animation when activated, with a sound to go with it.
/// </summary>
public class ObClickableAnimate : MonoBehaviour
{
	/// <summary>
	/// A sound clip and the pool it plays in.
	/// </summary>
	[System.Serializable]
	public class ClickSound
	{
		public AudioClip _AudioClip;
		public string _Pool = "SFX_Pool";

		public void Play()
		{
			SnChannel.Play(_AudioClip, _Pool, true);
		}
	}

	/// <summary>
	/// Clip played on activation; null plays the object's default clip.
	/// </summary>
	public AnimationClip _Animation;
	/// <summary>
	/// Played by whoever activates the object.
	/// </summary>
	public ClickSound _ClickSound = new ClickSound();

	public void OnActivate()
	{
		Animation lAnimation = animation;
		if (lAnimation == null)
			return;
		if (_Animation != null)
			lAnimation.Play(_Animation.name);
		else if (lAnimation.clip != null)
			lAnimation.Play(lAnimation.clip.name);
	}
}
