// Stand-in for the banner and interstitial ad plugin: no ad is ever shown; only what the game asked for is kept.
public static class TPAdmobManager
{
	public static bool bannerRequested;
	public static bool bannerOnTop;
	public static bool interstitialRequested;

	public static void ShowTopBanner(bool isTop)
	{
		bannerRequested = true;
		bannerOnTop = isTop;
	}

	public static void HideBanner()
	{
		bannerRequested = false;
	}

	public static void CacheInterstitial()
	{
		interstitialRequested = true;
	}

	public static bool HasCachedInsterstitial()
	{
		return false;
	}

	public static void ShowInterstitial()
	{
	}
}
