using UnityEngine;

/// <summary>
/// Plays its object's animation (a cut-scene) and loads the next level when asked.
/// </summary>
public class CoAnimController : MonoBehaviour
{
	private bool mLevelRequested = false;

	public virtual void Start()
	{
		if (animation != null)
			animation.Play();
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Loads the level once; later calls while it loads are ignored.
	/// </summary>
	public void OnLoadLevel(string inLevelName)
	{
		if (mLevelRequested)
			return;
		mLevelRequested = true;
		UtDebug.Log("Cut-scene done, loading " + inLevelName);
		RsResourceManager.LoadLevel(inLevelName);
	}

	/// <summary>
	/// Called once this level is loaded: takes down the loading screen that RsResourceManager.LoadLevel put up.
	/// </summary>
	public void OnDestroyLoadingScreen()
	{
		RsResourceManager.DestroyLoadScreen();
	}
}
