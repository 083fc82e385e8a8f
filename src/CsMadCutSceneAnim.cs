/*
 * A cut scene that loads _NextLevel when its clip ends or when the left mouse button is pressed.
 * Start adds an event at the end of the clip that calls OnEndAnim. Both paths go through
 * LoadNextLevel into the base OnLoadLevel.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
public class CsMadCutSceneAnim : CoAnimController 
{
  public string _NextLevel = "MainMenu";
  
  //-------------------------------------------------------------------------------
  public override  void Start()
  {
    base.Start();
    AnimationEvent lEvnt = new AnimationEvent();
    lEvnt.functionName = "OnEndAnim";
    // Setting the time to the clip length places the event at the last frame. A missing animation
    // or clip throws here.
    lEvnt.time = animation.clip.length;
    lEvnt.stringParameter = "CutSceneEnd";
    animation.clip.AddEvent(lEvnt);
  }   
  
  //-------------------------------------------------------------------------------
  private void OnLevelWasLoaded(int levelIdx)
  {
    OnDestroyLoadingScreen();
  }
  
  //---------------------------------------------------------------------------------------
  void OnEndAnim(AnimationEvent inEvent)
  {
    // The tag makes other events that call OnEndAnim leave the level alone.
    if (inEvent.stringParameter == "CutSceneEnd")
      LoadNextLevel();
  }
  
  //---------------------------------------------------------------------------------------
  public override void Update()
  {
    base.Update();
    // Clicking skips the rest of the cut scene.
    if( Input.GetMouseButtonDown(0) )
      LoadNextLevel();
  }
  
  //---------------------------------------------------------------------------------------
  void LoadNextLevel() 
  {
    OnLoadLevel(_NextLevel);
  }
}
