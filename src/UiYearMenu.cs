/// <summary>
/// Scroll menu whose year count defaults to 20 and default text to Year.
/// </summary>
public class UiYearMenu : UiScrollMenu {

	public int _NumOfYears = 20;
	public LocaleString _DefaultText = new LocaleString("Year");
}
