/*
 * Scroll menu that forwards selections to mMainUI. Locked packet items are ignored, while unlocked
 * ones are handled by the base menu and then select that packet, which builds its lesson menu.
 */
using System;
using UnityEngine;

public class UiLessonMBScrollMenu : UiMenu
{
	public Vector2 _LockPosition = new Vector2(0f, 0f);
    public UiLessonMB mMainUI = null;
    public String _ItemTemplateName = "txtPacketMenuItem";
    public Vector2 _LockScale = new Vector2(1f,1f);
	
	public override void Initialize(UiInterface parentInt)
	{
		// base init
		base.Initialize(parentInt);
	}
	
	public override void ProcessSelected(UiItem item, int idx)
	{
        // mMainUI must be set, and idx is passed on as the packet index.
        if (!mMainUI.CheckLocked(item, true))
        {
            base.ProcessSelected(item, idx);
            mMainUI.SelectedPacket(idx);
        }
		
	}


    public void DisplayParentText()
    {
        UtDebug.Log("UiLessonMenu::DisplayParentText");
        for (int i = 0;i < GetNumItems();i ++)
        {
        }
    }
    public void DisplayKidText()
    {
        UtDebug.Log("UiLessonMenu::DisplayKidText");
        for (int i = 0;i < GetNumItems();i ++)
        {
        }
    }

}
