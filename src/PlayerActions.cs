/// <summary>
/// One-off things the player has done, kept across sessions by SaveManager.SavePlayerActions.
/// </summary>
public class PlayerActions
{
	public bool everLikedFacebook;
	public bool everFollowedTwitter;
	public bool everRatedUs;
	public bool rateUsPopupDontShowClicked;
	public bool everShownInitialControls;
	public bool tryToConnectGPGSAtStart = true;

	public int lastPlayCountWhenRateUsPopup;
	public int lastPlayCountWhenMoreAppsClicked;
}
