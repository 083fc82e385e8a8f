/// <summary>
/// Lesson settings of the ride, from PSSlideSettings.xml.
/// </summary>
[System.Serializable]
public class CycleLessonData
{
}
