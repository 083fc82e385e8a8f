// Stands in for the ad service's kinds of ad display.
public enum AdOption
{
	PlayAds,
	AD_NONINTERACTIVE,
	CENTER,
	DefaultToInternalAd,
	FULL_SCREEN,
	MODE_MENU_OVERLAY_IN_N_OUT,
	NETWORK_NATIVE,
	VGP_AD
}
