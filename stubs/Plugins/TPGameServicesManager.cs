// Stand-in for the game services plugin (Google Play Games / Game Center): sign-in always fails, the services are unavailable, scores and achievements go nowhere.
public delegate void AuthSuccessHandler();
public delegate void AuthFailHandler();

public static class TPGameServicesManager
{
	public static event AuthSuccessHandler authSuccess;
	public static event AuthFailHandler authFail;

	public static void ClearAllEvents()
	{
		authSuccess = null;
		authFail = null;
	}

	public static bool IsGameServiceAvailable()
	{
		return false;
	}

	/// <summary>Game Center is not on this (Android) device: nothing happens.</summary>
	public static void AuthenticateGameCenter()
	{
	}

	public static void AuthenticateGooglePlay()
	{
		RaiseAuthFail();
	}

	public static void AuthenticateGooglePlaySilently()
	{
		RaiseAuthFail();
	}

	public static void SignOutGooglePlay()
	{
	}

	public static void ShowLeaderboards()
	{
	}

	public static void ShowAchievements()
	{
	}

	public static void PostScore(int score)
	{
	}

	public static void PostAchievement(int score)
	{
	}

	/// <summary>The sign-in answer comes a moment later, and it is a failure.</summary>
	private static void RaiseAuthFail()
	{
		TPPluginCallbacks.Later(0.5f, () =>
		{
			if (authFail != null)
			{
				authFail();
			}
		});
	}
}
