/*
 * Serializable settings: animation type, time interval, default animation and state sequences.
 */
using UnityEngine;

[System.Serializable]
public class CharAnimInfo
{
  public CharacterAnimType _Type;
  public MinMax _TimeInterval;
  public Anim _DefaultAnimName;
  public AnimationStates[] _AnimationSequences;
}
