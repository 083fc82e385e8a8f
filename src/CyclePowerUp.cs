/// <summary>
/// A power-up on the track, such as a star.
/// </summary>
public class CyclePowerUp : CycleBaseObstacle
{
	public PowerUpType _PowerUpType = PowerUpType.STAR;
}
