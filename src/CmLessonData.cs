/// <summary>
/// The lesson chosen for the ride, filled by the lesson menu.
/// </summary>
public class CmLessonData
{
	public static bool pSetByLessonMenu { get; set; }
	public static int pActivityID { get; set; }
	public static string pActivityName { get; set; }
	public static int pSubject { get; set; }
	public static int pPacket { get; set; }
	public static int pContentLevel { get; set; }
	public static int pGamePlayLevel { get; set; }
	public static int pMinQuestionsPerRound { get; set; }
	public static int pLessonID { get; set; }
	public static string pLessonType { get; set; }
	public static string pLessonDisplayName { get; set; }
	/// <summary>
	/// File holding the lesson's questions, and the table in it.
	/// </summary>
	public static string pContentFile { get; set; }
	public static string pContentTableName { get; set; }
	public static string pCaptureBundleName { get; set; }
	public static string pAssetBundleName { get; set; }
	public static UtTable pPacketTable { get; set; }
	public static UtTable pLessonTable { get; set; }
}
