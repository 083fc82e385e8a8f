// Stands in for the game maker's event-logging service: each call is printed.
public static class LogEvent
{
	public static void Init()
	{
		UtDebug.Log("LogEvent.Init");
	}
}
