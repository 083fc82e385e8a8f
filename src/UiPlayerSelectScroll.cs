/// <summary>
/// Redirects the selection of any item to its parent item, then tells the owning UiInventory, taken
/// from the parent interface at Start, that a rider was selected.
/// </summary>
public class UiPlayerSelectScroll : UiScrollMenu
{
    private UiInventory mUiInventory = null;

    public override void Start()
    {
        base.Start();

        mUiInventory = ( UiInventory )mParentInterface;
    }

    public override void ProcessSelected( UiItem item, int idx )
    {

        base.ProcessSelected( item, idx );
        // Need to make the parent the selected ride item
        
        SetSelectedItem( item.GetParentItem() );

        mUiInventory.SelectedRiderItem();
    }
}
