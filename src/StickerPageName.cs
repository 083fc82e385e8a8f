/// <summary>
/// A page of the sticker book: INVENTORY holds the stickers not placed yet, the others are the
/// theme pages by number.
/// </summary>
public enum StickerPageName
{
	INVENTORY = 0,
	PAGE1,
	PAGE2,
	PAGE3,
	PAGE4,
	PAGE5,
	PAGE6,
	PAGE7,
	PAGE8
}
