/*
 * Holds the game's fixed mission catalogue, tracks which catalogue entries are active, and runs a
 * daily-mission cycle. Awake builds missionList in a fixed order, and missions are referred to
 * everywhere else by their position in that list. Start then seeds three active positions and
 * calls SaveManager to load saved ones. GetNextAvailableMissionIndex picks the position after the
 * highest active one, answering 0 when nothing usable follows. FixedUpdate rolls the daily mission
 * over on a 24-hour schedule, uses the isActive flag that HandleDailyMissionCompleted clears to
 * decide whether the day counter advances or restarts, and saves after each rollover.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    [HideInInspector]
    public List<Mission> missionList = new List<Mission>();
    
    [HideInInspector]
    public List<int> activeMissionList = new List<int>();
    
    /// <summary>
    /// Daily-mission state read and updated by FixedUpdate: the day counter, whether the current
    /// daily mission is still open, and the time of the next rollover.
    /// </summary>
    public DailyMission dailyMission = new DailyMission();

    /// <summary>
    /// Unity runs Awake before Start, so the catalogue is complete before Start seeds indices into
    /// it. Each Mission gets a type, a target amount and a flag that this class never reads.
    /// </summary>
    private void Awake()
    {
        // Index 0 is a placeholder rather than a playable mission. GetNextAvailableMissionIndex
        // returns 0 to mean no further mission is available, so this entry must stay first.
        missionList.Add(new Mission(MissionType.NoMission, 1, false));
        
        // Easy
        missionList.Add(new Mission(MissionType.FlyXMiles, 25, true));
        // Within the list, entries are offered in order: GetNextAvailableMissionIndex proposes the
        // entry directly after the highest active index, so list order alone sets progression.
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 1500, false));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 4, false));
        // If Start's defaults 1, 2 and 3 are still the active indices, this entry at index 4 is
        // the first one GetNextAvailableMissionIndex offers.
        missionList.Add(new Mission(MissionType.RepairThePlane, 1, false));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 3, false));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 6, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 80, false));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 8000, true));
        missionList.Add(new Mission(MissionType.UpgradeAnAbility, 1, false));
        missionList.Add(new Mission(MissionType.UseNoPowerDownInARun, 1, false));
        missionList.Add(new Mission(MissionType.CollectAGem, 1, false));
        missionList.Add(new Mission(MissionType.CollectXCoins, 250, true));

        // Medium
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 10, false));
        // The tier headings in this list are plain comments. No code here reads a difficulty, so a
        // mission's tier shows only in where its index falls in the offering order.
        missionList.Add(new Mission(MissionType.HealthBelow20PercentForXMilesInARun, 6, false));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 5, true));
        missionList.Add(new Mission(MissionType.FailToTurnAndDie, 1, false));
        missionList.Add(new Mission(MissionType.UseDoubleCoinsInARun, 1, false));
        missionList.Add(new Mission(MissionType.FlyAtHighAltitudeForXMiles, 5, true));
        missionList.Add(new Mission(MissionType.KillABoss, 1, false));
        missionList.Add(new Mission(MissionType.SpendXCoins, 2000, true));
        missionList.Add(new Mission(MissionType.CollectXPowerUpsInARun, 2, false));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 5, false));
        missionList.Add(new Mission(MissionType.FlyXMiles, 70, true));
        missionList.Add(new Mission(MissionType.UseAResurrection, 1, false));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 4000, false));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 8, false));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 16, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 150, false));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 3, true));
        missionList.Add(new Mission(MissionType.BeatYourOwnScore, 1, false));
        missionList.Add(new Mission(MissionType.UseXNoPowerDowns, 3, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 3, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 20000, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 100, true));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 10, true));
        missionList.Add(new Mission(MissionType.FlyAtLowAltitudeForXMiles, 10, true));
        missionList.Add(new Mission(MissionType.SpendXCoins, 5000, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 3, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 500, true));
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 20, false));
        missionList.Add(new Mission(MissionType.HealthBelow20PercentForXMilesInARun, 12, false));
        missionList.Add(new Mission(MissionType.UseHeadStartInARun, 1, false));
        missionList.Add(new Mission(MissionType.HitKamikazeAndDie, 1, false));
        missionList.Add(new Mission(MissionType.UseXResurrectionsInARun, 2, false));
        missionList.Add(new Mission(MissionType.BuyAPlane, 1, false));

        // Hard
        missionList.Add(new Mission(MissionType.CollectXPowerUpsInARun, 3, false));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 8, false));
        missionList.Add(new Mission(MissionType.FlyXMiles, 120, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 10000, false));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 10, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 8, true));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 24, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 280, false));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 6, true));
        missionList.Add(new Mission(MissionType.FlyAtHighAltitudeForXMiles, 15, true));
        missionList.Add(new Mission(MissionType.SpendXCoins, 10000, true));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 15, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 6, true));
        missionList.Add(new Mission(MissionType.UseXHeadStarts, 3, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 5, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 200, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 50000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 1000, true));

        // More Difficult
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 32, false));
        missionList.Add(new Mission(MissionType.HealthBelow20PercentForXMilesInARun, 16, false));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 2, false));
        missionList.Add(new Mission(MissionType.UseXResurrections, 5, true));
        missionList.Add(new Mission(MissionType.UseScoreBoosterInARun, 1, false));
        missionList.Add(new Mission(MissionType.UseXDoubleCoins, 3, true));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 20, true));
        missionList.Add(new Mission(MissionType.CollectXPowerUpsInARun, 5, false));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 10, false));
        missionList.Add(new Mission(MissionType.FlyXMiles, 250, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 30000, false));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 12, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 15, true));
        missionList.Add(new Mission(MissionType.FlyAtLowAltitudeForXMiles, 20, true));
        missionList.Add(new Mission(MissionType.SpendXCoins, 15000, true));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 10, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 10, true));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 32, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 600, false));
        missionList.Add(new Mission(MissionType.UseXNoPowerDowns, 5, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 10, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 125000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 5000, true));
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 50, false));
        missionList.Add(new Mission(MissionType.HealthBelow20PercentForXMilesInARun, 22, false));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 4, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 300, true));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 25, true));
        missionList.Add(new Mission(MissionType.BuyXPlanes, 2, false));
        missionList.Add(new Mission(MissionType.UseXResurrectionsInARun, 3, false));
        missionList.Add(new Mission(MissionType.UseXScoreBoosters, 3, true));
        missionList.Add(new Mission(MissionType.UseXHeadStarts, 5, true));
        missionList.Add(new Mission(MissionType.FlyAtHighAltitudeForXMiles, 25, true));
        missionList.Add(new Mission(MissionType.CollectXPowerUpsInARun, 8, false));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 14, false));
        missionList.Add(new Mission(MissionType.FlyXMiles, 500, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 45000, false));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 14, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 20, true));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 40, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 1000, false));
        missionList.Add(new Mission(MissionType.KillXBosses, 15, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 18, true));
        missionList.Add(new Mission(MissionType.FullyUpgradeAnAbility, 1, false));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 15, true));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 30, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 250000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 12000, true));
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 50, false));
        missionList.Add(new Mission(MissionType.HealthBelow20PercentForXMilesInARun, 30, false));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 6, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 400, true));
        missionList.Add(new Mission(MissionType.FlyAtLowAltitudeForXMiles, 30, true));
        missionList.Add(new Mission(MissionType.UseXResurrections, 10, true));
        missionList.Add(new Mission(MissionType.UseXNoPowerDowns, 8, true));
        missionList.Add(new Mission(MissionType.UseXHeadStarts, 8, true));
        missionList.Add(new Mission(MissionType.UseXDoubleCoins, 5, true));
        missionList.Add(new Mission(MissionType.UseXScoreBoosters, 5, true));
        missionList.Add(new Mission(MissionType.BuyXPlanes, 3, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUpsInARun, 10, false));
        missionList.Add(new Mission(MissionType.FlyXMiles, 1000, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 75000, false));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 16, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 25, true));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 50, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 1800, false));
        missionList.Add(new Mission(MissionType.CollectXGems, 30, true));
        missionList.Add(new Mission(MissionType.FlyAtHighAltitudeForXMiles, 35, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 400000, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 20, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 30000, true));

        // Extreme
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 80, false));
        missionList.Add(new Mission(MissionType.HealthBelow20PercentForXMilesInARun, 40, false));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 8, false));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 20, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 500, true));
        missionList.Add(new Mission(MissionType.UseXNoPowerDowns, 10, true));
        missionList.Add(new Mission(MissionType.UseXHeadStarts, 10, true));
        missionList.Add(new Mission(MissionType.FlyAtLowAltitudeForXMiles, 40, true));
        missionList.Add(new Mission(MissionType.FullyUpgradeAPlane, 1, false));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 35, true));
        missionList.Add(new Mission(MissionType.FlyXMiles, 1500, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 120000, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 35, true));
        missionList.Add(new Mission(MissionType.DieBetweenXMilesAndYMiles, 60, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 3500, false));
        missionList.Add(new Mission(MissionType.SpendXCoins, 20000, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 45, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 750000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 60000, true));
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 120, false));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 10, false));
        missionList.Add(new Mission(MissionType.FlyAtHighAltitudeForXMiles, 45, true));
        missionList.Add(new Mission(MissionType.UseXDoubleCoins, 8, true));
        missionList.Add(new Mission(MissionType.UseXScoreBoosters, 8, true));
        missionList.Add(new Mission(MissionType.DontCollectCoinInXMiles, 20, false));
        missionList.Add(new Mission(MissionType.BuyXPlanes, 4, false));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 25, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 600, true));
        missionList.Add(new Mission(MissionType.FlyXMiles, 2500, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 180000, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 60, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsInARun, 8000, false));
        missionList.Add(new Mission(MissionType.KillXBosses, 25, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 80, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 1250000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 100000, true));
        missionList.Add(new Mission(MissionType.FlyXMilesInARun, 150, false));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 12, false));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 40, true));
        missionList.Add(new Mission(MissionType.FlyAtLowAltitudeForXMiles, 50, true));
        missionList.Add(new Mission(MissionType.FullyUpgradeSecondPlane, 2, false));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 700, true));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 30, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 30, true));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 16, false));
        missionList.Add(new Mission(MissionType.FlyXMiles, 4000, true));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 250000, false));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 100, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 40, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 120, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 3000000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 150000, true));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 18, false));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 75, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 800, true));
        missionList.Add(new Mission(MissionType.BuyXPlanes, 5, false));
        missionList.Add(new Mission(MissionType.FlyAtHighAltitudeForXMiles, 55, true));
        missionList.Add(new Mission(MissionType.FlyXMilesWhileDrunk, 35, true));
        missionList.Add(new Mission(MissionType.FlyXMiles, 6000, true));
        missionList.Add(new Mission(MissionType.DontTakeDamageInXMiles, 18, false));
        missionList.Add(new Mission(MissionType.ScoreXPointsInARun, 400000, false));
        missionList.Add(new Mission(MissionType.UseXResurrections, 15, true));
        missionList.Add(new Mission(MissionType.UseXNoPowerDowns, 15, true));
        missionList.Add(new Mission(MissionType.UseXHeadStarts, 15, true));
        missionList.Add(new Mission(MissionType.UseXDoubleCoins, 12, true));
        missionList.Add(new Mission(MissionType.UseXScoreBoosters, 12, true));
        missionList.Add(new Mission(MissionType.CollectXPowerUps, 125, true));
        missionList.Add(new Mission(MissionType.KillXBosses, 60, true));
        missionList.Add(new Mission(MissionType.CollectXGems, 160, true));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 5000000, true));
        missionList.Add(new Mission(MissionType.CollectXCoins, 200000, true));
        missionList.Add(new Mission(MissionType.CollectXGemsInARun, 20, false));
        missionList.Add(new Mission(MissionType.HitXRocksWhileInvulnerable, 100, true));
        missionList.Add(new Mission(MissionType.CollectXCoinsWithCoinMagnet, 1000, true));
        missionList.Add(new Mission(MissionType.BuyXPlanes, 6, false));
        missionList.Add(new Mission(MissionType.ScoreXPoints, 8000000, true));
        missionList.Add(new Mission(MissionType.UseXResurrections, 20, true));
        missionList.Add(new Mission(MissionType.UseXNoPowerDowns, 20, true));
        missionList.Add(new Mission(MissionType.UseXHeadStarts, 20, true));
        missionList.Add(new Mission(MissionType.UseXDoubleCoins, 15, true));
        // This is the last catalogue entry, at index missionList.Count - 1. When it is the highest
        // active index, the candidate becomes Count, fails the bounds test and yields 0, so new
        // progression has to be appended after it.
        missionList.Add(new Mission(MissionType.UseXScoreBoosters, 15, true));
    }

    /// <summary>
    /// Adds indices 1 to 3, the first three entries after the placeholder, and then calls
    /// SaveManager.LoadActiveMissions. Because of this order, the load acts on a list that already
    /// holds these defaults.
    /// </summary>
    void Start()
    {
        activeMissionList.Add(1);
        activeMissionList.Add(2);
        activeMissionList.Add(3);
        
        SaveManager.LoadActiveMissions();
    }

    /// <summary>
    /// Returns the index just past the largest active index. It returns 0 instead when that index
    /// is beyond the catalogue or its mission is already completed, and it does not search further
    /// ahead for an uncompleted one. Examples: active {1, 2, 3} gives 4, and active {7, 2, 5} gives
    /// 8.
    /// </summary>
    public int GetNextAvailableMissionIndex()
    {
        // Starting at 0 means an empty list, or one holding only the placeholder, yields 1 after
        // the increment.
        var maxId = 0;

        foreach (var missionId in activeMissionList)
        {
            if (missionId > maxId)
                maxId = missionId;
        }
        
        // The candidate is the next position in catalogue order. Only the maximum of
        // activeMissionList matters, not the order of its items.
        maxId += 1;

        // The bounds test comes first, so the short-circuiting || never indexes past the end. For
        // example, with the highest active index at Count - 1 the candidate equals Count and the
        // indexer is skipped.
        if (maxId >= missionList.Count || missionList[maxId].isCompleted)
            maxId = 0;
        
        return maxId;
    }

    /// <summary>
    /// This only clears isActive. The day counter moves in FixedUpdate, where a cleared flag at
    /// rollover advances currentDay instead of resetting it to 1.
    /// </summary>
    public void HandleDailyMissionCompleted()
    {
        dailyMission.isActive = false;
    }

    /// <summary>
    /// Checked every physics step against local wall-clock time. Each step that finds the deadline
    /// passed moves it forward by exactly 24 hours, not to now plus 24 hours. After a long absence,
    /// successive steps therefore catch up one day at a time, each repeating the rollover logic and
    /// a save.
    /// </summary>
    void FixedUpdate()
    {
        if (System.DateTime.Now.CompareTo(dailyMission.timeForNextMission) > 0)
        {
            dailyMission.timeForNextMission = dailyMission.timeForNextMission.AddHours(24);

            // A daily mission still open when the deadline passes resets the counter to 1 and
            // stays active. During a multi-day catch-up the first step always leaves isActive
            // true, so every later catch-up step lands here and resets.
            if (dailyMission.isActive)
                dailyMission.currentDay = 1;
            else
            {
                // Cycles through days 1 to 5: day 3 becomes 4, day 5 wraps to (5 % 5) + 1 = 1, and
                // a counter of 0 becomes 1. The daily mission then reopens for the new day.
                dailyMission.currentDay = (dailyMission.currentDay % 5) + 1;
                dailyMission.isActive = true;
            }

            // Runs on every rollover, including each catch-up step.
            SaveManager.SaveActiveMissions();
        }
    }
}
