using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootsThroughTheLoadingHintToTheMainMenu()
	{
		var game = new GameSession();

		// mainScene was built by the boot; the next frame goes on to the loading scene.
		game.Run("wait 0.017");
		Assert.Equal("loadingScene", Engine.CurrentScene);
		string hint = game.Label("lblLoadingHint");
		Assert.Contains(hint, Enumerable.Range(0, LanguageHelper.GetHintCount()).Select(LanguageHelper.GetHintText));

		string screen = game.Run("wait 5", "show");
		Assert.Equal("menuScene", Engine.CurrentScene);
		Assert.Equal(MenuState.MainMenu, MenuGlobals.menuState);
		Assert.Contains("lblHighScoreValue: ", screen);
		Assert.Contains("lblGarageCoin: 0", screen);
	}

	[Fact]
	public void WhatOneStartSavesTheNextStartLoads()
	{
		var game = new GameSession();
		game.Run("wait 5");
		Globals.playerStats.totalCoins = 5000;
		Globals.playerStats.localMaxScore = 12345;
		// An upgrade saves the coins left (and the score with them); closing the settings saves them.
		game.Run("click OnMainGarageClicked", "wait 2", "click OnGaragePlaneHitPointClicked", "click OnGarageBackClicked", "wait 2",
			"click OnMainSettingsClicked", "wait 1", "click OnSettingsMusicOnClicked", "click OnSettingsCloseClicked", "wait 1");
		int coinsLeft = Globals.playerStats.totalCoins;
		Assert.True(coinsLeft < 5000);
		// Kept encoded: the plain score is nowhere in the prefs file.
		Assert.DoesNotContain("12345", File.ReadAllText(game.prefsPath));

		var next = new GameSession(game.prefsPath);
		next.Run("wait 5");
		Assert.True(Globals.musicMute);
		Assert.Equal(coinsLeft.ToString("#,###0"), next.Label("lblGarageCoin"));
		next.Run("click OnMainGarageClicked", "wait 1");
		Assert.Equal(12345.ToString("#,###0"), next.Label("lblHighScoreValue"));
	}

	[Theory]
	[InlineData(10, "")]
	[InlineData(11, "11")]
	public void TheGarageShowsAHighScoreAboveTen(int highScore, string shown)
	{
		var game = new GameSession();
		game.Run("wait 5");
		Globals.playerStats.localMaxScore = highScore;
		game.Run("click OnMainGarageClicked", "wait 1");
		Assert.Equal(shown, game.Label("lblHighScoreValue"));
	}
}
