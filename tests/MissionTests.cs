using System;
using UnityEngine;
using Xunit;

public class MissionTests
{
	// Flies for up to `seconds`, tilting toward each turn tile as a player would (tilt controls),
	// closing whatever pauses the run, until `until` holds.
	static void Fly(GameSession game, float seconds, bool steer, Func<bool> until)
	{
		LandscapeManager landscape = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		for (int i = 0; i < seconds * 60 && !until(); i++)
		{
			if (Time.timeScale < 0.01f && Globals.gameState == GameState.Playing)
			{
				game.Run("click OnMessageBoxOKClicked", "click OnBossTutorialButtonClicked");
			}
			TerrainDirection direction = landscape.currentTerrainDirection;
			float x = !steer || direction == TerrainDirection.Straight ? 0f : direction == TerrainDirection.Left ? -1f : 1f;
			game.Run("tilt " + x + " 0");
			Engine.Frame();
		}
	}

	static readonly string[] PlayEasy = { "click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2", "click OnEasyClicked", "wait 2", "click OnInitialControls3Clicked", "wait 1" };

	static MissionManager Missions()
	{
		return GameObject.Find("Main Manager").GetComponent<MissionManager>();
	}

	[Fact]
	public void RunCompletesMissionAnnouncesReplacesAndSavesIt()
	{
		GameSession game = new GameSession();
		game.Run("wait 5", "click OnMainGarageClicked", "wait 2", "click OnGarageMissionsClicked", "wait 2");
		Assert.Equal("Fly 25 miles in total", game.Label("lblPopupMenuObjective1Current"));
		Assert.Equal("Score 1,500 points in a run", game.Label("lblPopupMenuObjective2Current"));
		Assert.Equal("Fly 4 miles without collecting a coin", game.Label("lblPopupMenuObjective3Current"));

		// 24 of the 25 miles flown before: one more mile in this run completes it.
		Missions().missionList[1].currentCount = 24;
		game.Run("click OnGarageMissionsCloseClicked", "wait 2", "click OnGaragePlayClicked", "wait 2", "click OnEasyClicked", "wait 2", "click OnInitialControls3Clicked", "wait 8");
		Assert.Equal("gameScene", Engine.CurrentScene);

		Fly(game, 20, true, () => game.Label("lblEventDisplayer") == "Fly 25 miles in total");
		Assert.Equal("Fly 25 miles in total", game.Label("lblEventDisplayer"));
		Assert.True(Missions().missionList[1].isCompleted);
		Assert.True(Globals.selectedPlane.isAlive);

		// No more steering: the plane flies into the next turn's wall; the save-me offer runs out.
		Fly(game, 40, false, () => !string.IsNullOrEmpty(game.Label("lblPopupMenuDistanceValue")));
		int score = (int)Globals.gameStats.score;
		game.Run("wait 8");
		Assert.Equal(new[] { 4, 2, 3 }, Missions().activeMissionList.ToArray());
		Assert.Equal("Repair the plane", game.Label("lblPopupMenuObjective1New"));
		// One mission pays a fifth of the 4000 experience of level 1, plus the run's score.
		Assert.Equal(score + 800, Globals.playerStats.experience);
		Assert.Equal((score + 800) / 4000f, GameObject.Find("progPopupMenuLevel").GetComponent<UISlider>().value, 3);

		GameSession next = new GameSession(game.prefsPath);
		next.Run("wait 5", "click OnMainGarageClicked", "wait 2", "click OnGarageMissionsClicked", "wait 2");
		Assert.Equal("Repair the plane", next.Label("lblPopupMenuObjective1Current"));
		Assert.True(Missions().missionList[1].isCompleted);
		Assert.Equal(score + 800, Globals.playerStats.experience);
	}

	// Opening the missions popup pays the completed ones: a fifth of the level's experience each
	// (level L needs 1000 + 2500 L + 500 L^2), at most one level a time with 300 + 100 L coins, and
	// a rank (up to 20) on levels that are multiples of 3, with 500 R coins and min(5, R) gems.
	[Theory]
	[InlineData(1, 0, 0, 1, 1, 800, 0, 0, 0)]
	[InlineData(1, 3500, 0, 1, 2, 0, 0, 500, 0)]
	[InlineData(2, 5000, 0, 2, 3, 0, 1, 1100, 1)]
	[InlineData(8, 50000, 20, 1, 9, 0, 20, 1200, 0)]
	public void CompletedMissionsPayExperienceLevelAndRank(int level, int exp, int rank, int completed, int levelAfter, int expAfter, int rankAfter, int coins, int gems)
	{
		GameSession game = new GameSession();
		game.Run("wait 5", "click OnMainGarageClicked", "wait 2");
		Globals.playerStats.level = level;
		Globals.playerStats.experience = exp;
		Globals.playerStats.rank = rank;
		MissionManager missions = Missions();
		for (int i = 0; i < completed; i++)
		{
			missions.missionList[missions.activeMissionList[i]].isCompleted = true;
		}

		game.Run("click OnGarageMissionsClicked", "wait 1");
		Assert.Equal(levelAfter, Globals.playerStats.level);
		Assert.Equal(expAfter, Globals.playerStats.experience);
		Assert.Equal(rankAfter, Globals.playerStats.rank);
		Assert.Equal(10 + rankAfter, Globals.playerStats.scoreMultiplier);
		Assert.Equal(coins, Globals.playerStats.totalCoins);
		Assert.Equal(gems, Globals.playerStats.totalGems);
		Assert.Equal(completed == 1 ? new[] { 4, 2, 3 } : new[] { 4, 5, 3 }, missions.activeMissionList.ToArray());
	}

	// The first run while the daily mission is active completes it and pays 500 coins a day on
	// days 1 to 3, 5 gems a day after; a start in the middle of that run knows, so a second run
	// pays nothing. When the day's deadline passes, a daily mission done in time moves the streak
	// on a day (5 goes back to 1); one left undone starts it again at 1, as does a gap of days.
	[Theory]
	[InlineData(1, 3, true, 1500, 0, 4)]
	[InlineData(1, 5, true, 0, 10, 1)]
	[InlineData(1, 3, false, 0, 0, 1)]
	[InlineData(49, 2, true, 1000, 0, 1)]
	public void DailyMissionStreak(int hoursAgo, int day, bool flown, int coins, int gems, int dayAfter)
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		Missions().dailyMission.currentDay = day;
		if (flown)
		{
			game.Run(PlayEasy);
			Assert.Equal("Daily mission, day " + day, game.Label("lblEventDisplayer"));
			Assert.Equal(coins, Globals.playerStats.totalCoins);
			Assert.Equal(gems, Globals.playerStats.totalGems);

			// Started again in the middle of that run.
			game = new GameSession(game.prefsPath);
			game.Run("wait 5");
			game.Run(PlayEasy);
			Assert.Equal(coins, Globals.playerStats.totalCoins);
		}
		DailyMission daily = Missions().dailyMission;
		daily.timeForNextMission = DateTime.Now.AddHours(-hoursAgo);
		game.Run("wait 1");
		Assert.Equal(dayAfter, daily.currentDay);
		Assert.True(daily.isActive);
		Assert.True(daily.timeForNextMission > DateTime.Now);
	}

	// Going home keeps the progress a run made on a running total.
	[Fact]
	public void ARunsProgressSurvivesGoingHome()
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		Missions().missionList[1].currentCount = 20;
		game.Run(PlayEasy);
		Fly(game, 30, false, () => !Globals.selectedPlane.isAlive);
		game.Run("wait 8", "click OnPopupMenuHomeClicked", "wait 5");
		Assert.Equal(21, Missions().missionList[1].currentCount);

		new GameSession(game.prefsPath).Run("wait 5");
		Assert.Equal(21, Missions().missionList[1].currentCount);
	}

	[Fact]
	public void BuyingAPlaneCompletesItsMissionAndSavesItDone()
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		int buyAPlane = Missions().missionList.FindIndex(m => m.missionType == MissionType.BuyAPlane);
		Missions().activeMissionList[0] = buyAPlane;
		Globals.playerStats.totalCoins = 10000;
		game.Run("click OnMainGarageClicked", "wait 2");
		game.Run(GarageTests.SwipeLeft);
		game.Run("click OnGaragePlaneBuyClicked", "wait 0.5");
		Assert.Equal("Buy a plane", game.Label("lblEventDisplayer"));

		// The next start, in its first frame, before the menu counts the planes again.
		new GameSession(game.prefsPath).Run("wait 0.017");
		Assert.True(Missions().missionList[buyAPlane].isCompleted);
	}

	// A plane that does not turn flies into the first turn's wall at about 1.6 miles: that is
	// "fail to turn and crash", and "crash between X and X + 1 miles" only for X = 1.
	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void CrashMissions(int miles, bool crashedBetween)
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		MissionManager missions = Missions();
		missions.activeMissionList[0] = 6;
		missions.missionList[6].targetCount = miles;
		missions.activeMissionList[1] = 16;
		game.Run(PlayEasy);

		Fly(game, 30, false, () => !Globals.selectedPlane.isAlive);
		Assert.InRange(Globals.gameStats.flyDistance, 1f, 2f);
		Assert.Equal(crashedBetween, missions.missionList[6].isCompleted);
		Assert.True(missions.missionList[16].isCompleted);
	}
}
