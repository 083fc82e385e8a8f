// Stands in for the analytics service: each event is printed.
public static class AnalyticAgent
{
	public static void LogEvent(string inEvent)
	{
		UtDebug.Log("AnalyticAgent.LogEvent " + inEvent);
	}

	public static void LogEvent(string inEvent, string inParameter)
	{
		UtDebug.Log("AnalyticAgent.LogEvent " + inEvent + ": " + inParameter);
	}

	public static void LogScreenEvent(string inScreen)
	{
		UtDebug.Log("AnalyticAgent.LogScreenEvent " + inScreen);
	}

	public static void EndSession()
	{
		UtDebug.Log("AnalyticAgent.EndSession");
	}
}
