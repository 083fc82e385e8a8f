/// <summary>
/// The screen where a player picks a display name (prefab PfUiUsername); its job belongs to a later issue.
/// </summary>
public class UiUsernameMain : UiInterface
{
	public bool IsUsernameSelected()
	{
		throw new System.NotImplementedException();
	}
}
