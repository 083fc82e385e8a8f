/*
 * Staggers the idle animations of the clickable parts of an animal, then fires a one-time reaction
 * once the cycling run has gone far enough. Start gives each child animation a random start time
 * so the parts don't move in step. Update checks the game manager's total distance every frame
 * against the threshold set by SetTimeForSound. When the distance passes it, Update activates
 * every child, offsets its animation and plays its click sound, all once.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
public class AnimalObstacle : MonoBehaviour
{
  /// <summary>
  /// Distance threshold for the reaction. It stays 0 unless SetTimeForSound is called, so the
  /// reaction fires as soon as the distance exceeds zero.
  /// </summary>
  private float mSndDistance = 0.0f;
  /// <summary>
  /// Latch that makes the reaction run only once for this component.
  /// </summary>
  private bool  mSndPlayed = false;
  
  //-------------------------------------------------------------------------------
  public void Start()
  {
    ObClickableAnimate[] lAnims =  GetComponentsInChildren<ObClickableAnimate>();

    foreach (ObClickableAnimate lAnim in lAnims) 
    {
       UnityEngine.Animation lAnimation = lAnim.gameObject.animation;
       if (lAnimation != null && lAnimation.clip != null)
         lAnimation[lAnimation.clip.name].time = Random.Range(0, lAnimation[lAnimation.clip.name].length);
    }            
  }
  
  //-------------------------------------------------------------------------------
  public void Update()
  {
    if (!mSndPlayed && CycleGameManager.pInstance._TotalDistance > mSndDistance)
    {
      UtDebug.Log("animal sound played... name = "+gameObject.name+",   root "+gameObject.transform.root.name);
    
      mSndPlayed = true;
      ObClickableAnimate[] lAnims =  GetComponentsInChildren<ObClickableAnimate>();
      
      // Start times build up per child: with offsets 0.1, 0.25 and 0.15, three children start at
      // 0.1, 0.35 and 0.5.
      float lRandMax = 0.0f;
      // The name carries across iterations, so a child with no _Animation reuses the previous
      // child's name, or "React" for the first.
      string animName = "React";
      foreach (ObClickableAnimate lAnim in lAnims) 
      {
        if (lAnim._Animation != null)
          animName = lAnim._Animation.name;

        lRandMax       += Random.Range(0.0f, 0.3f);
        UnityEngine.Animation lAnimation = lAnim.gameObject.animation;
        if (lAnimation != null && !string.IsNullOrEmpty(animName) && lAnimation[animName] != null)
          lAnimation[animName].time = lRandMax;
        
        lAnim.OnActivate();
        // OnActivate has already run, so a missing clip only skips the sound.
        if(lAnim._ClickSound._AudioClip == null)
        {
          Debug.LogError("check the audio clip = "+ this.name);
          continue;
        }
        lAnim._ClickSound.Play();
      }
    }
  }
  
  //-------------------------------------------------------------------------------
  public void SetTimeForSound(float distance)
  {
    // This does not clear mSndPlayed, so a threshold set after the reaction has no effect.
    mSndDistance = distance;
  }
  
 }
