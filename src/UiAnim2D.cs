using UnityEngine;

/// <summary>
/// An item that shows the frames of one of its clips (UiAnimInfo) over time; the interface gets OnAnimEnd when a
/// clip has played its loops.
/// </summary>
public class UiAnim2D : UiItem
{
	int mClip = 0;
	int mLoops = 0;
	float mTime = 0f;
	float mSpeed = 1f;
	bool mPlaying = false;

	public void Initialize(UiAnimInfo[] inAnimInfo, float x, float y, int priority)
	{
		mItemInfo._AnimInfo = inAnimInfo;
		mItemInfo._Priority = priority;
		SetPosition(x, y);
		Stop();
	}

	/// <summary>Clips from a layout: their lengths in seconds, each with a placeholder frame a second.</summary>
	public void SetClips(string inLengths)
	{
		string[] lengths = inLengths.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		mItemInfo._AnimInfo = new UiAnimInfo[lengths.Length];
		for (int i = 0; i < lengths.Length; i++)
		{
			UiAnimInfo clip = new UiAnimInfo();
			clip._Length = float.Parse(lengths[i], System.Globalization.CultureInfo.InvariantCulture);
			clip._Bitmaps = new Texture[Mathf.Max(1, Mathf.RoundToInt(clip._Length))];
			for (int f = 0; f < clip._Bitmaps.Length; f++)
			{
				clip._Bitmaps[f] = new Texture2D(1, 1);
				clip._Bitmaps[f].name = GetName() + "_" + i + "_" + f;
			}
			mItemInfo._AnimInfo[i] = clip;
		}
	}

	/// <summary>Plays the first clip until Stop.</summary>
	public void Play()
	{
		Play(0, -1, 1f);
	}

	/// <summary>Plays clip inIdx inLoops times (-1: until Stop) at inSpeed times its pace.</summary>
	public void Play(int inIdx, int inLoops, float inSpeed)
	{
		mClip = inIdx;
		mLoops = inLoops;
		mSpeed = inSpeed;
		mTime = 0f;
		mPlaying = GetClip() != null;
	}

	public void Stop()
	{
		mPlaying = false;
		mTime = 0f;
	}

	UiAnimInfo GetClip()
	{
		UiAnimInfo[] a = mItemInfo._AnimInfo;
		return a != null && mClip >= 0 && mClip < a.Length ? a[mClip] : null;
	}

	public override void UpdateItem(float dt)
	{
		base.UpdateItem(dt);
		UiAnimInfo clip = GetClip();
		if (!mPlaying || clip == null)
			return;
		mTime += dt * mSpeed;
		if (mTime < clip._Length)
			return;
		if (mLoops > 0)
			mLoops--;
		if (mLoops == 0)
		{
			mPlaying = false;
			mTime = clip._Length;
			if (mInterface != null)
				mInterface.OnAnimEnd(this, mClip);
		}
		else
			mTime -= clip._Length;
	}

	public override Texture GetTexture()
	{
		UiAnimInfo clip = GetClip();
		if (clip == null || clip._Bitmaps == null || clip._Bitmaps.Length == 0)
			return base.GetTexture();
		int n = clip._Bitmaps.Length;
		int f = clip._Length > 0 ? (int)(mTime / clip._Length * n) : 0;
		return clip._Bitmaps[Mathf.Clamp(f, 0, n - 1)];
	}
}
