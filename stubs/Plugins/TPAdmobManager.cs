// Stand-in for the banner and interstitial ad plugin: no ad is ever shown.
public static class TPAdmobManager
{
	public static void ShowTopBanner(bool isTop)
	{
	}

	public static void HideBanner()
	{
	}

	public static void CacheInterstitial()
	{
	}

	public static bool HasCachedInsterstitial()
	{
		return false;
	}

	public static void ShowInterstitial()
	{
	}
}
