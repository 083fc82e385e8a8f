using UnityEngine;

/// <summary>
/// Downloads' bookkeeping. The versions of the downloaded asset bundles are kept in PlayerPrefs under
/// DEFAULT_ASSET_VERSION_KEY; clearing them makes every bundle count as not downloaded.
/// </summary>
public class UtWWWAsync
{
	const string DEFAULT_ASSET_VERSION_KEY = "DefaultAssetVersionData";

	public static void ClearDefaultAssetVersionData()
	{
		UtDebug.Log("Clearing the default asset version data");
		PlayerPrefs.DeleteKey(DEFAULT_ASSET_VERSION_KEY);
		PlayerPrefs.Save();
	}
}
