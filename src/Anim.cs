/// <summary>
/// Names an animation clip.
/// </summary>
[System.Serializable]
public class Anim
{
	public string _AnimationName;
}
