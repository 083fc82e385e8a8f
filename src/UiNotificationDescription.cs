/// <summary>
/// Description dialog whose close and OK buttons each notify an optional listener object through
/// Unity SendMessage and then destroy the dialog's own GameObject. The close button sends
/// CloseNewsScreen and the OK button sends DescriptionDlgClosed. Button fields are found by name in
/// Initialize, so clicks arriving before it match neither button.
/// </summary>
public class UiNotificationDescription : UiInterface {
    private UiItem mBtnClose;
    private UiItem mBtnOK;
    public UnityEngine.GameObject _MessageObject;

    public UiNotificationDescription() {}

    public override void Initialize() {
        base.Initialize();
        mBtnClose = base.FindItem("BtnClose");
        mBtnOK = base.FindItem("BtnOK");
    }

    public override void ProcessClicked(UiItem inItem) {
        base.ProcessClicked(inItem);
        if(inItem == mBtnClose) {
            CloseNewsScreen();
        }
        else if(inItem == mBtnOK) {
            CloseDescriptionDlg();
        }
    }

    public void CloseDescriptionDlg() {
        if(_MessageObject) {
            // A listener lacking this method is skipped without error.
            _MessageObject.SendMessage("DescriptionDlgClosed", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void CloseNewsScreen() {
        if(_MessageObject) {
            _MessageObject.SendMessage("CloseNewsScreen", UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
