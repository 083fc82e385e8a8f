/// <summary>
/// Scroll menu that, on a selection, selects the chosen item's parent and then calls SelectItem on
/// its owning UiIAP.
/// </summary>
public class UiIAPMenu : UiScrollMenu
{
	UiIAP mUiIAP;

	public UiIAPMenu ()
	{
	}

	public override void Start ()
	{
		base.Start ();
		// The cast throws if the parent interface is some type other than UiIAP.
		mUiIAP = (UiIAP)mParentInterface;
	}

	public override void ProcessSelected (UiItem item, int idx)
	{
		base.ProcessSelected (item, idx);
		
		SetSelectedItem (item.GetParentItem ());
		mUiIAP.SelectItem ();
	}
}
