using UnityEngine;

/// <summary>
/// A game of the more-games list as the more-games screens show it: its loaded textures, store
/// links (App.StoreURLs, in its order), icon speed and name.
/// </summary>
public class GameInfo
{
	public Texture[] _IconTex;
	public Texture _BannerTex;
	public Texture _StoreIconTex;
	public string[] _StoreUrl;
	public float _IconRefreshSpeed;
	public string _AppName;
}
