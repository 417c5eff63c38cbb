/*
 * xUnit tests that drive a GameSession with scripted "wait" and "click" commands and check garage
 * shop upgrade purchases through on-screen labels and Globals.playerStats.
 */
using UnityEngine;
using Xunit;

public class UpgradesTests
{
	static GameSession Shop(int coins)
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		// Coins are set after the first wait but before the garage and shop are opened.
		Globals.playerStats.totalCoins = coins;
		game.Run("click OnMainGarageClicked", "wait 2", "click OnGarageShopClicked", "wait 2");
		return game;
	}

	[Fact]
	public void BuyTwoAbilitiesThenOneShortOfCoins()
	{
		GameSession game = Shop(3000);
		game.Run("click OnUpgradeSaveMeClicked", "wait 0.5", "click OnUpgradeSaveMeClicked", "wait 0.5");
		// Two buys with 3,000 coins; the label now shows the next price.
		Assert.Equal("2,000", game.Label("lblUpgradeSaveMeCoin"));
		game.Run("click OnUpgradeGemFinderClicked", "wait 0.5");
		Assert.Equal("1,000", game.Label("lblGarageCoin"));
		Assert.Equal("1,000", game.Label("lblUpgradeGemFinderCoin"));

		game.Run("click OnUpgradeSaveMeClicked", "wait 0.5");
		// The third buy costs 2,000 but only 1,000 is left, so a prompt appears and the count
		// stays at 2.
		Assert.Equal("Not enough coins. Get 20,000 coins?", game.Label("lblMessageBoxMessage"));
		Assert.Equal(2, Globals.playerStats.saveMeUpgradeCount);

		// A new session on the same prefsPath shows the purchases were saved.
		game = new GameSession(game.prefsPath);
		game.Run("wait 5");
		Assert.Equal(1000, Globals.playerStats.totalCoins);
		Assert.Equal(2, Globals.playerStats.saveMeUpgradeCount);
		Assert.Equal(1, Globals.playerStats.gemFinderUpgradeCount);
	}

	[Fact]
	public void NothingIsBoughtAtTheMaximum()
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		Globals.playerStats.powerDownSkullUpgradeCount = 7;
		Globals.playerStats.totalCoins = 500000;
		game.Run("click OnMainGarageClicked", "wait 2", "click OnGarageShopClicked", "wait 2");
		// The first Start showed level 7; the buy shows level 8, the maximum.
		game.Run("click OnUpgradeSkullClicked", "wait 0.5");
		// 500,000 − 436,000 = 64,000 spent on level 8.
		Assert.Equal("436,000", game.Label("lblGarageCoin"));
		// At the maximum level the price label has no text.
		Assert.Null(game.Label("lblUpgradeSkullCoin"));

		// The second click is refused, so the count and coins stay the same.
		Assert.Contains("button disabled", game.Run("click OnUpgradeSkullClicked", "wait 0.5"));
		Assert.Equal(8, Globals.playerStats.powerDownSkullUpgradeCount);
		Assert.Equal("436,000", game.Label("lblGarageCoin"));
	}

	[Fact]
	public void AnUpgradeRaisesOnlyItsOwnCount()
	{
		GameSession game = Shop(500);
		game.Run("click OnUpgradeSpeedyPilotClicked", "wait 0.5");
		foreach (System.Reflection.FieldInfo field in typeof(PlayerStats).GetFields())
		{
			// Checks every public field ending in UpgradeCount, so any count added later is
			// covered too.
			if (field.Name.EndsWith("UpgradeCount"))
			{
				Assert.Equal(field.Name == "powerUpAutoPilotUpgradeCount" ? 1 : 0, field.GetValue(Globals.playerStats));
			}
		}
		// That one buy used all 500 coins.
		Assert.Equal(0, Globals.playerStats.totalCoins);
	}
}
