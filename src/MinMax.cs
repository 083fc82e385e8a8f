/// <summary>
/// A range of values.
/// </summary>
[System.Serializable]
public class MinMax
{
	public float _Min;
	public float _Max;
}
