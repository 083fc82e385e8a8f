/*
 * Trigger handler that pulls stars toward the magnet's owner. When a collider whose root object
 * carries a STAR or STAR_SPECIAL power-up enters, the collider's own object gets a LerpToTarget
 * aimed at this object's parent.
 */
using UnityEngine;

public class PUMagnet : MonoBehaviour 
{	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnTriggerEnter(Collider c)
	{
		CycleBaseObstacle lCycleBaseObstacle = c.transform.root.gameObject.GetComponent<CycleBaseObstacle>();
		if(lCycleBaseObstacle != null)
		{
			if(lCycleBaseObstacle._Type == CycleObstacleType.POWERUP)
			{
				CyclePowerUp lCyclePowerUp = (CyclePowerUp)lCycleBaseObstacle;
				if((lCyclePowerUp._PowerUpType == PowerUpType.STAR)
					||(lCyclePowerUp._PowerUpType == PowerUpType.STAR_SPECIAL))
				{
					LerpToTarget lLerpToTarget = c.gameObject.GetComponent("LerpToTarget") as LerpToTarget;
					// Only colliders without a LerpToTarget are set up, so a star that is already
					// being pulled keeps its first target.
					if(lLerpToTarget == null)
					{
						c.gameObject.AddComponent("LerpToTarget");
						
						lLerpToTarget = c.gameObject.GetComponent("LerpToTarget") as LerpToTarget;
						if(lLerpToTarget == null) Debug.LogError("LerpToTarget is not attached");
						
						lLerpToTarget._Target = gameObject.transform.parent.gameObject;
					}
				}
			}
		}
	}
}
