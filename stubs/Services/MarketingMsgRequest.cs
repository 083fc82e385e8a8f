// Stands in for the game web server's request for the marketing messages of an app install.
public class MarketingMsgRequest
{
	public string AppInstallID { get; set; }
	public bool ByProductGroup { get; set; }
}
