/*
 * Drives the garage screen through GameSession script commands (waits, clicks on handler names,
 * touches) and checks its labels and the plane data held by AirplaneManager. Garage boots a
 * session, sets the coins and opens the garage. Tests then swipe between planes, buy, upgrade,
 * repair and launch. Some open a second GameSession on the same prefsPath to see what was saved.
 * Coin labels are compared as formatted strings, and a label that is not shown reads as null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Drags from x 900 to x 300 at mid height and lets go, which moves the garage on to the next
	/// plane (Plane 1 to Plane 2 in these tests). The last one-second wait lets the slide finish
	/// before labels are read. It is internal so MissionTests can reuse it.
	/// </summary>
	internal static readonly string[] SwipeLeft = { "touch 900 360", "wait 0.1", "touch 300 360", "wait 0.1", "release", "wait 1" };

	/// <summary>
	/// Returns the live plane list, so edits made through it, as to currentArmor, act on the
	/// running game.
	/// </summary>
	static List<AirplanePrefs> Planes()
	{
		return GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs;
	}

	/// <summary>
	/// Coins are set after the boot wait and before the garage opens, so the garage's coin label
	/// starts from this amount.
	/// </summary>
	static GameSession Garage(int coins)
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		Globals.playerStats.totalCoins = coins;
		game.Run("click OnMainGarageClicked", "wait 2");
		return game;
	}

	[Fact]
	public void SwipeBuyUpgradeRepairAndFlyTheNextPlane()
	{
		// 20,000 covers the 10,000 price, the 500 upgrade and the repair.
		GameSession game = Garage(20000);
		game.Run(SwipeLeft);
		Assert.Equal("Plane 2", game.Label("lblPlaneName"));
		Assert.Equal("10,000", game.Label("lblPlaneLockCoin"));

		game.Run("click OnGaragePlaneBuyClicked", "wait 0.5");
		// Once bought, the lock price label is gone and the hit point upgrade price shows.
		Assert.Null(game.Label("lblPlaneLockCoin"));
		Assert.Equal("500", game.Label("lblPlaneHitPointCoin"));

		game.Run("click OnGaragePlaneHitPointClicked", "wait 0.5");
		// 20,000 − 10,000 − 500 = 9,500.
		Assert.Equal("9,500", game.Label("lblGarageCoin"));
		Assert.Equal("130", game.Label("lblPlaneHitPointValue"));

		// Index 1 is Plane 2. Lowering its armor to 10 gives the repair something to pay for, and
		// a short wait comes before the click.
		Planes()[1].currentArmor = 10;
		game.Run("wait 0.5", "click OnGaragePlaneRepairClicked", "wait 0.5");
		// Repair coefficient 2 for 30 missing points: 2 * 30 / 3.
		Assert.Equal("9,480", game.Label("lblGarageCoin"));
		// The repair fills the armor back to 40.
		Assert.Equal("40", game.Label("lblPlaneArmorValue"));

		// With 100 coins the fuel upgrade cannot be paid: the box offers a pack, and the fuel
		// value stays at 70.
		Globals.playerStats.totalCoins = 100;
		game.Run("click OnGaragePlaneFuelClicked", "wait 0.5");
		Assert.Equal("Not enough coins. Get 20,000 coins?", game.Label("lblMessageBoxMessage"));
		Assert.Equal("70", game.Label("lblPlaneFuelValue"));
		// A swipe behind the box selects nothing.
		game.Run(SwipeLeft);
		Assert.Equal("Plane 2", game.Label("lblPlaneName"));

		// Closes the box, then goes through Play, Easy and a control choice into a run. The plane
		// tagged Plane1 (index 1, Plane 2) must carry the bought 130 hit points and the repaired
		// 40 armor.
		game.Run("click OnMessageBoxCloseClicked", "wait 1", "click OnGaragePlayClicked", "wait 2", "click OnEasyClicked", "wait 2", "click OnInitialControls3Clicked", "wait 3");
		Assert.NotNull(GameObject.FindGameObjectWithTag("Plane1").GetComponent<PlaneMover>());
		Assert.Equal(130f, Globals.selectedPlane.maxHealth);
		Assert.Equal(40f, Globals.selectedPlane.currentArmor);

		// A new session on the same prefs file checks that the unlock, the upgrade and the
		// selection were saved.
		game = new GameSession(game.prefsPath);
		game.Run("wait 5", "click OnMainGarageClicked", "wait 2");
		Assert.False(Planes()[1].isLocked);
		Assert.Equal(130, Planes()[1].startHitPoint);
		Assert.Equal("Plane 2", game.Label("lblPlaneName"));
		// With Plane 2 selected, the garage camera stands one planeDistance past cameraXOffset.
		Assert.Equal(MenuGlobals.cameraXOffset + MenuGlobals.planeDistance, Camera.main.transform.position.x);
	}

	[Fact]
	public void UpgradeCostDoublesAndStopsAtMaximum()
	{
		GameSession game = Garage(10000);
		// Each upgrade doubles the price: 500 + 1,000 + 2,000 + 4,000 = 7,500 spent, leaving 2,500
		// of 10,000.
		foreach (string cost in new[] { "500", "1,000", "2,000", "4,000" })
		{
			Assert.Equal(cost, game.Label("lblPlaneDamageCoin"));
			game.Run("click OnGaragePlaneDamageClicked", "wait 0.5");
		}
		Assert.Equal("2,500", game.Label("lblGarageCoin"));
		Assert.Equal("50", game.Label("lblPlaneDamageValue"));
		// After four upgrades the price label is gone. A fifth click is reported as a disabled
		// button and costs nothing, and startDamage keeps the upgraded 50.
		Assert.Null(game.Label("lblPlaneDamageCoin"));

		Assert.Contains("button disabled", game.Run("click OnGaragePlaneDamageClicked", "wait 0.5"));
		Assert.Equal("2,500", game.Label("lblGarageCoin"));
		Assert.Equal(50, Planes()[0].startDamage);
	}

	[Fact]
	public void LockedPlaneCannotBeUpgradedOrFlownAndShortCoinsOfferAPack()
	{
		// 5,000 is below Plane 2's 10,000 price.
		GameSession game = Garage(5000);
		game.Run(SwipeLeft);
		// Run returns the session's output. Clicks on a locked plane's upgrade or Play button
		// report a disabled button.
		Assert.Contains("button disabled", game.Run("click OnGaragePlaneHitPointClicked"));
		Assert.Contains("button disabled", game.Run("click OnGaragePlayClicked"));

		// The failed buy only opens the pack offer: the coins and the lock stay.
		game.Run("click OnGaragePlaneBuyClicked", "wait 0.5");
		Assert.Equal("Not enough coins. Get 20,000 coins?", game.Label("lblMessageBoxMessage"));
		Assert.Equal("5,000", game.Label("lblGarageCoin"));
		Assert.True(Planes()[1].isLocked);
	}

	[Fact]
	public void APaidCoinPackFromThePopupMakesTheBuyAgain()
	{
		// With no coins the buy opens the pack offer, OK starts the purchase, and
		// TestPurchaseSucceeds answers it as paid. After the success box is closed the buy goes
		// through: 0 + 20,000 − 10,000 = 10,000.
		GameSession game = Garage(0);
		game.Run(SwipeLeft);
		game.Run("click OnGaragePlaneBuyClicked", "wait 1", "click OnMessageBoxOKClicked", "wait 0.1");
		TPIAPManager.TestPurchaseSucceeds(TPIAPManager.coin1xStr);
		game.Run("wait 1", "click OnMessageBoxOKClicked", "wait 1");
		Assert.False(Planes()[1].isLocked);
		Assert.Equal("10,000", game.Label("lblGarageCoin"));
	}

	[Theory]
	[InlineData(0, "touch 1200 360", "Plane 1")]
	[InlineData(1, "touch 1200 360", "Plane 1")]
	[InlineData(14, "touch 300 360", "Plane 15")]
	public void SwipeStopsAtTheEnds(int start, string to, string shown)
	{
		GameSession game = new GameSession();
		game.Run("wait 5");
		// The index is set after boot and before the garage opens, so the garage shows that plane
		// first. Indexes count from 0 and names from 1. A drag to 1200 goes back one plane and a
		// drag to 300 goes forward. Index 1 therefore goes back to Plane 1, while index 0 and
		// index 14 stay at the ends.
		Globals.selectedPlane.index = start;
		game.Run("click OnMainGarageClicked", "wait 2", "touch 700 360", "wait 0.1", to, "wait 0.1", "release", "wait 1");
		Assert.Equal(shown, game.Label("lblPlaneName"));
	}
}
