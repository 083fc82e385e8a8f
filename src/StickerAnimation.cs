using UnityEngine;

/// <summary>
/// Plays one of a placed sticker's animations.
/// </summary>
public class StickerAnimation : MonoBehaviour
{
	/// <summary>
	/// Clips of the sticker's Animation to pick from.
	/// </summary>
	public string[] _AnimNames = new string[0];

	public void PlayRandomAnim()
	{
		if (animation == null || _AnimNames.Length == 0)
			return;
		animation.Play(_AnimNames[Random.Range(0, _AnimNames.Length)]);
	}
}
