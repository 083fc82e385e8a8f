/*
 * Theme scroll menu that registers itself on its parent UiStickers during Initialize; the cast
 * throws if the parent is any other interface type.
 */
using UnityEngine;

public class UiStickerThemeMenu : UiScrollMenu
{
    UiStickers mMainUI;

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);
        mMainUI = (UiStickers)parentInt;
        mMainUI.mThemeMenu = this;
       

    }
    public override void Update()
    {
        base.Update();
        


    }

}
