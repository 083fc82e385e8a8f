// Stands in for one marketing (news) message that the game web server serves.
public class MarketingMessage
{
	public int MessageID { get; set; }
	public string MessageAlert { get; set; }
	public string MessageText { get; set; }
	public string ImageUrl { get; set; }
}
