using UnityEngine;

/// <summary>
/// Plays the rider's idle animations while the rider waits.
/// </summary>
public class CoIdleManager : MonoBehaviour
{
	/// <summary>
	/// The idle set (type IDLE): wait between sequences, default clip, and the sequences' states.
	/// </summary>
	public CharAnimInfo _IdleInfo;

	bool mIdling = false;
	float mTimer = 0.0f;
	int mStateIdx = -1;
	AnimationStates[] mSequence;

	/// <summary>
	/// Plays one state of the current sequence on the rider (AvAvatar.pObject); after the last one
	/// the default clip plays and the next wait begins.
	/// </summary>
	void Update()
	{
		if (!mIdling || AvAvatar.pObject == null || AvAvatar.pObject.animation == null)
			return;
		mTimer -= Time.deltaTime;
		if (mTimer > 0.0f)
			return;
		Animation lAnimation = AvAvatar.pObject.animation;
		mStateIdx++;
		if (mSequence == null || mStateIdx >= mSequence.Length)
		{
			lAnimation.CrossFade(_IdleInfo._DefaultAnimName._AnimationName);
			mSequence = _IdleInfo._AnimationSequences;
			mStateIdx = -1;
			mTimer = Random.Range(_IdleInfo._TimeInterval._Min, _IdleInfo._TimeInterval._Max);
			return;
		}
		string lName = mSequence[mStateIdx].UpdateAnimation(lAnimation);
		UtDebug.Log("Idle " + mSequence[mStateIdx]._AnimState + ": " + lName);
		mTimer = lAnimation[lName] != null ? lAnimation[lName].length : 0.0f;
	}

	public void StartIdles()
	{
		mIdling = true;
		mSequence = null;
		mStateIdx = -1;
		mTimer = Random.Range(_IdleInfo._TimeInterval._Min, _IdleInfo._TimeInterval._Max);
	}

	public void StopIdles()
	{
		mIdling = false;
		if (AvAvatar.pObject != null && AvAvatar.pObject.animation != null)
			AvAvatar.pObject.animation.CrossFade(_IdleInfo._DefaultAnimName._AnimationName);
	}
}
