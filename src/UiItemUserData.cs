/// <summary>
/// Base of the data that the game attaches to a UI item (SetUserData / GetUserData).
/// </summary>
public class UiItemUserData
{
}
