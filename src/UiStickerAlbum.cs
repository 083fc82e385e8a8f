/*
 * Album interface that stores its first menu once that menu reports it is ready, closes the
 * sticker book on BtnClose, and resets the menu whenever it is enabled.
 */
using UnityEngine;

public class UiStickerAlbum : UiInterface {

    public StickerBook _StickerBook;
    public Texture _PageTexture;
    public int _MaxStickerPages;


    private UiMenu mMenu;

	public override void Start ()
    {
	    base.Start();
	}
    /// <summary>
    /// Received by SendMessage from UiStickerAlbumMenu after its Start.
    /// </summary>
    public void MenuInitialized()
    {
        mMenu = mMenus[0];
        if(mMenu == null)
        {
            Debug.LogWarning("Menu not found in UiStickerAlbm");
        }

        
    }
    public override void Update()
    {
        base.Update();
       
    }
    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);


        // Prev and next get only the base handling.
        if (item.GetName() == "BtnPrev" || item.GetName() == "BtnNext")
        {
            return;
        }

        if (item.GetName() == "BtnClose")
        {
          _StickerBook.CloseStickerBook();
            return;
        }

        
    }

    /// <summary>
    /// mMenu is null until MenuInitialized runs, so an enable before then skips the reset.
    /// </summary>
    public void OnEnable()
    {
        if (mMenu != null)
        {
            mMenu.ResetMenu();
        }
    }
}
