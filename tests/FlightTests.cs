/*
 * Plays the game through GameSession command lines (waits, menu clicks, touches, tilts) and checks
 * the plane, the run's state and label text after each step. NewGame marks the tutorial flags and
 * the initial-controls choice. StartRun builds on it to click through the garage into a run at a
 * given difficulty and rank. Each test then steers, drains fuel or just waits, looking the plane
 * up again through Plane().
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests
{
	/// <summary>
	/// The tag is built from the selected plane's index, so index 0 looks up "Plane0".
	/// </summary>
	static PlaneMover Plane()
	{
		return GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index).GetComponent<PlaneMover>();
	}

	// A player who has seen the tutorials (and the control choice where controlsChosen).
	static GameSession NewGame(bool controlsChosen)
	{
		GameSession game = new GameSession();
		// GetFields() without flags yields public fields only; each bool among them is set true on
		// Globals.tutorialManager.
		foreach (var field in typeof(TutorialManager).GetFields().Where(f => f.FieldType == typeof(bool)))
		{
			field.SetValue(Globals.tutorialManager, true);
		}
		Globals.playerActions.everShownInitialControls = controlsChosen;
		return game;
	}

	static GameSession StartRun(string difficultyClick = "OnEasyClicked", int rank = 0)
	{
		GameSession game = NewGame(true);
		Globals.playerStats.rank = rank;
		game.Run("wait 3", "click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2", "click " + difficultyClick, "wait 3");
		// The later assertions need a running game, so the clicks and waits must have reached the
		// game scene.
		Assert.Equal("gameScene", Engine.CurrentScene);
		return game;
	}

	[Fact]
	public void PlayEasyFliesTurnsWithTheTerrainAndCrashesIntoATurnNotSteeredInto()
	{
		GameSession game = NewGame(false);
		Globals.controlSettings.horizontalControllerMode = ControllerMode.Tilt;
		game.Run("wait 3", "click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2", "click OnEasyClicked", "wait 1",
			"click OnInitialControls2Clicked", "wait 3");
		// The initial-controls choice overrides the Tilt set before the run. Touch is expected
		// afterwards, and the choice is recorded as seen.
		Assert.Equal(ControllerMode.Touch, Globals.controlSettings.horizontalControllerMode);
		Assert.True(Globals.playerActions.everShownInitialControls);
		int score = int.Parse(game.Label("lblInGameScore"));

		// The first turn turns right: the joystick is held right on the way in.
		game.Run("touch 1000 360", "wait 0.1", "touch 1200 360", "wait 7", "release", "wait 1", "click OnPauseClicked", "wait 1");
		// A dot product above 0.99 with world right puts the plane's forward within about 8.1
		// degrees of +x, since acos 0.99 is about 8.1 degrees.
		Assert.True(Vector3.Dot(Plane().transform.forward, Vector3.right) > 0.99f);
		Assert.True(int.Parse(game.Label("lblInGameScore")) > score);
		// The number is the first space-separated word of the pause menu's distance label, read
		// with invariant culture.
		float miles = float.Parse(game.Label("lblPopupMenuDistanceValue").Split(' ')[0], CultureInfo.InvariantCulture);
		Assert.True(miles > 1f);

		// Not steered at the next turn: the plane flies into its wall and the game-over panel comes.
		game.Run("click OnPopupMenuCloseClicked", "wait 18");
		Assert.Equal(GameState.Over, Globals.gameState);
		Assert.Equal(HandicapType.Terrain, Globals.lastCollidedHandicap);
		Assert.NotNull(game.Label("lblSaveMeGemValue"));
		// The 18 s unsteered leg must add more than a mile to the distance read at pause.
		Assert.True(Globals.gameStats.flyDistance > miles + 1f);
	}

	[Theory]
	[InlineData("Touch")]
	[InlineData("Tilt")]
	[InlineData("Mouse")]
	public void SteersRightAndUpAsTheSettingsSay(string mode)
	{
		GameSession game = StartRun();
		if (mode == "Touch")
		{
			game.Run("touch 1000 360", "wait 0.1", "touch 1200 500", "wait 1");
		}
		else if (mode == "Tilt")
		{
			Globals.controlSettings.horizontalControllerMode = ControllerMode.Tilt;
			Globals.controlSettings.verticalControllerMode = ControllerMode.Tilt;
			game.Run("tilt 0.3 0.3", "wait 1");
		}
		else
		{
			Globals.controlSettings.useMouse = true;
			game.Run("touch 1200 500", "wait 1");
		}
		// Each mode gets the same right-and-up intent in its own form. One second of it must
		// strafe over 5 and elevate over 2.
		Assert.True(Plane().strafeDist > 5f);
		Assert.True(Plane().elevateDist > 2f);
	}

	[Fact]
	public void RunningOutOfFuelEndsTheRun()
	{
		GameSession game = StartRun();
		// Half a unit of fuel must run out within the 3 s wait, killing the plane and bringing up
		// the save-me label.
		Globals.selectedPlane.currentFuel = 0.5f;
		game.Run("wait 3");
		Assert.False(Globals.selectedPlane.isAlive);
		Assert.Equal(GameState.Over, Globals.gameState);
		Assert.NotNull(game.Label("lblSaveMeGemValue"));
	}

	// Score a mile: 10 * the player's multiplier (10) * the difficulty's score coefficient.
	[Theory]
	[InlineData("OnEasyClicked", 0, 60f)]
	[InlineData("OnNormalClicked", 3, 160f)]
	public void ScoreGrowsWithDistanceByDifficulty(string difficultyClick, int rank, float scorePerMile)
	{
		GameSession game = StartRun(difficultyClick, rank);
		game.Run("wait 2");
		// The 0.3 mile floor keeps the ratio below from being taken over a near-zero distance.
		Assert.True(Globals.gameStats.flyDistance > 0.3f);
		// The ratio must fall within 1% of the rate, e.g. 59.4 to 60.6 per mile on Easy.
		Assert.InRange(Globals.gameStats.score / Globals.gameStats.flyDistance, scorePerMile * 0.99f, scorePerMile * 1.01f);
	}
}
