/// <summary>
/// Registers itself as the wait UI of the UiLessonMB component on the same game object during
/// initialization.
/// </summary>
public class UiLessonMBLoading : UiInterface
{
    private UiLessonMB mMainUI;

    public UiLessonMBLoading()
    {
    }

    public override void Initialize()
    {
        base.Initialize();
        mMainUI = (UiLessonMB) gameObject.GetComponent("UiLessonMB");
        // A null mMainUI here, when no UiLessonMB component is attached, throws.
        mMainUI._WaitUI = this;
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
    }
}
