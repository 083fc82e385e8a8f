/// <summary>
/// What a monetization prompt asks the player to do.
/// </summary>
public enum PromptMessageAction
{
	REGISTER,
	UPGRADE_PRODUCT,
	EXTERNAL_LINK,
	RATE_APP
}
