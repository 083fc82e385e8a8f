using System;
using UnityEngine;
// NOTE: THIS IS RELATED ONLY WITH CYCLE LEVELS

public class CycleBlast : CycleProjectile
{ 
	//--------------------------------------------------------------------------------------
	public override void DestroySelf( bool hit )
	{
    // Destroy the info
    //----------------
    PrProjectileManager.DestroyProjectile(gameObject);
    // Destroy the Game Object
    Destroy(gameObject);   
	}
	
	//--------------------------------------------------------------------------------------
	public override void OnTriggerEnter( Collider c )
	{
    // Looks up the obstacle on the root, so hits on child colliders count.
    CycleObstacle lObstacle = c.transform.root.gameObject.GetComponent<CycleObstacle>();
    // Check if it is Obstacle
		if( lObstacle != null && lObstacle._HitPoints > 0 )
		{	
			// Impact Effect
 			if( _CollideEffect )
			  Instantiate( _CollideEffect, c.transform.position, c.transform.rotation );

			// Score Particle Effect			
			CycleGameManager.pInstance._HUDObject.SendMessage( "AddScore", lObstacle._Points );		
			// Floating score text is optional; the score is added either way.
			if( _PointText != null )
			{							
				GameObject lPointText = (GameObject) Instantiate( _PointText, c.transform.position, Quaternion.identity);
				lPointText.GetComponent<TextMesh>().text = "+"+lObstacle._Points;
			}
			
			// Destroys only the collider's object, which may be a child, not the root obstacle.
			Destroy( c.gameObject );
		}				
	}  
}
