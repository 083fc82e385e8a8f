// Stands in for the PlayHaven ad and reward network plug-in; the game only names its reward.
public class PlayHaven
{
	public class Reward
	{
		public string name;
		public int quantity;
	}
}
