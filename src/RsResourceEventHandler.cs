/// <summary>
/// Answer to RsResourceManager.Load: inFile is the file's text, a texture, or an AssetBundle.
/// </summary>
public delegate void RsResourceEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile);
