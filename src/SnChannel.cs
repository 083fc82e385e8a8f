using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound pools over the engine's AudioSource. Each pool ("Music_Pool", "VO_Pool", "SFX_Pool", "DEFAULT_POOL", ...)
/// has one channel: an object kept across levels, named after the pool ("Music_Pool" -> "MusicChannel",
/// "VO_Pool" -> "VOChannel"), with an AudioSource. Play puts a clip, or a queue of clips, on the pool's channel,
/// replacing what it played (inForce), and sends SnEvents to the given object. A muted pool keeps muting what later
/// plays in it; the pool's volume is kept the same way.
/// </summary>
public class SnChannel : MonoBehaviour, SnIChannel
{
	const string DEFAULT_POOL = "DEFAULT_POOL";

	static Dictionary<string, SnChannel> mPools = new Dictionary<string, SnChannel>();
	static string mReducingPool;
	static float mReduction = 1.0f;

	string mPool;
	AudioSource mSource;
	float mVolume = 1.0f;
	AudioClip mCurrent;
	List<AudioClip> mQueue;
	GameObject mEventObject;

	public AudioSource pAudioSource
	{
		get { return mSource; }
	}

	public bool pLoop
	{
		get { return mSource.loop; }
		set { mSource.loop = value; }
	}

	public float pVolume
	{
		get { return mVolume; }
		set { mVolume = value; ApplyVolume(); }
	}

	public bool pIsPlaying
	{
		get { return mSource.isPlaying; }
	}

	public List<AudioClip> pClipQueue
	{
		get { return mQueue; }
	}

	static string ChannelName(string inPool)
	{
		string n = inPool;
		if (n.EndsWith("_Pool") || n.EndsWith("_POOL"))
			n = n.Substring(0, n.Length - 5);
		return n + "Channel";
	}

	static SnChannel GetChannel(string inPool)
	{
		SnChannel c;
		if (mPools.TryGetValue(inPool, out c) && c != null)
			return c;
		GameObject go = new GameObject(ChannelName(inPool));
		DontDestroyOnLoad(go);
		c = go.AddComponent<SnChannel>();
		c.mPool = inPool;
		c.mSource = go.AddComponent<AudioSource>();
		mPools[inPool] = c;
		return c;
	}

	public static SnIChannel Play(AudioClip inClip, bool inForce)
	{
		return Play(new AudioClip[] { inClip }, DEFAULT_POOL, 0, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce)
	{
		return Play(new AudioClip[] { inClip }, inPool, 0, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, bool inForce, GameObject inEventObject)
	{
		return Play(new AudioClip[] { inClip }, inPool, 0, inForce, inEventObject);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce)
	{
		return Play(new AudioClip[] { inClip }, inPool, inPriority, inForce, null);
	}

	public static SnIChannel Play(AudioClip inClip, string inPool, int inPriority, bool inForce, GameObject inEventObject)
	{
		return Play(new AudioClip[] { inClip }, inPool, inPriority, inForce, inEventObject);
	}

	/// <summary>
	/// Plays the clips one after another on the pool's channel. Unless inForce, a channel that is playing keeps its
	/// clips. Null clips are skipped.
	/// </summary>
	public static SnIChannel Play(AudioClip[] inClips, string inPool, int inPriority, bool inForce, GameObject inEventObject)
	{
		SnChannel c = GetChannel(inPool);
		if (!inForce && c.pIsPlaying)
			return c;
		c.Stop();
		c.mQueue = new List<AudioClip>();
		foreach (AudioClip clip in inClips)
			if (clip != null)
				c.mQueue.Add(clip);
		c.mEventObject = inEventObject;
		c.mSource.loop = false;
		c.PlayNext();
		return c;
	}

	/// <summary>The pool's channel, if inChannelName is its name.</summary>
	public static SnIChannel FindChannel(string inPool, string inChannelName)
	{
		SnChannel c = GetChannel(inPool);
		return (c.name == inChannelName) ? c : null;
	}

	public static void StopPool(string inPool)
	{
		GetChannel(inPool).Stop();
	}

	public static void MutePool(string inPool, bool inMute)
	{
		GetChannel(inPool).mSource.mute = inMute;
	}

	public static void SetVolumeForPool(float inVolume, string inPool)
	{
		GetChannel(inPool).pVolume = inVolume;
	}

	/// <summary>While the named channel plays, every other pool plays at inReduction times its volume.</summary>
	public static void SetGlobalVolumeReduction(string inPool, string inChannelName, float inReduction)
	{
		if (FindChannel(inPool, inChannelName) == null)
			return;
		mReducingPool = inPool;
		mReduction = inReduction;
	}

	void PlayNext()
	{
		mCurrent = null;
		if (mQueue == null || mQueue.Count == 0)
		{
			mQueue = null;
			return;
		}
		mCurrent = mQueue[0];
		mQueue.RemoveAt(0);
		if (mQueue.Count == 0)
			mQueue = null;
		mSource.clip = mCurrent;
		ApplyVolume();
		mSource.Play();
	}

	void Stop()
	{
		AudioClip clip = mCurrent;
		GameObject target = mEventObject;
		mCurrent = null;
		mQueue = null;
		mEventObject = null;
		mSource.Stop();
		if (clip != null)
			Send(target, SnEventType.STOP, clip);
	}

	void Send(GameObject inTarget, SnEventType inType, AudioClip inClip)
	{
		if (inTarget != null)
			inTarget.SendMessage("OnSnEvent", new SnEvent(inType, inClip), SendMessageOptions.DontRequireReceiver);
	}

	void ApplyVolume()
	{
		float v = mVolume;
		if (mReducingPool != null && mReducingPool != mPool)
		{
			SnChannel r;
			if (mPools.TryGetValue(mReducingPool, out r) && r != null && r.pIsPlaying)
				v *= mReduction;
		}
		mSource.volume = v;
	}

	void Update()
	{
		ApplyVolume();
		if (mCurrent == null || mSource.isPlaying)
			return;
		// The current clip has played to its end.
		AudioClip done = mCurrent;
		GameObject target = mEventObject;
		mCurrent = null;
		Send(target, SnEventType.eSectionComplete, done);
		if (mCurrent != null)
			return;	// the event object played something else on this channel
		if (mQueue != null)
		{
			PlayNext();
			return;
		}
		mEventObject = null;
		Send(target, SnEventType.STOP, done);
		Send(target, SnEventType.SnConversation_End, done);
	}
}
