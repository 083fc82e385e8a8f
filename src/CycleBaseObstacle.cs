using UnityEngine;

/// <summary>
/// Anything placed on the track.
/// </summary>
public class CycleBaseObstacle : MonoBehaviour
{
	public CycleObstacleType _Type = CycleObstacleType.OBSTACLE;
}
