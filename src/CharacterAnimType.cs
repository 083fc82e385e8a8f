/// <summary>
/// Kind of a character's animation set.
/// </summary>
public enum CharacterAnimType
{
	IDLE
}
