// Stands in for the game web server's marketing (news) messages: the messages served are the data
// file <persistentDataPath>/server/MarketingMessages.json (a JSON array of MarketingMessage; none
// when the file is absent).
using UnityEngine;

public class ArrayOfMarketingMessage
{
	public MarketingMessage[] MarketingMessages { get; set; }

	public static bool pIsReady { get; set; }
	public static ArrayOfMarketingMessage pMarketingMessageData { get; private set; }

	public static MarketingMessage[] ReadServed()
	{
		return WsServerState.ReadFile<MarketingMessage[]>("MarketingMessages.json") ?? new MarketingMessage[0];
	}

	// Asks the server for the messages; on a later frame pMarketingMessageData holds them (null
	// when the internet is off) and pIsReady turns true.
	public static void GetMarketingMessages(MarketingMsgRequest inRequest)
	{
		RsResourceManager.CallLater(() =>
		{
			bool lOnline = Application.internetReachability != NetworkReachability.NotReachable;
			pMarketingMessageData = lOnline ? new ArrayOfMarketingMessage { MarketingMessages = ReadServed() } : null;
			UtDebug.Log("WsWebService GetMarketingMessages for install " + inRequest.AppInstallID + ": " + (lOnline ? pMarketingMessageData.MarketingMessages.Length + " messages" : "ERROR"));
			pIsReady = true;
		});
	}
}
