using UnityEngine;

/// <summary>
/// Counts the run's events for the active missions (MissionManager on "Main Manager"). Run
/// missions count this run only; permanent ones add the run to the count they had when the run
/// started (tmpVal). Distances are in miles (GameStats.flyDistance). A mission that reaches its
/// target is marked completed and announced by the EventDisplayer on the same object;
/// InGameMenuManager shows and saves it at the end of the run. Only the run of the first frame is
/// counted. The first run flown while the daily mission is active completes it.
/// </summary>
public class InGameMissionController : MonoBehaviour
{
	// Above or below the middle row of the item grid (rows are 5.3 apart).
	private float altitudeLimit = 2.65f;

	private MissionManager missionManager;
	private LandscapeManager landscapeManager;
	private PlaneMover planeMover;
	private EventDisplayer eventDisplayer;
	private GameStats runStats;

	private bool wasAlive = true;
	private float lastFlyDistance;
	private int lastPickedCoin;
	private float lastDamage;
	private float noCoinMiles;
	private float noDamageMiles;
	private float lowHealthMiles;
	private float highAltitudeMiles;
	private float lowAltitudeMiles;
	private float drunkMiles;

	void Start()
	{
		missionManager = GameObject.Find("Main Manager").GetComponent<MissionManager>();
		landscapeManager = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		planeMover = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index).GetComponent<PlaneMover>();
		eventDisplayer = GetComponent<EventDisplayer>();

		// The banner pays the day's reward when it shows.
		if (missionManager.dailyMission.isActive)
		{
			missionManager.HandleDailyMissionCompleted();
			SaveManager.SaveActiveMissions();
			eventDisplayer.DisplayEvent(LanguageHelper.GetDailyMissionText(missionManager.dailyMission.currentDay), EventDisplayType.DailyEvent);
		}

		foreach (int missionID in missionManager.activeMissionList)
		{
			Mission mission = missionManager.missionList[missionID];
			if (!mission.isCompleted && mission.isPermanent)
			{
				mission.tmpVal = mission.currentCount;
			}
		}
	}

	void Update()
	{
		// The run is the one of the first frame, once PlaneMover has started it. Going home resets
		// the run before the menu loads: that is no longer this run.
		if (runStats == null)
		{
			runStats = Globals.gameStats;
		}
		if (Globals.gameStats != runStats)
		{
			return;
		}
		bool isAlive = Globals.selectedPlane.isAlive;
		if (wasAlive && !isAlive)
		{
			HandleDeath();
		}
		wasAlive = isAlive;
		if (!isAlive)
		{
			return;
		}

		GameStats stats = Globals.gameStats;
		SelectedPlane plane = Globals.selectedPlane;
		float miles = stats.flyDistance - lastFlyDistance;
		lastFlyDistance = stats.flyDistance;

		noCoinMiles = (stats.pickedCoin != lastPickedCoin) ? 0f : noCoinMiles + miles;
		lastPickedCoin = stats.pickedCoin;
		float damage = plane.damageLeft + plane.damageRight;
		noDamageMiles = (damage > lastDamage) ? 0f : noDamageMiles + miles;
		lastDamage = damage;
		if (plane.currentHealth < 0.2f * plane.maxHealth)
		{
			lowHealthMiles += miles;
		}
		if (planeMover.elevateDist > altitudeLimit)
		{
			highAltitudeMiles += miles;
		}
		if (planeMover.elevateDist < -altitudeLimit)
		{
			lowAltitudeMiles += miles;
		}
		if (plane.shieldMode == ShieldMode.Drunk)
		{
			drunkMiles += miles;
		}

		foreach (int missionID in missionManager.activeMissionList)
		{
			Mission mission = missionManager.missionList[missionID];
			if (mission.isCompleted)
			{
				continue;
			}
			switch (mission.missionType)
			{
				case MissionType.FlyXMiles:
					SetCount(mission, mission.tmpVal + (int)stats.flyDistance);
					break;
				case MissionType.FlyXMilesInARun:
					SetCount(mission, (int)stats.flyDistance);
					break;
				case MissionType.ScoreXPoints:
					SetCount(mission, mission.tmpVal + (int)stats.score);
					break;
				case MissionType.ScoreXPointsInARun:
					SetCount(mission, (int)stats.score);
					break;
				case MissionType.CollectXCoins:
					SetCount(mission, mission.tmpVal + stats.pickedCoin);
					break;
				case MissionType.CollectXCoinsInARun:
					SetCount(mission, stats.pickedCoin);
					break;
				case MissionType.CollectXCoinsWithCoinMagnet:
					SetCount(mission, mission.tmpVal + stats.pickedCoinWithCoinMagnet);
					break;
				case MissionType.CollectAGem:
					SetCount(mission, stats.pickedGem);
					break;
				case MissionType.CollectXGems:
					SetCount(mission, mission.tmpVal + stats.pickedGem);
					break;
				case MissionType.CollectXGemsInARun:
					SetCount(mission, stats.pickedGem);
					break;
				case MissionType.CollectXPowerUps:
					SetCount(mission, mission.tmpVal + stats.pickedPowerUp);
					break;
				case MissionType.CollectXPowerUpsInARun:
					SetCount(mission, stats.pickedPowerUp);
					break;
				case MissionType.HitXRocksWhileInvulnerable:
					SetCount(mission, mission.tmpVal + stats.rocksHitWhileInvulnerable);
					break;
				case MissionType.DontCollectCoinInXMiles:
					SetCount(mission, (int)noCoinMiles);
					break;
				case MissionType.DontTakeDamageInXMiles:
					SetCount(mission, (int)noDamageMiles);
					break;
				case MissionType.HealthBelow20PercentForXMilesInARun:
					SetCount(mission, (int)lowHealthMiles);
					break;
				case MissionType.FlyAtHighAltitudeForXMiles:
					SetCount(mission, mission.tmpVal + (int)highAltitudeMiles);
					break;
				case MissionType.FlyAtLowAltitudeForXMiles:
					SetCount(mission, mission.tmpVal + (int)lowAltitudeMiles);
					break;
				case MissionType.FlyXMilesWhileDrunk:
					SetCount(mission, mission.tmpVal + (int)drunkMiles);
					break;
				case MissionType.UseXResurrectionsInARun:
					SetCount(mission, stats.usedSaveMeCount);
					break;
			}
		}
	}

	/// <summary>
	/// Crash missions: dying between X and X + 1 miles, hitting the terrain on a turn tile, or
	/// dying from a kamikaze attacker.
	/// </summary>
	void HandleDeath()
	{
		float miles = Globals.gameStats.flyDistance;
		foreach (int missionID in missionManager.activeMissionList)
		{
			Mission mission = missionManager.missionList[missionID];
			if (mission.isCompleted)
			{
				continue;
			}
			switch (mission.missionType)
			{
				case MissionType.DieBetweenXMilesAndYMiles:
					if (miles >= mission.targetCount && miles < mission.targetCount + 1)
					{
						Complete(mission);
					}
					break;
				case MissionType.FailToTurnAndDie:
					if (Globals.lastCollidedHandicap == HandicapType.Terrain && landscapeManager.currentTerrainDirection != TerrainDirection.Straight)
					{
						Complete(mission);
					}
					break;
				case MissionType.HitKamikazeAndDie:
					if (Globals.lastCollidedHandicap == HandicapType.Kamikaze)
					{
						Complete(mission);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Called by InGameMenuManager once the start boosts can no longer be bought.
	/// </summary>
	public void CheckStartPowerUps()
	{
		GameStats stats = Globals.gameStats;
		foreach (int missionID in missionManager.activeMissionList)
		{
			Mission mission = missionManager.missionList[missionID];
			if (mission.isCompleted)
			{
				continue;
			}
			switch (mission.missionType)
			{
				case MissionType.UseNoPowerDownInARun:
				case MissionType.UseXNoPowerDowns:
					if (stats.startedWithNoPowerDown)
					{
						SetCount(mission, mission.currentCount + 1);
					}
					break;
				case MissionType.UseHeadStartInARun:
				case MissionType.UseXHeadStarts:
					if (stats.startedWithHeadStart)
					{
						SetCount(mission, mission.currentCount + 1);
					}
					break;
				case MissionType.UseDoubleCoinsInARun:
				case MissionType.UseXDoubleCoins:
					if (stats.startedWithDoubleCoins)
					{
						SetCount(mission, mission.currentCount + 1);
					}
					break;
				case MissionType.UseScoreBoosterInARun:
				case MissionType.UseXScoreBoosters:
					if (stats.startedWithScoreBooster)
					{
						SetCount(mission, mission.currentCount + 1);
					}
					break;
			}
		}
	}

	public void HandleBeatOwnScore()
	{
		CountEvent(MissionType.BeatYourOwnScore, MissionType.BeatYourOwnScore);
	}

	public void HandleRepair()
	{
		CountEvent(MissionType.RepairThePlane, MissionType.RepairThePlane);
	}

	public void HandleResurrectionUse()
	{
		CountEvent(MissionType.UseAResurrection, MissionType.UseXResurrections);
	}

	public void HandleBossKill()
	{
		CountEvent(MissionType.KillABoss, MissionType.KillXBosses);
	}

	/// <summary>
	/// As in the menu, only the first open SpendXCoins mission gets the coins.
	/// </summary>
	public void HandleCoinsSpent(int numCoins)
	{
		foreach (int missionID in missionManager.activeMissionList)
		{
			Mission mission = missionManager.missionList[missionID];
			if (mission.missionType == MissionType.SpendXCoins && !mission.isCompleted)
			{
				SetCount(mission, mission.currentCount + numCoins);
				break;
			}
		}
	}

	void CountEvent(MissionType type1, MissionType type2)
	{
		foreach (int missionID in missionManager.activeMissionList)
		{
			Mission mission = missionManager.missionList[missionID];
			if (!mission.isCompleted && (mission.missionType == type1 || mission.missionType == type2))
			{
				SetCount(mission, mission.currentCount + 1);
			}
		}
	}

	void SetCount(Mission mission, int count)
	{
		mission.currentCount = count;
		if (mission.currentCount >= mission.targetCount)
		{
			Complete(mission);
		}
	}

	void Complete(Mission mission)
	{
		mission.currentCount = mission.targetCount;
		mission.isCompleted = true;
		eventDisplayer.DisplayEvent(LanguageHelper.GetMissionText(mission.missionType, mission.targetCount), EventDisplayType.MissionEvent);
	}
}
