/// <summary>
/// Monster settings of the ride, from PSSlideSettings.xml.
/// </summary>
[System.Serializable]
public class CycleMonsterSettings
{
}
