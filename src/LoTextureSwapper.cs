using UnityEngine;

/// <summary>
/// Swaps a texture for its version in the current locale. The game ships English only (LocaleData.LOCALE), whose
/// textures are the originals, so the given texture is the localized one.
/// </summary>
public class LoTextureSwapper
{
	public static Texture GetLocalizedTexture(Texture inTexture)
	{
		return inTexture;
	}
}
