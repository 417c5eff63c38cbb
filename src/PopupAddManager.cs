using UnityEngine;

/// <summary>
/// Full-screen (interstitial) ads between menus and runs, through the AdMob plugin. Nothing is
/// shown once the player has bought remove-ads.
/// </summary>
public static class PopupAddManager
{
	/// <summary>
	/// Shows the cached interstitial, if one is ready. The menu ad and the game-over ad are the
	/// same interstitial.
	/// </summary>
	public static void ShowPopupAd(PopupAddType popupAddType)
	{
		if (Globals.playerStats.hasPermanentRemoveAds)
		{
			return;
		}
		
		if (TPAdmobManager.HasCachedInsterstitial())
		{
			TPAdmobManager.ShowInterstitial();
		}
	}
	
	/// <summary>
	/// Asks the plugin to load the next interstitial, so one is ready for the quit box and the
	/// next popup ad.
	/// </summary>
	public static void CacheAdmobInterstitial()
	{
		if (Globals.playerStats.hasPermanentRemoveAds)
		{
			return;
		}
		
		TPAdmobManager.CacheInterstitial();
	}
}
