// Stand-in for the rewarded video ad plugin: no ad is available and none is watched, unless a test's own call says so.
public delegate void VideoCompleteHandler();

public static class TPVideoManager
{
	public static event VideoCompleteHandler videoCompleted;

	private static bool adAvailable;
	private static bool adWatchedCompletely;
	private static bool lastWatchedCompletely;

	public static bool IsAdAvailable()
	{
		return adAvailable;
	}

	/// <summary>The ad closes a moment later and videoCompleted is raised; it counts as watched
	/// only when an ad was available and a test said it would be watched.</summary>
	public static void DisplayAd()
	{
		bool watched = adAvailable && adWatchedCompletely;
		TPPluginCallbacks.Later(0.5f, () =>
		{
			lastWatchedCompletely = watched;
			if (videoCompleted != null)
			{
				videoCompleted();
			}
		});
	}

	public static bool HasWatchedCompletely()
	{
		return lastWatchedCompletely;
	}

	/// <summary>Test only: whether an ad is available and whether a shown ad is watched to the end.</summary>
	public static void TestSetAd(bool available, bool watchedCompletely)
	{
		adAvailable = available;
		adWatchedCompletely = watchedCompletely;
		lastWatchedCompletely = false;
	}
}
