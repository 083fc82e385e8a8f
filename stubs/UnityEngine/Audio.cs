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
		public bool loop, mute;
		public float volume = 1;
		bool mPlaying;
		float mStart;

		public bool isPlaying
		{
			get
			{
				if (!mPlaying || clip == null) return false;
				return loop || Time.time - mStart < clip.length;
			}
		}
		public void Play()
		{
			mPlaying = true;
			mStart = Time.time;
		}
		public void Stop() { mPlaying = false; }
		internal override void AfterClone() { mPlaying = false; }
		internal override void EngineAwake()
		{
			if (clip != null && enabled) Play();
		}
	}
}
