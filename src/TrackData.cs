/// <summary>
/// Settings of one track, from PSSlideSettings.xml.
/// </summary>
[System.Serializable]
public class TrackData
{
}
