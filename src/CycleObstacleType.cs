/// <summary>
/// Kind of thing placed on the track.
/// </summary>
public enum CycleObstacleType
{
	OBSTACLE,
	POWERUP
}
