/// <summary>
/// The game's tutorials.
/// </summary>
public class TutorialManager
{
	/// <summary>
	/// When true, tutorials play even if already completed (set from the console).
	/// </summary>
	public static bool mIgnoreCompletedCheck = false;
}
