/*
 * Tests the store, restore and starter-kit flows through TPIAPManager's test hooks. A purchase
 * whose answer is never fed fails after a wait, while TestPurchaseSucceeds and TestRestoreSucceeds
 * feed a paid answer or a restored product. OpenStore boots, opens the garage and then the store
 * panel. MessageBox fetches the menu's MessageBoxManager to check whether the box shows and can be
 * closed. Several tests open a new GameSession on the same prefsPath to check that what was
 * credited or unlocked was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static MessageBoxManager MessageBox()
	{
		// Takes the first object named Menu Manager from Engine.AllObjects.
		return Engine.AllObjects.First(go => go.name == "Menu Manager").GetComponent<MessageBoxManager>();
	}

	static GameSession OpenStore()
	{
		GameSession game = new GameSession();
		game.Run("wait 5", "click OnMainGarageClicked", "wait 2", "click OnGarageStoreClicked", "wait 2");
		Assert.True(MenuGlobals.isPanelStoreActive);
		return game;
	}

	[Fact]
	public void UnpaidPurchasesFailAndRestoreRestoresNothing()
	{
		GameSession game = OpenStore();

		// While a purchase waits, the box shows the please-wait text and cannot be closed. With no
		// paid answer it turns to the fail text after a second and can then be closed.
		game.Run("click OnStoreCoin1Clicked");
		Assert.Equal(LanguageHelper.GetPleaseWaitText(), game.Label("lblMessageBoxMessage"));
		Assert.False(MessageBox().CanBeClosed());
		game.Run("wait 1");
		Assert.Equal(LanguageHelper.GetMessageBoxPurchaseFailText(), game.Label("lblMessageBoxMessage"));
		Assert.True(MessageBox().CanBeClosed());

		game.Run("click OnMessageBoxOKClicked", "wait 1", "click OnStoreRemoveAdsClicked", "wait 1");
		Assert.Equal(LanguageHelper.GetMessageBoxPurchaseFailText(), game.Label("lblMessageBoxMessage"));

		// A restore with nothing owned shows no box, and the coins, gems and permanent flags stay
		// unset.
		game.Run("click OnMessageBoxOKClicked", "wait 1", "click OnStoreRestorePurchasesClicked", "wait 2");
		Assert.False(MessageBox().IsActive());

		Assert.Equal("0", game.Label("lblGarageCoin"));
		Assert.Equal("0", game.Label("lblGarageGem"));
		Assert.False(Globals.playerStats.hasPermanentRemoveAds);
		Assert.False(Globals.playerStats.hasPermanentDoubleCoin);
	}

	// The store's own answer arrives after the click; the late unpaid answer must not replace it.
	[Theory]
	[InlineData("OnStoreCoin3Clicked", "coin3x", true, DiscountCampaignType.DiscountSet3, 315000, 0)]
	[InlineData("OnStoreCoin3Clicked", "coin3x", true, DiscountCampaignType.DiscountSet4, 250000, 0)]
	[InlineData("OnStoreCoin4Clicked", "coin4x", true, DiscountCampaignType.DiscountSet4, 875000, 0)]
	[InlineData("OnStoreGem5Clicked", "gem5x", true, DiscountCampaignType.DiscountSet5, 0, 2250)]
	public void PaidPackCreditsItsAmount(string click, string productId, bool campaign, DiscountCampaignType set, int coins, int gems)
	{
		GameSession game = OpenStore();
		// Starting from 100 coins, the credit shows as the rise above that amount.
		Globals.playerStats.totalCoins = 100;

		game.Run("click " + click);
		// The campaign is set after the click and before the paid answer. The data expect the
		// amount to follow the set in force then: coin3x gives 315,000 under DiscountSet3 and
		// 250,000 under DiscountSet4.
		Globals.hasDiscountCampaign = campaign;
		Globals.discountCampaignType = set;
		TPIAPManager.TestPurchaseSucceeds(productId);
		game.Run("wait 1");

		Assert.Equal(100 + coins, Globals.playerStats.totalCoins);
		Assert.Equal(gems, Globals.playerStats.totalGems);
		// The box names the coins for a coin pack, or else the gems, and can be closed.
		string message = coins > 0 ? LanguageHelper.GetMessageBoxPurchaseCoinsText(coins) : LanguageHelper.GetMessageBoxPurchaseGemsText(gems);
		Assert.Equal(message, game.Label("lblMessageBoxMessage"));
		Assert.True(MessageBox().CanBeClosed());

		// A new session on the same prefs keeps the credit.
		new GameSession(game.prefsPath).Run("wait 1");
		Assert.Equal(100 + coins, Globals.playerStats.totalCoins);
	}

	[Fact]
	public void RestoreUnlocksOwnedItemsOnce()
	{
		GameSession game = OpenStore();
		AirplanePrefs plane = Engine.AllObjects.First(go => go.name == "Main Manager").GetComponent<AirplaneManager>().airplanePrefs[MenuGlobals.iap_Plane1_Index];
		Assert.True(plane.isLocked);

		// Two restores in a row unlock the plane, set remove-ads and show one success box.
		TPIAPManager.TestRestoreSucceeds("plane1");
		TPIAPManager.TestRestoreSucceeds("removeads");
		game.Run("wait 1");
		Assert.False(plane.isLocked);
		Assert.True(Globals.playerStats.hasPermanentRemoveAds);
		Assert.Equal(LanguageHelper.GetUpgradeRestoreSuccessText(), game.Label("lblMessageBoxMessage"));

		game.Run("click OnMessageBoxOKClicked", "wait 1");
		// Restoring owned items again changes nothing and opens no box.
		TPIAPManager.TestRestoreSucceeds("plane1");
		TPIAPManager.TestRestoreSucceeds("removeads");
		game.Run("wait 1");
		Assert.False(MessageBox().IsActive());

		// A restore that comes in while a purchase waits opens its box with OK.
		game.Run("click OnStoreDoubleCoinsClicked");
		// This restore comes in with no wait, while the double-coins purchase is still pending.
		TPIAPManager.TestRestoreSucceeds("doublecoins");
		Assert.True(Engine.AllObjects.First(go => go.name == "btnMessageBoxOK").activeSelf);

		new GameSession(game.prefsPath).Run("wait 1");
		// Remove-ads was saved to the prefs.
		Assert.True(Globals.playerStats.hasPermanentRemoveAds);
	}

	[Fact]
	public void StarterKitCampaignSellsPlaneCoinsAndGems()
	{
		GameSession game = new GameSession();
		// Set before the boot wait so that the main menu offers the campaign.
		TPIAPManager.starterkitIsAvailable = true;
		game.Run("wait 5", "click OnMainCampaignClicked", "wait 2");
		Assert.True(MenuGlobals.isPanelStarterKitActive);

		game.Run("click OnStarterKitBuyClicked", "wait 1");
		// Unanswered, the kit purchase fails and credits nothing.
		Assert.Equal(LanguageHelper.GetMessageBoxPurchaseFailText(), game.Label("lblMessageBoxMessage"));
		Assert.Equal(0, Globals.playerStats.totalCoins);

		game.Run("click OnMessageBoxOKClicked", "wait 1", "click OnStarterKitBuyClicked");
		// Once paid, the kit unlocks its plane and credits 20,000 coins and 20 gems onto 0. It
		// then shows the success text and closes the kit panel.
		TPIAPManager.TestPurchaseSucceeds("starterkit");
		game.Run("wait 1");
		AirplanePrefs plane = Engine.AllObjects.First(go => go.name == "Main Manager").GetComponent<AirplaneManager>().airplanePrefs[MenuGlobals.iap_StarterKitPlane_Index];
		Assert.False(plane.isLocked);
		Assert.Equal(20000, Globals.playerStats.totalCoins);
		Assert.Equal(20, Globals.playerStats.totalGems);
		Assert.Equal(LanguageHelper.GetUpgradePurchaseSuccessText(), game.Label("lblMessageBoxMessage"));
		Assert.False(MenuGlobals.isPanelStarterKitActive);
	}
}
