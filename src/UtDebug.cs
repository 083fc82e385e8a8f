using UnityEngine;

/// <summary>
/// The game's logging, to the engine's Debug log.
/// </summary>
public class UtDebug
{
	public static void Log(object inMessage)
	{
		Debug.Log(inMessage);
	}

	public static void LogWarning(object inMessage)
	{
		Debug.LogWarning(inMessage);
	}

	public static void LogError(object inMessage)
	{
		Debug.LogError(inMessage);
	}
}
