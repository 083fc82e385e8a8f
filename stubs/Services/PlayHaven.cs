// Stands in for an ad and reward network's plug-in; the game only names its reward.
public class PlayHaven
{
	public class Reward
	{
		public string name;
		public int quantity;
	}
}
