/*
 * Checks menu flows that pay rewards or remember player choices: the free-coins tab, the rewarded
 * video and its daily award, the start-time sign-in flag and the rate-us popup. Each test starts a
 * GameSession and sets Globals fields where a case needs them. It then runs clicks and waits and
 * reads labels, Globals and, through Console, what URL opens print. Where a value must last, a
 * second GameSession on the same prefsPath starts again and the flags are read back from what it
 * loaded.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeCoinsTests
{
	static GameSession OpenFreeCoins()
	{
		GameSession game = new GameSession();
		// Waits 5 s after start, then opens the garage and its free-coins tab, with 2 s after each
		// click.
		game.Run("wait 5", "click OnMainGarageClicked", "wait 2", "click OnGarageFreeCoinsClicked", "wait 2");
		return game;
	}

	// Application.OpenURL prints the address to the console, as a device would open a browser.
	static string Console(GameSession game, params string[] lines)
	{
		// Run returns only what host commands print, so System.Console.Out is swapped for a
		// StringWriter. It is named in full because this method is called Console. The finally
		// restores the old writer even when a command throws.
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			game.Run(lines);
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void FreeCoinsTabPaysSocialRewardsOnceAndHasNoVideo()
	{
		GameSession game = OpenFreeCoins();
		// The red point counts the two social rewards not yet claimed, and it is gone once both
		// are paid.
		Assert.Equal("2", game.Label("lblRedPointFreeCoins"));
		Assert.Equal(LanguageHelper.GetWatchLaterText(), game.Label("lblFreeCoinsVideo"));

		// With no ad set up, the video button prints "button disabled" and its label keeps the
		// watch-later text.
		Assert.Contains("button disabled", game.Run("click OnFreeCoinsVideoClicked", "wait 1"));
		Assert.Equal(LanguageHelper.GetWatchLaterText(), game.Label("lblFreeCoinsVideo"));

		Assert.Contains("OpenURL: http://www.facebook.com/", Console(game, "click OnFreeCoinsFacebookClicked", "wait 2"));
		// The first social click opens its page and pays 1,000 coins, shown with a group
		// separator. The message box is closed before the repeat click, which opens nothing and
		// pays nothing.
		Assert.Equal("1,000", game.Label("lblGarageCoin"));
		Assert.Equal(LanguageHelper.GetMessageBoxAwardCoinsText(1000), game.Label("lblMessageBoxMessage"));
		game.Run("click OnMessageBoxOKClicked", "wait 1");
		Assert.DoesNotContain("OpenURL", Console(game, "click OnFreeCoinsFacebookClicked", "wait 2"));
		Assert.Equal("1,000", game.Label("lblGarageCoin"));

		Assert.Contains("OpenURL: http://www.twitter.com/", Console(game, "click OnFreeCoinsTwitterClicked", "wait 2"));
		Assert.Equal("2,000", game.Label("lblGarageCoin"));
		game.Run("click OnMessageBoxOKClicked", "wait 1", "click OnFreeCoinsTwitterClicked", "wait 2");
		Assert.Equal("2,000", game.Label("lblGarageCoin"));
		Assert.Null(game.Label("lblRedPointFreeCoins"));

		// A restart on the same prefs file must load both social flags as saved.
		new GameSession(game.prefsPath).Run("wait 1");
		Assert.True(Globals.playerActions.everLikedFacebook && Globals.playerActions.everFollowedTwitter);
	}

	[Fact]
	public void VideoPaysDailyGemsThenCoinsAndTheDailyAwardComesBack()
	{
		GameSession game = OpenFreeCoins();
		TPVideoManager.TestSetAd(true, true);
		game.Run("wait 1.1");
		// The wait of just over 1 s after TestSetAd(true, true) gives the label time to change;
		// the gems text shows while the daily award is on.
		Assert.Equal(LanguageHelper.GetWatchVideoDescGemsText(), game.Label("lblFreeCoinsVideo"));

		game.Run("click OnFreeCoinsVideoClicked", "wait 1");
		// The first video, while the daily award is on, pays 2 gems and no coins and turns the
		// award off. The next one pays 500 coins and no gems.
		Assert.Equal(2, Globals.playerStats.totalGems);
		Assert.Equal(0, Globals.playerStats.totalCoins);
		Assert.False(Globals.playerStats.isDailyVideoAwardActive);

		game.Run("click OnMessageBoxOKClicked", "wait 1.1");
		Assert.Equal(LanguageHelper.GetWatchVideoDescCoinsText(), game.Label("lblFreeCoinsVideo"));
		game.Run("click OnFreeCoinsVideoClicked", "wait 1");
		Assert.Equal(500, Globals.playerStats.totalCoins);
		Assert.Equal(2, Globals.playerStats.totalGems);

		// With false as the second argument the next video fails: the fail text shows and coins
		// stay at 500.
		TPVideoManager.TestSetAd(true, false);
		game.Run("click OnMessageBoxOKClicked", "wait 1.1", "click OnFreeCoinsVideoClicked", "wait 1");
		Assert.Equal(LanguageHelper.GetMessageBoxVideoFailText(), game.Label("lblMessageBoxMessage"));
		Assert.Equal(500, Globals.playerStats.totalCoins);

		// Setting the next award an hour in the past makes it due. One short wait turns it on
		// again and moves the next time 24 h on from the old due time, not from now, so it lands
		// 23 h ahead.
		DateTime due = DateTime.Now.AddHours(-1);
		Globals.playerStats.timeForNextDailyVideoAward = due;
		game.Run("wait 0.1");
		Assert.True(Globals.playerStats.isDailyVideoAwardActive);
		Assert.Equal(due.AddHours(24), Globals.playerStats.timeForNextDailyVideoAward);
	}

	[Fact]
	public void FirstStartSignInFailsAndIsNotTriedAtTheNextStart()
	{
		GameSession game = new GameSession();
		// A fresh prefs file starts with tryToConnectGPGSAtStart true. The 5 s start clears it,
		// and no rate-us popup shows on a first start.
		Assert.True(Globals.playerActions.tryToConnectGPGSAtStart);
		game.Run("wait 5");
		Assert.False(Globals.playerActions.tryToConnectGPGSAtStart);
		Assert.False(MenuGlobals.isPanelRateUsPopupActive);

		// One frame: the next start has loaded the flag and not yet tried to sign in.
		new GameSession(game.prefsPath).Run("wait 0.017");
		Assert.False(Globals.playerActions.tryToConnectGPGSAtStart);
	}

	/// <summary>
	/// With the last popup at 0, 25 plays shows it and 24 does not. 50 plays with the last at 26 is
	/// only 24 plays on and does not show it. Having rated, having clicked never, or
	/// tryToConnectGPGSAtStart each hold it back at 25 plays.
	/// </summary>
	[Theory]
	[InlineData(25, 0, false, false, false, true)]
	[InlineData(24, 0, false, false, false, false)]
	[InlineData(50, 26, false, false, false, false)]
	[InlineData(25, 0, true, false, false, false)]
	[InlineData(25, 0, false, true, false, false)]
	[InlineData(25, 0, false, false, true, false)]
	public void RateUsPopupShowsEvery25Plays(int plays, int lastShownAt, bool rated, bool never, bool trySignIn, bool shown)
	{
		GameSession game = new GameSession();
		Globals.playerStats.lifetimePlayCount = plays;
		Globals.playerActions.lastPlayCountWhenRateUsPopup = lastShownAt;
		Globals.playerActions.everRatedUs = rated;
		Globals.playerActions.rateUsPopupDontShowClicked = never;
		Globals.playerActions.tryToConnectGPGSAtStart = trySignIn;
		game.Run("wait 5");

		Assert.Equal(shown, MenuGlobals.isPanelRateUsPopupActive);
		// When the popup shows, the play count at that moment (25) is stored; otherwise the old
		// value stays.
		Assert.Equal(shown ? plays : lastShownAt, Globals.playerActions.lastPlayCountWhenRateUsPopup);
	}

	[Theory]
	[InlineData("OnRateUsPopupRateClicked", true, false)]
	[InlineData("OnRateUsPopupNeverClicked", false, true)]
	[InlineData("OnRateUsPopupLaterClicked", false, false)]
	public void RateUsPopupButtons(string click, bool rated, bool never)
	{
		GameSession game = new GameSession();
		// Thirty plays since the last popup at 0, with no sign-in try at start, make the popup
		// show.
		Globals.playerStats.lifetimePlayCount = 30;
		Globals.playerActions.tryToConnectGPGSAtStart = false;
		game.Run("wait 5");
		Assert.True(MenuGlobals.isPanelRateUsPopupActive);

		string printed = Console(game, "click " + click, "wait 3");
		Assert.False(MenuGlobals.isPanelRateUsPopupActive);
		// Only the rate button opens a store page.
		Assert.Equal(rated, printed.Contains("OpenURL: market://details?id="));

		// After a restart each button's flags read back as saved, and every button stores 30 as
		// the last play count.
		new GameSession(game.prefsPath).Run("wait 1");
		Assert.Equal(rated, Globals.playerActions.everRatedUs);
		Assert.Equal(never, Globals.playerActions.rateUsPopupDontShowClicked);
		Assert.Equal(30, Globals.playerActions.lastPlayCountWhenRateUsPopup);
	}
}
