/// <summary>
/// Kind of power-up.
/// </summary>
public enum PowerUpType
{
	STAR,
	STAR_SPECIAL
}
