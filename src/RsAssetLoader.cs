/// <summary>
/// Loads a list of asset bundles through RsResourceManager; pIsReady once every one has answered
/// (an empty list is ready on the next frame).
/// </summary>
public class RsAssetLoader
{
	int mPending = -1;

	public bool pIsReady
	{
		get { return mPending == 0; }
	}

	public void Load(string[] inBundles, bool inDontDestroy)
	{
		mPending = inBundles.Length;
		if (mPending == 0)
		{
			mPending = 1;
			RsResourceManager.CallLater(delegate { mPending = 0; });
			return;
		}
		foreach (string url in inBundles)
			RsResourceManager.Load(url, BundleLoaded);
	}

	void BundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if (inEvent == RsResourceLoadEvent.ERROR)
			UtDebug.LogError("RsAssetLoader: failed to load " + inURL);
		mPending--;
	}
}
