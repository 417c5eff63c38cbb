using System.Globalization;
using UnityEngine;
using Xunit;

public class BossTests
{
	/// <summary>
	/// A new player's first run, flown like a player would: OK on each tutorial, the left finger on
	/// the fire half all along, the device tilted into each turn, until the first boss is dead, the
	/// plane is dead, or 100 s have passed. Returns the lowest health bar value seen and whether the
	/// boss's ammo (a missile or shell, an Obstacle) took health off the plane during the fight.
	/// </summary>
	static (float bar, bool hitByAmmo) FlyToTheWaterAndFight(GameSession game, int bossPoolIndex)
	{
		game.Run("wait 5", "click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2",
			"click OnEasyClicked", "wait 1", "click OnInitialControls3Clicked", "wait 3", "touch 100 360");
		GameObject.Find("Main Manager").GetComponent<HandicapPoolManager>().bossPoolIndex = bossPoolIndex;
		LandscapeManager landscape = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		PlaneMover plane = GameObject.FindGameObjectWithTag("Plane0").GetComponent<PlaneMover>();
		MessageBoxManager messageBox = GameObject.Find("Game Manager").GetComponent<MessageBoxManager>();
		float bar = 1f;
		bool hitByAmmo = false;
		for (int i = 0; i < 400 && Globals.selectedPlane.isAlive && Globals.gameStats.killedBossCount == 0; i++)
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
		return (bar, hitByAmmo);
	}

	[Fact]
	public void TheHelicopterOnTheWaterIsShotDownForAGem()
	{
		var game = new GameSession();
		int lifetimeKills = Globals.playerStats.lifetimeKilledBossCount;
		var fight = FlyToTheWaterAndFight(game, 0);

		Assert.Equal(1, Globals.gameStats.killedBossCount);
		Assert.True(fight.bar < 0.1f);
		Assert.True(fight.hitByAmmo, "a missile hit the plane");
		Assert.Equal(lifetimeKills + 1, Globals.playerStats.lifetimeKilledBossCount);

		// The reward flies to the counter, then the stage goes on to the desert.
		int gems = Globals.playerStats.totalGems;
		game.Run("wait 3");
		Assert.Equal(gems + 1, Globals.playerStats.totalGems);
		Assert.Equal(Globals.gameStats.pickedGem.ToString(), game.Label("lblInGameGem"));
		game.Run("wait 5");
		Assert.NotEqual("Water", GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>().currentTerrain.tag);
	}

	[Fact]
	public void TheGunboatAtSeaLevelCanBeShotDown()
	{
		var game = new GameSession();
		var fight = FlyToTheWaterAndFight(game, 1);

		Assert.Equal(1, Globals.gameStats.killedBossCount);
		Assert.True(fight.bar < 0.1f);
		Assert.True(fight.hitByAmmo, "a shell hit the plane");
	}
}
