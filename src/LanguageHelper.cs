/// <summary>
/// The game's texts, in English.
/// </summary>
public static class LanguageHelper
{
	// The only language there is; SaveManager.SaveLanguage keeps it.
	public static string language = "English";

	/// <summary>
	/// Loading-screen hints. HintManager.InitializeHints copies every entry in order through
	/// GetHintCount and GetHintText, and ActivateCurrentHint then cycles through that copy, so a
	/// line added here shows up with no other change.
	/// </summary>
	static string[] hints =
	{
		"Fuel runs out as you fly. Pick up fuel cans to keep going.",
		"Upgrade your plane in the garage to take more hits.",
		"Power-ups help you, power-downs hurt you. Watch which one you pick.",
		"Complete missions to level up and raise your score multiplier.",
		"Repair your armor before a run: damage carries over.",
		"Defeat the bosses to earn gems.",
		"Coins and gems buy upgrades, boosts and new planes."
	};

	/// <summary>
	/// HintManager's copy loop runs to this count and its list ends up this long, so its
	/// wrap-around uses it too: with the seven hints here, the hint after index 6 is index 0.
	/// </summary>
	public static int GetHintCount() { return hints.Length; }
	/// <summary>
	/// Indexes the array directly, so it is valid only from 0 to GetHintCount() - 1; any other
	/// index makes the array access throw IndexOutOfRangeException.
	/// </summary>
	public static string GetHintText(int index) { return hints[index]; }

	// Message boxes
	public static string GetMessageBoxOKText() { return "OK"; }
	public static string GetMessageBoxBuyText() { return "Buy"; }
	public static string GetPlayText() { return "Play"; }
	public static string GetQuitText() { return "Quit"; }
	public static string GetQuitMessageText() { return "Do you want to quit the game?"; }
	public static string GetPleaseWaitText() { return "Please wait..."; }
	/// <summary>
	/// "#,###0" groups thousands with the current culture's separator and keeps at least one digit:
	/// 1234567 gives "1,234,567" in English cultures, and 0 gives "0".
	/// </summary>
	public static string GetMessageBoxAwardCoinsText(int coins) { return string.Format("You earned {0:#,###0} coins!", coins); }
	/// <summary>
	/// Unlike the coin texts, this gem count has no grouping: 1500 gives "You earned 1500 gems!".
	/// </summary>
	public static string GetMessageBoxAwardGemsText(int gems) { return string.Format("You earned {0} gems!", gems); }
	public static string GetMessageBoxPurchaseCoinsText(int coins) { return string.Format("{0:#,###0} coins added to your account.", coins); }
	/// <summary>
	/// Purchase texts group both currencies the same way, so 2500 gems reads "2,500 gems added to
	/// your account.".
	/// </summary>
	public static string GetMessageBoxPurchaseGemsText(int gems) { return string.Format("{0:#,###0} gems added to your account.", gems); }
	public static string GetMessageBoxPurchaseFailText() { return "The purchase could not be completed."; }
	public static string GetMessageBoxVideoFailText() { return "No video is available right now. Please try again later."; }

	// Store and upgrades
	public static string GetPopupIAPCoinsText(int coins) { return string.Format("Not enough coins. Get {0:#,###0} coins?", coins); }
	/// <summary>
	/// The amount is shown grouped: 10000 gives "Not enough gems. Get 10,000 gems?".
	/// </summary>
	public static string GetPopupIAPGemsText(int gems) { return string.Format("Not enough gems. Get {0:#,###0} gems?", gems); }
	/// <summary>
	/// Store labels use the same grouping with the unit capitalized: 25000 gives "25,000 Coins".
	/// </summary>
	public static string GetStoreCoinValueText(int coins) { return string.Format("{0:#,###0} Coins", coins); }
	public static string GetStoreGemValueText(int gems) { return string.Format("{0:#,###0} Gems", gems); }
	public static string GetUpgradeNotAvailableText() { return "Not available"; }
	public static string GetUpgradeAlreadyPurchasedText() { return "Already purchased"; }
	public static string GetUpgradeRemoveAdsText() { return "Remove ads"; }
	public static string GetUpgradeDoubleCoinsText() { return "Double coins forever"; }
	public static string GetUpgradeRestorePurchasesText() { return "Restore purchases"; }
	public static string GetUpgradePurchaseSuccessText() { return "Thank you for your purchase!"; }
	public static string GetUpgradeRestoreSuccessText() { return "Your purchases have been restored."; }
	public static string GetStarterKitText() { return "Starter Kit"; }
	public static string GetBonus25Text() { return "25% Bonus"; }
	public static string GetExclusiveBigText() { return "EXCLUSIVE"; }
	public static string GetSwipeToSelectText() { return "Swipe to select"; }

	// Free coins
	public static string GetWatchLaterText() { return "Come back later for a video"; }
	/// <summary>
	/// The 500 coins and the 2 gems are literal text, not read from any reward value, so changing a
	/// reward means editing these strings too.
	/// </summary>
	public static string GetWatchVideoDescCoinsText() { return "Watch a video for 500 coins"; }
	public static string GetWatchVideoDescGemsText() { return "Daily bonus: watch a video for 2 gems"; }
	public static string GetAlreadyAwardedText() { return "Already awarded"; }
	/// <summary>
	/// The 1,000-coin amounts here are written with the separator in the text itself, so unlike
	/// formatted numbers they do not follow the culture.
	/// </summary>
	public static string GetFacebookLikeDescText() { return "Like us on Facebook for 1,000 coins"; }
	public static string GetTwitterFollowDescText() { return "Follow us on Twitter for 1,000 coins"; }

	// Controls and tutorials
	public static string GetInitialControlsCalibrateText() { return "Hold your device the way you like to play, then press Play."; }
	public static string GetPutFingerTutorialLeftText() { return "Put your finger on the left side of the screen."; }
	public static string GetPutFingerTutorialRightText() { return "Put your finger on the right side of the screen."; }
	/// <summary>
	/// Each axis has a Touch and a Tilt wording, matching the two ControllerMode members.
	/// </summary>
	public static string GetMoveHorizontalTutorialTouchText() { return "Move your finger left and right to steer."; }
	public static string GetMoveHorizontalTutorialTiltText() { return "Tilt your device left and right to steer."; }
	public static string GetMoveVerticalTutorialTouchText() { return "Move your finger up and down to climb and dive."; }
	public static string GetMoveVerticalTutorialTiltText() { return "Tilt your device forward and back to climb and dive."; }
	public static string GetFuelAheadTutorialText() { return "Fuel ahead! Fly through it to refill your tank."; }
	public static string GetPowerUpTutorialText() { return "Power-ups help you for a while. Grab them!"; }
	public static string GetPowerDownTutorialText() { return "Power-downs make things harder. Avoid them!"; }
	public static string GetBossTutorialXText() { return "A boss is coming! Shoot it down."; }
	/// <summary>
	/// Both fire hints read the same, so either side's label shows identical text.
	/// </summary>
	public static string GetBossTutorialLeftText() { return "Touch here to fire."; }
	public static string GetBossTutorialRightText() { return "Touch here to fire."; }
	public static string GetJoystickConnectedText() { return "Joystick connected"; }
	public static string GetJoystickDisconnectedText() { return "Joystick disconnected"; }

	// In game
	public static string GetFireAtWillText() { return "FIRE AT WILL!"; }
	public static string GetCeaseFireText() { return "CEASE FIRE!"; }
	/// <summary>
	/// "0.0" always prints exactly one decimal, rounded: 12.36 gives "12.4 miles" and 0 gives "0.0
	/// miles".
	/// </summary>
	public static string GetDistanceText(float distance) { return string.Format("{0:0.0} miles", distance); }
	/// <summary>
	/// A plain count with no grouping, as in the earned-gems text.
	/// </summary>
	public static string GetSaveMeLeftValueText(int gems) { return string.Format("You have {0} gems", gems); }

	// Levels and ranks
	public static string GetLevelAwardText(int level) { return string.Format("You reached level {0}!", level); }
	public static string GetRankAwardText1(int rank) { return string.Format("You reached rank {0}!", rank); }
	/// <summary>
	/// The multiplier is printed as an integer followed by X: 3 gives "Your score multiplier is now
	/// 3X".
	/// </summary>
	public static string GetRankAwardText2(int scoreMultiplier) { return string.Format("Your score multiplier is now {0}X", scoreMultiplier); }
	public static string GetRankText(int rank) { return string.Format("Rank {0}", rank); }
	/// <summary>
	/// InGameMissionController passes DailyMission.currentDay, which starts at 1, so the first
	/// banner reads "Daily mission, day 1".
	/// </summary>
	public static string GetDailyMissionText(int day) { return string.Format("Daily mission, day {0}", day); }

	/// <summary>
	/// Text for a mission. InGameMissionController.Complete passes the mission's targetCount as
	/// count; types whose text has no number ignore it.
	/// </summary>
	public static string GetMissionText(MissionType type, int count)
	{
		switch (type)
		{
			// NoMission gets its own text rather than falling through to the identifier fallback
			// below.
			case MissionType.NoMission: return "No mission";
			case MissionType.BuyAPlane: return "Buy a plane";
			case MissionType.BuyXPlanes: return string.Format("Buy {0} planes", count);
			case MissionType.FullyUpgradeAPlane: return "Fully upgrade a plane";
			case MissionType.FullyUpgradeSecondPlane: return "Fully upgrade a second plane";
			case MissionType.FullyUpgradeAnAbility: return "Fully upgrade an ability";
			// Coins are grouped here too: 5000 gives "Spend 5,000 coins".
			case MissionType.SpendXCoins: return string.Format("Spend {0:#,###0} coins", count);
			case MissionType.UpgradeAnAbility: return "Upgrade an ability";
			case MissionType.RepairThePlane: return "Repair the plane";
			// The "in total" wording goes with missions that InGameMissionController counts across
			// runs by adding tmpVal; "in a run" goes with those it counts from the current run
			// only.
			case MissionType.FlyXMiles: return string.Format("Fly {0} miles in total", count);
			case MissionType.ScoreXPointsInARun: return string.Format("Score {0:#,###0} points in a run", count);
			case MissionType.DontCollectCoinInXMiles: return string.Format("Fly {0} miles without collecting a coin", count);
			case MissionType.DontTakeDamageInXMiles: return string.Format("Fly {0} miles without taking damage", count);
			// The upper bound is count + 1, matching InGameMissionController.HandleDeath, which
			// completes this for a distance from count up to but not including count + 1: 5 gives
			// "Crash between 5 and 6 miles".
			case MissionType.DieBetweenXMilesAndYMiles: return string.Format("Crash between {0} and {1} miles", count, count + 1);
			case MissionType.CollectXCoinsInARun: return string.Format("Collect {0:#,###0} coins in a run", count);
			case MissionType.ScoreXPoints: return string.Format("Score {0:#,###0} points in total", count);
			case MissionType.UseNoPowerDownInARun: return "Use No Power-Down in a run";
			case MissionType.CollectAGem: return "Collect a gem";
			case MissionType.CollectXCoins: return string.Format("Collect {0:#,###0} coins in total", count);
			case MissionType.FlyXMilesInARun: return string.Format("Fly {0} miles in a run", count);
			// The 20% matches InGameMissionController, which adds miles only while currentHealth
			// is under 0.2 of maxHealth.
			case MissionType.HealthBelow20PercentForXMilesInARun: return string.Format("Fly {0} miles with health below 20% in a run", count);
			case MissionType.HitXRocksWhileInvulnerable: return string.Format("Hit {0} rocks while invulnerable", count);
			case MissionType.FailToTurnAndDie: return "Fail to turn and crash";
			case MissionType.UseDoubleCoinsInARun: return "Use Double Coins in a run";
			case MissionType.FlyAtHighAltitudeForXMiles: return string.Format("Fly {0} miles at high altitude", count);
			case MissionType.KillABoss: return "Defeat a boss";
			case MissionType.CollectXPowerUpsInARun: return string.Format("Collect {0} power-ups in a run", count);
			case MissionType.UseAResurrection: return "Use Save Me";
			case MissionType.FlyXMilesWhileDrunk: return string.Format("Fly {0} miles while drunk", count);
			case MissionType.BeatYourOwnScore: return "Beat your own high score";
			// For this and the other boost "Use ... times" texts,
			// InGameMissionController.CheckStartPowerUps adds one for each run that started with
			// that boost.
			case MissionType.UseXNoPowerDowns: return string.Format("Use No Power-Down {0} times", count);
			case MissionType.CollectXGems: return string.Format("Collect {0} gems in total", count);
			case MissionType.CollectXCoinsWithCoinMagnet: return string.Format("Collect {0} coins with the coin magnet", count);
			case MissionType.FlyAtLowAltitudeForXMiles: return string.Format("Fly {0} miles at low altitude", count);
			case MissionType.KillXBosses: return string.Format("Defeat {0} bosses", count);
			case MissionType.UseHeadStartInARun: return "Use Head Start in a run";
			case MissionType.HitKamikazeAndDie: return "Hit a kamikaze and crash";
			// Counted from the current run's GameStats.usedSaveMeCount, so the count is set each
			// frame rather than added to.
			case MissionType.UseXResurrectionsInARun: return string.Format("Use Save Me {0} times in a run", count);
			case MissionType.CollectXPowerUps: return string.Format("Collect {0} power-ups in total", count);
			case MissionType.UseXHeadStarts: return string.Format("Use Head Start {0} times", count);
			case MissionType.CollectXGemsInARun: return string.Format("Collect {0} gems in a run", count);
			case MissionType.UseXResurrections: return string.Format("Use Save Me {0} times", count);
			case MissionType.UseScoreBoosterInARun: return "Use Score Booster in a run";
			case MissionType.UseXDoubleCoins: return string.Format("Use Double Coins {0} times", count);
			case MissionType.UseXScoreBoosters: return string.Format("Use Score Booster {0} times", count);
		}
		// Any MissionType without a case above falls out of the switch and shows its enum
		// identifier, so a new mission type still gets a raw label until a case is written for it.
		return type.ToString();
	}
}
