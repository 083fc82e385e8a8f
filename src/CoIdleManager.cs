using UnityEngine;

/// <summary>
/// Plays the rider's idle animations while the rider waits.
/// </summary>
public class CoIdleManager : MonoBehaviour
{
	public void StartIdles()
	{
		throw new System.NotImplementedException();
	}

	public void StopIdles()
	{
		throw new System.NotImplementedException();
	}
}
