/// <summary>
/// On selection, marks the clicked item's parent as selected and notifies the parent interface,
/// which Start casts to UiNotificationNews.
/// </summary>
public class UiNotificationScroll : UiScrollMenu {
    private UiNotificationNews mUiNotificationNews;

    public UiNotificationScroll() {}

    public override void Start() {
        base.Start();
        mUiNotificationNews = (UiNotificationNews)mParentInterface;
    }

    public override void ProcessSelected(UiItem item, int idx) {
        base.ProcessSelected(item, idx);
        UtDebug.Log("item = " + item.GetName());
        UtDebug.Log("parent = " + item.GetParentItem().GetName());
        // Selection moves to the parent item, not the clicked child.
        base.SetSelectedItem(item.GetParentItem());

        mUiNotificationNews.SeletedNewsItem();
    }
}
