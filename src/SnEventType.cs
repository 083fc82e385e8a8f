/// <summary>
/// What a sound channel tells its event object: eSectionComplete when one clip has played to its end, STOP when
/// the channel stops (its clips ended, or it was stopped or given other clips), SnConversation_End when a queue of
/// clips has played to its end.
/// </summary>
public enum SnEventType
{
	eSectionComplete,
	STOP,
	SnConversation_End,
}
