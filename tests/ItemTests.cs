using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
	static PlaneMover Plane()
	{
		return GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index).GetComponent<PlaneMover>();
	}

	static ItemPoolManager Items()
	{
		return GameObject.Find("Main Manager").GetComponent<ItemPoolManager>();
	}

	// An Easy run of a player who has seen the tutorials and the control choice.
	static GameSession StartRun()
	{
		GameSession game = new GameSession();
		foreach (var field in typeof(TutorialManager).GetFields().Where(f => f.FieldType == typeof(bool)))
		{
			field.SetValue(Globals.tutorialManager, true);
		}
		Globals.playerActions.everShownInitialControls = true;
		Globals.playerStats.gemFinderUpgradeCount = 8;
		Globals.playerStats.powerDownHalfScoreUpgradeCount = 8;
		game.Run("wait 3", "click OnMainGarageClicked", "wait 2", "click OnGaragePlayClicked", "wait 2", "click OnEasyClicked", "wait 3");
		Assert.Equal("gameScene", Engine.CurrentScene);
		return game;
	}

	// An obstacle from the pool, put in the plane's way `distance` ahead.
	static void PutAhead(string name, float distance)
	{
		GameObject handicap = GameObject.Find("Main Manager").GetComponent<HandicapPoolManager>().handicapPool
			.First(h => h.name.StartsWith(name) && h.transform.position.y > 90000f);
		handicap.transform.position = Plane().transform.position + Plane().lookDirection * distance;
		handicap.SetActive(true);
	}

	// A player with the joystick: into each turn, else toward the nearest power-up, power-down or
	// gem ahead, else back to the middle; fuel cans are in the middle.
	[Fact]
	public void FlyingThroughItemsCollectsCoinsGemsFuelAndAPowerDownThatWearsOff()
	{
		GameSession game = StartRun();
		// Half the yellow decors still stand by earlier items: some cans and power-ups get none.
		foreach (GameObject decor in Items().backYellowPool.Skip(4))
		{
			decor.transform.position = new Vector3(0f, -100f, 0f);
		}
		UISlider fuelBar = GameObject.Find("progFuel").GetComponent<UISlider>();
		float lastFuel = 1f, refill = 0f, shieldOn = -1f, shieldOff = -1f;
		game.Run("touch 1000 360", "wait 0.05");
		for (int i = 0; i < 130; i++)
		{
			PlaneMover plane = Plane();
			LandscapeManager landscape = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
			float target = 0f, nearest = 300f;
			foreach (GameObject item in Items().powerUpPool.Concat(Items().powerDownPool).Concat(Items().gemPool))
			{
				Vector3 toItem = item.transform.position - plane.transform.position;
				float ahead = Vector3.Dot(toItem, plane.lookDirection);
				if (item.transform.position.y < 90000f && ahead > 0f && ahead <= nearest)
				{
					nearest = ahead;
					target = plane.strafeDist + Vector3.Dot(toItem, plane.strafeDirection);
				}
			}
			float h = Mathf.Clamp((target - plane.strafeDist) / 3f, -1f, 1f);
			if (!plane.turnPointPassed && landscape.currentTerrainDirection != TerrainDirection.Straight)
			{
				h = landscape.currentTerrainDirection == TerrainDirection.Right ? 1f : -1f;
			}
			game.Run("touch " + (int)(1000 + 180 * h) + " 360", "wait 0.25");

			refill += Mathf.Max(0f, fuelBar.value - lastFuel);
			lastFuel = fuelBar.value;
			if (shieldOn < 0f && Globals.selectedPlane.shieldMode != ShieldMode.NoShield)
			{
				shieldOn = Globals.gameStats.elapsedTime;
			}
			if (shieldOn >= 0f && shieldOff < 0f && Globals.selectedPlane.shieldMode == ShieldMode.NoShield)
			{
				shieldOff = Globals.gameStats.elapsedTime;
			}
		}

		Assert.True(Globals.selectedPlane.isAlive);
		Assert.True(int.Parse(game.Label("lblInGameCoin")) > 10);
		Assert.Equal("1", game.Label("lblInGameGem"));
		Assert.True(refill > 0.3f);
		// Half score with 8 upgrades lasts 22 - 1.5 * 8 = 10 s, counted once its panel is in.
		Assert.InRange(shieldOff - shieldOn, 10f, 11f);
	}

	// An Easy rock (20 * 0.8 = 16) hits the left side first, then the right; armour (20, less a
	// fifth of each hit) takes off armour / 440 of it, invulnerable none, skull all.
	[Theory]
	[InlineData(ShieldMode.NoShield, 15.2727f, 15.3838f)]
	[InlineData(ShieldMode.Invulnerable, 0f, 0f)]
	[InlineData(ShieldMode.Skull, 16f, 16f)]
	public void RocksDamageLeftThenRightThroughArmourAndShield(ShieldMode shield, float leftDamage, float rightDamage)
	{
		GameSession game = StartRun();
		Globals.selectedPlane.shieldMode = shield;
		PutAhead("Rock", 40f);
		PutAhead("Rock", 100f);
		game.Run("wait 1");
		Assert.Equal(leftDamage, Globals.selectedPlane.damageLeft, 0.01f);
		Assert.Equal(rightDamage, Globals.selectedPlane.damageRight, 0.01f);
		Assert.Equal(Globals.selectedPlane.maxHealth - leftDamage - rightDamage, Globals.selectedPlane.currentHealth, 0.01f);
		Assert.Equal(20f - leftDamage / 5f - rightDamage / 5f, Globals.selectedPlane.currentArmor, 0.01f);
	}

	[Fact]
	public void AKamikazeHitThatTakesTheLastHealthEndsTheRun()
	{
		GameSession game = StartRun();
		Globals.selectedPlane.damageRight = Globals.selectedPlane.maxHealth - 1f;
		PutAhead("Kamikaze", 40f);
		game.Run("wait 3");
		Assert.False(Globals.selectedPlane.isAlive);
		Assert.Equal(HandicapType.Kamikaze, Globals.lastCollidedHandicap);
		Assert.Equal(GameState.Over, Globals.gameState);
		Assert.NotNull(game.Label("lblSaveMeGemValue"));
	}
}
