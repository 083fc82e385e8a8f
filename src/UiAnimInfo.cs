using UnityEngine;

/// <summary>
/// One clip of a UiAnim2D: its frames, spread evenly over _Length seconds.
/// </summary>
public class UiAnimInfo
{
	public string _Name = "";
	public Texture[] _Bitmaps = new Texture[0];
	public float _Length = 1f;
}
