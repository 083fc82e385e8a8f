/// <summary>
/// What a resource load reports to its RsResourceEventHandler.
/// </summary>
public enum RsResourceLoadEvent
{
	COMPLETE,
	ERROR,
}
