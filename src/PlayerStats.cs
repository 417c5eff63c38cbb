using System;

/// <summary>
/// Everything the player owns and has earned over all runs, kept by SaveManager.SavePlayerStats.
/// </summary>
public class PlayerStats
{
	public int totalCoins;
	public int totalGems;
	public int lifetimeCoins;
	public int lifetimeGems;

	public int localMaxScore;
	public int level = 1;
	public int experience;
	public int rank;
	public int scoreMultiplier = 10;

	public int lifetimePlayCount;
	public int lifetimePlayTime;
	public int lifetimeResurrected;
	public int lifetimeKilledBossCount;
	public int lifetimeWatchedVideoCount;

	public bool hasPermanentRemoveAds;
	public bool hasPermanentDoubleCoin;

	// Ability upgrades, 0 to 8 each.
	public int saveMeUpgradeCount;
	public int cheaperRepairUpgradeCount;
	public int gemFinderUpgradeCount;
	public int fuelUpgradeCount;
	public int powerUpInvulnerableUpgradeCount;
	public int powerUpAutoPilotUpgradeCount;
	public int powerUpDoubleScoreUpgradeCount;
	public int powerUpMagnetUpgradeCount;
	public int powerDownDrunkUpgradeCount;
	public int powerDownSkullUpgradeCount;
	public int powerDownHalfScoreUpgradeCount;
	public int powerDownRepelUpgradeCount;

	// The daily video bonus is open from the first start; the next one a day later.
	public bool isDailyVideoAwardActive = true;
	public DateTime timeForNextDailyVideoAward = DateTime.Now.AddHours(24);
}
