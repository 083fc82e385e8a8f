// Stands in for the ad service's names of the places where the game asks for an ad.
public enum AdEventType
{
	Launch,
	KaLogo,
	MenuScreen,
	MENU_ENTER,
	UPSALE_MENU_ENTER,
	MRECT,
	PUSH_NOTIFICATION,
	RegisterReward,
	SHOW_AD_FROM_TI_IAP_INVOKE,
	StickerBook
}
