/*
 * Scroll menu that sends MenuInitialized to its parent after base Start.
 */
using UnityEngine;

public class UiStickerMenu : UiScrollMenu
{
    public override void Start()
    {
        base.Start();
        mParentInterface.SendMessage("MenuInitialized");
    }
	
}
