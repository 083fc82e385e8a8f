// Part of the stand-in for the Unity engine: AudioClip and AudioSource, which keep time but make no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		int mSamples, mFrequency = 44100;
		public float length { get { return (float)mSamples / mFrequency; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, mSamples = lengthSamples, mFrequency = frequency };
		}
	}

	// Playing means: started at a game time and not yet past the clip's end (or looping).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1;
		bool mPlaying, mPaused;
		float mStart, mPausedAt, mOneShotEnd;

		public bool isPlaying
		{
			get
			{
				if (Time.time < mOneShotEnd) return true;
				if (!mPlaying || mPaused || clip == null) return false;
				return loop || Time.time - mStart < clip.length;
			}
		}
		public float time
		{
			get
			{
				if (!mPlaying || clip == null) return 0;
				float t = (mPaused ? mPausedAt : Time.time) - mStart;
				return loop && clip.length > 0 ? t % clip.length : Mathf.Min(t, clip.length);
			}
			set { mStart = (mPaused ? mPausedAt : Time.time) - value; }
		}
		public void Play()
		{
			mPlaying = true;
			mPaused = false;
			mStart = Time.time;
		}
		public void Stop() { mPlaying = mPaused = false; }
		public void Pause()
		{
			if (!mPlaying || mPaused) return;
			mPaused = true;
			mPausedAt = Time.time;
		}
		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot != null) mOneShotEnd = Mathf.Max(mOneShotEnd, Time.time + oneShot.length);
		}
		internal override void AfterClone() { mPlaying = mPaused = false; mOneShotEnd = 0; }
		internal override void EngineAwake()
		{
			if (playOnAwake && clip != null && enabled) Play();
		}
	}
}
