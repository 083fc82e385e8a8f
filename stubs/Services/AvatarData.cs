// Stands in for the game web server's avatar record of a player (id and display name).
public class AvatarData
{
	public int? Id { get; set; }
	public string DisplayName { get; set; }

	// A new avatar: no id (the server gives one when it is stored) and no display name yet.
	public static AvatarData CreateDefault()
	{
		return new AvatarData { DisplayName = string.Empty };
	}
}
