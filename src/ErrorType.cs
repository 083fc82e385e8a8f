/// <summary>
/// Result of the product version check.
/// </summary>
public enum ErrorType
{
	SUCCESS,
	MUST_UPGRADE,
	UPGRADE_RECOMMENDED,
}
