// Stands in for the game web server's answer to the product-version check.
public enum VersionStatus
{
	UpToDate,
	UpgradeRecommended,
	MustUpgrade,
	UnknownVersion
}
