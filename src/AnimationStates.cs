/*
 * One entry in a character's animation sequence: a state tag plus candidate animations and sounds.
 * UpdateAnimation cross-fades to a randomly chosen animation, may play a random voice sound, and
 * returns the chosen name.
 */
using UnityEngine;

[System.Serializable]
public class AnimationStates
{
  public enum CharacterAnimStates
  {
    ENTER_STATE = 1,
    ANIMATE_STATE,
    EXIT_STATE
  }
  
  public CharacterAnimStates _AnimState;
  public Anim[] _Animations;
  public AudioClip[] _Sounds;
  
  //-----------------------------------------------------------------------------------
  public string UpdateAnimation(Animation inAnimation)
  {
    // An empty _Animations array gives index 0, which throws.
    Anim lAnim = _Animations[Random.Range(0, _Animations.Length)];
    inAnimation.CrossFade(lAnim._AnimationName);
    
    if (_Sounds.Length > 0)
    {
      AudioClip lSnd = _Sounds[Random.Range(0, _Sounds.Length)];
      if (lSnd != null)
        SnChannel.Play(lSnd, "VO_Pool", true);
    }
    return lAnim._AnimationName;
  }
  
}
