using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BossTests
{
	float bar = 1f;
	bool hitByAmmo;

	/// <summary>
	/// A first run on Easy, steered by tilt (and the finger) with the given boss next in the pool.
	/// </summary>
	static GameSession StartRun(int bossPoolIndex)
	{
		var game = new GameSession();
		game.Run("wait 5");
		Globals.playerActions.everShownInitialControls = false;
		game.Run("click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2",
			"click OnEasyClicked", "wait 1", "click OnInitialControls3Clicked", "wait 3", "touch 100 360");
		GameObject.Find("Main Manager").GetComponent<HandicapPoolManager>().bossPoolIndex = bossPoolIndex;
		return game;
	}

	/// <summary>
	/// Flies like a player: OK on each tutorial, the left finger on the fire half all along, the
	/// device tilted into each turn, until done, the plane's death, or 100 s. Keeps the lowest boss
	/// health bar seen and whether the boss's ammo (a missile or shell, an Obstacle) took health off
	/// the plane.
	/// </summary>
	void Fly(GameSession game, Func<bool> done)
	{
		LandscapeManager landscape = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		PlaneMover plane = GameObject.FindGameObjectWithTag("Plane0").GetComponent<PlaneMover>();
		MessageBoxManager messageBox = GameObject.Find("Game Manager").GetComponent<MessageBoxManager>();
		for (int i = 0; i < 400 && Globals.selectedPlane.isAlive && !done(); i++)
		{
			if (messageBox.IsActive())
			{
				game.Run("click OnMessageBoxOKClicked");
			}
			if (GameObject.Find("panelBossTutorialLeft") != null)
			{
				game.Run("click OnBossTutorialButtonClicked");
			}
			float tilt = 0f;
			if (!plane.turnPointPassed && landscape.currentTerrainDirection != TerrainDirection.Straight)
			{
				tilt = landscape.currentTerrainDirection == TerrainDirection.Left ? -0.3f : 0.3f;
			}
			float health = Globals.selectedPlane.currentHealth;
			game.Run("tilt " + tilt.ToString(CultureInfo.InvariantCulture) + " 0", "wait 0.25");
			if (Globals.gameStats.isInBossMode)
			{
				hitByAmmo |= Globals.selectedPlane.currentHealth < health && Globals.lastCollidedHandicap == HandicapType.Obstacle;
				bar = Mathf.Min(bar, float.Parse(game.Label("progBossHealth"), CultureInfo.InvariantCulture));
			}
		}
	}

	[Fact]
	public void TheHelicopterOnTheWaterIsShotDownForAGem()
	{
		var game = StartRun(0);
		int lifetimeKills = Globals.playerStats.lifetimeKilledBossCount;
		Fly(game, () => Globals.gameStats.killedBossCount > 0);

		Assert.Equal(1, Globals.gameStats.killedBossCount);
		Assert.True(bar < 0.1f);
		Assert.True(hitByAmmo, "a missile hit the plane");
		Assert.Equal(lifetimeKills + 1, Globals.playerStats.lifetimeKilledBossCount);

		// The reward flies to the counter, then the stage goes on to the desert.
		int gems = Globals.playerStats.totalGems;
		game.Run("wait 3");
		Assert.Equal(gems + 1, Globals.playerStats.totalGems);
		Assert.Equal(Globals.gameStats.pickedGem.ToString(), game.Label("lblInGameGem"));
		LandscapeManager landscape = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		Fly(game, () => landscape.currentTerrain.tag == "WaterToDesert");
		Assert.Equal("WaterToDesert", landscape.currentTerrain.tag);
	}

	[Fact]
	public void TheGunboatAtSeaLevelCanBeShotDown()
	{
		var game = StartRun(1);
		Fly(game, () => Globals.gameStats.killedBossCount > 0);

		Assert.Equal(1, Globals.gameStats.killedBossCount);
		Assert.True(bar < 0.1f);
		Assert.True(hitByAmmo, "a shell hit the plane");
	}
}
