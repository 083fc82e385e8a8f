/*
 * Album menu that, after base Start, notifies its parent interface by SendMessage to store it.
 */
using UnityEngine;

public class UiStickerAlbumMenu : UiMenu
{

    public override void Start()
    {
        base.Start();
        mParentInterface.SendMessage("MenuInitialized");
    }
    public override void Update()
    {
        base.Update();


    }
}
