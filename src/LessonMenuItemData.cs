/// <summary>
/// User data of one item of the lesson menus.
/// </summary>
public class LessonMenuItemData : UiItemUserData
{
	public bool pLocked { get; set; }
	public string pParentText { get; set; }
	public string pChildText { get; set; }
}
