/*
 * Plays runs from the menu through GameSession commands and checks coins, gems, game state and the
 * in-game menus: boosts, pause, save-me, game over, restart, home and repair. StartRun boots and
 * hands over to Continue. Continue marks the tutorials and the control choice as seen, sets the
 * daily mission inactive and sets coins and gems, then plays Easy from the garage. A test that
 * must change the saved plane first calls Continue itself after its own boot wait. CrashAndWait
 * lets the unsteered plane crash and waits for the menu that follows.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class InGameMenuTests
{
	/// <summary>
	/// From the menu into a run on Easy, with the given coins and gems, every tutorial already
	/// seen and the day's daily mission done; returns once the boost buttons take clicks.
	/// </summary>
	static GameSession StartRun(int coins, int gems)
	{
		var game = new GameSession();
		game.Run("wait 5");
		return Continue(game, coins, gems);
	}

	// The rest of StartRun, for a test that arranged the menu first.
	static GameSession Continue(GameSession game, int coins, int gems)
	{
		// Writes true into every public field of the tutorial manager, so no tutorial stops the
		// run.
		foreach (FieldInfo field in typeof(TutorialManager).GetFields())
		{
			field.SetValue(Globals.tutorialManager, true);
		}
		Globals.playerActions.everShownInitialControls = true;
		// With the daily mission inactive, the run does not pay its reward, which keeps the coin
		// counts exact.
		GameObject.Find("Main Manager").GetComponent<MissionManager>().dailyMission.isActive = false;
		Globals.playerStats.totalCoins = coins;
		Globals.playerStats.totalGems = gems;
		// No control-choice click is needed here because everShownInitialControls is set.
		game.Run("click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2", "click OnEasyClicked", "wait 2");
		Assert.Equal("gameScene", Engine.CurrentScene);
		return game;
	}

	// Flies on, not steering, until the plane has crashed and the game-over menu has come.
	static void CrashAndWait(GameSession game)
	{
		// At most 60 one-second waits while the plane lives, then 3 more seconds for the save-me
		// or game-over menu.
		for (int i = 0; i < 60 && Globals.selectedPlane.isAlive; i++)
		{
			game.Run("wait 1");
		}
		game.Run("wait 3");
	}

	[Fact]
	public void PauseBoostSaveMeGameOverRestartAndHome()
	{
		var game = StartRun(1000, 10);
		// One save-me upgrade allows a second offer, and a best score of 1 makes this run's score
		// a new best.
		Globals.playerStats.saveMeUpgradeCount = 1;
		Globals.playerStats.localMaxScore = 1;
		game.Run("click OnNoPowerDownClicked", "wait 1", "click OnDoubleCoinsClicked", "wait 5");
		// Both boosts together took 200 coins and 1 gem from the 1,000 and 10.
		Assert.Equal(800, Globals.playerStats.totalCoins);
		Assert.Equal(9, Globals.playerStats.totalGems);
		Assert.True(Globals.gameStats.startedWithNoPowerDown && Globals.gameStats.startedWithDoubleCoins);

		// Paused, the score stands still; closed, it goes on after 3, 2, 1.
		game.Run("click OnPauseClicked");
		// The score read while paused must not change over 2 seconds. The pause menu shows it cut
		// to an int with grouping.
		float score = Globals.gameStats.score;
		game.Run("wait 2");
		Assert.Equal(score, Globals.gameStats.score);
		Assert.Equal(((int)score).ToString("#,###0"), game.Label("lblPopupMenuScoreValue"));
		game.Run("wait 1", "click OnPopupMenuCloseClicked", "wait 0.1");
		// Closing the menu starts a countdown at 3, and play resumes after 3 seconds.
		Assert.Equal("3", game.Label("lblCountdown"));
		Assert.Equal(GameState.Countdown, Globals.gameState);
		game.Run("wait 3");
		Assert.Equal(GameState.Playing, Globals.gameState);
		Assert.True(Globals.gameStats.score > score);

		// The first save costs 1 gem and puts the plane back in the air.
		CrashAndWait(game);
		Assert.Equal("1", game.Label("lblSaveMeGemValue"));
		game.Run("click OnSaveMeClicked", "wait 1");
		Assert.True(Globals.selectedPlane.isAlive);
		// 10 − 1 boost gem − 1 save-me gem = 8.
		Assert.Equal(8, Globals.playerStats.totalGems);
		game.Run("wait 4");
		Assert.Equal(GameState.Playing, Globals.gameState);

		// The second offer (one upgrade) is skipped: the summary, and the new best is kept.
		CrashAndWait(game);
		// The second offer costs 2 gems.
		Assert.Equal("2", game.Label("lblSaveMeGemValue"));
		game.Run("click OnSaveMeSkipClicked", "wait 3");
		// The summary shows the final score, which beats 1 and so becomes localMaxScore.
		int final = (int)Globals.gameStats.score;
		Assert.Equal(final.ToString("#,###0"), game.Label("lblPopupMenuScoreValue"));
		Assert.Equal(final, Globals.playerStats.localMaxScore);

		// Restart goes straight into a new run in the same scene, and a flyDistance above 0.1
		// shows it is moving.
		game.Run("wait 5", "click OnPopupMenuRestartClicked", "wait 6");
		Assert.Equal("gameScene", Engine.CurrentScene);
		Assert.Equal(GameState.Playing, Globals.gameState);
		Assert.True(Globals.gameStats.flyDistance > 0.1f);

		game.Run("click OnPauseClicked", "wait 1", "click OnPopupMenuHomeClicked", "wait 5");
		Assert.Equal("menuScene", Engine.CurrentScene);

		// Loading the prefs in a new session shows that the best score was saved.
		new GameSession(game.prefsPath).Run("wait 1");
		Assert.Equal(final, Globals.playerStats.localMaxScore);
	}

	/// <summary>
	/// A head start costs 500 coins and a score booster 2 gems. With 499 coins or 1 gem nothing is
	/// taken and a store popup opens instead.
	/// </summary>
	[Theory]
	[InlineData("OnHeadStartClicked", 1000, 10, 500, 10)]
	[InlineData("OnScoreBoosterClicked", 1000, 10, 1000, 8)]
	[InlineData("OnHeadStartClicked", 499, 10, 499, 10)]
	[InlineData("OnScoreBoosterClicked", 1000, 1, 1000, 1)]
	public void ABoostTakesItsPriceOrOpensTheStorePopup(string click, int coins, int gems, int coinsLeft, int gemsLeft)
	{
		var game = StartRun(coins, gems);
		game.Run("click " + click, "wait 0.5");
		Assert.Equal(coinsLeft, Globals.playerStats.totalCoins);
		Assert.Equal(gemsLeft, Globals.playerStats.totalGems);
		// Any drop in coins or gems counts as a purchase, and exactly then no message box shows.
		bool bought = coinsLeft < coins || gemsLeft < gems;
		string popup = game.Label("lblMessageBoxMessage");
		Assert.Equal(bought, popup == null);
		if (!bought)
		{
			// When nothing is taken, the head start's popup names coins and the score booster's
			// names gems.
			Assert.StartsWith(coinsLeft == coins && gemsLeft == gems && click == "OnHeadStartClicked" ? "Not enough coins" : "Not enough gems", popup);
		}
	}

	[Fact]
	public void TheHeadStartFliesOnAutopilotOnceTheBoostsHaveGone()
	{
		// 500 coins buys exactly one head start, and 5 seconds later the plane flies on autopilot.
		var game = StartRun(500, 0);
		game.Run("click OnHeadStartClicked", "wait 5");
		Assert.Equal(ShieldMode.AutoPilot, Globals.selectedPlane.shieldMode);
	}

	[Fact]
	public void TheRepairCostsByTheMissingArmorAndFillsIt()
	{
		var game = new GameSession();
		game.Run("wait 5");
		// The armor is lowered before Continue, so the run starts with it.
		GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs[0].currentArmor = 2;
		Continue(game, 100, 0);
		// Plane 0: coefficient 1, 18 of 20 armor missing: 1 * 18 * 100 / 300 = 6.
		Assert.Equal("6", game.Label("labelValueRepair"));
		game.Run("click OnRepairClicked", "wait 0.5");
		// 100 − 6 = 94. The repair fills both the flown plane and the saved plane data.
		Assert.Equal(94, Globals.playerStats.totalCoins);
		Assert.Equal(20f, Globals.selectedPlane.currentArmor);
		Assert.Equal(20, GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs[0].currentArmor);
	}

	[Fact]
	public void WithoutGemsSaveMeOpensTheGemPopupAndTheRunEnds()
	{
		// With no gems, save-me only opens the gem popup and the plane stays down. Closing the
		// popup ends the run with the summary.
		var game = StartRun(0, 0);
		CrashAndWait(game);
		game.Run("click OnSaveMeClicked", "wait 0.5");
		Assert.StartsWith("Not enough gems", game.Label("lblMessageBoxMessage"));
		Assert.False(Globals.selectedPlane.isAlive);
		game.Run("click OnMessageBoxCloseClicked", "wait 4");
		Assert.Equal(GameState.Over, Globals.gameState);
		Assert.NotNull(game.Label("lblPopupMenuScoreValue"));
	}
}
