/// <summary>
/// An obstacle that projectiles can hit for points.
/// </summary>
public class CycleObstacle : CycleBaseObstacle
{
	/// <summary>
	/// Hits it takes; with none left it no longer counts.
	/// </summary>
	public int _HitPoints = 1;
	/// <summary>
	/// Score for hitting it.
	/// </summary>
	public int _Points = 10;
}
