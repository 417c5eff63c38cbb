/*
 * Tracks progress on the player's active missions while the menu is open and marks them complete.
 * Each frame, Update recounts unlocked and fully upgraded planes and copies those counts into
 * missions that depend on them. The three public Handle methods are called on shop events:
 * spending coins, upgrading an ability or repairing. All paths share one completion step: clamp
 * the count to the target, set isCompleted, show a mission event and save the active missions.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuMissionController : MonoBehaviour {
	
	private MissionManager missionManager;
	private EventDisplayer eventDisplayer;
	private List<AirplanePrefs> airplanePrefs;

	void Awake() {
		missionManager = GameObject.Find("Main Manager").GetComponent<MissionManager>();
		eventDisplayer = GameObject.Find("Menu Manager").GetComponent<EventDisplayer>();
		airplanePrefs = GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs;
	}
	
	/// <summary>
	/// For permanent missions that are not yet complete, keeps the count as it stood when the menu
	/// opened in tmpVal.
	/// </summary>
	void Start() {
		foreach (int missionID in missionManager.activeMissionList) {
			Mission mission = missionManager.missionList[missionID];
			if (!mission.isCompleted && mission.isPermanent) {
				mission.tmpVal = mission.currentCount;
			}
		}
	}
	
	void Update() {
		
		// Starts at -1, so the value is one less than the number of unlocked planes: with three
		// unlocked planes it ends at 2.
		int unlockedPlane = -1;
		int fullyUpgradedPlane = 0;
		foreach (AirplanePrefs airplanePref in airplanePrefs) {
			if (!airplanePref.isLocked) {
				unlockedPlane += 1;
			}
			// A plane counts as fully upgraded only when all five start stats equal their maxima;
			// one stat below its maximum excludes it.
			if (airplanePref.startHitPoint == airplanePref.maxHitPoint &&
				airplanePref.startArmor == airplanePref.maxArmor &&
				airplanePref.startFuel == airplanePref.maxFuel &&
				airplanePref.startManeuver == airplanePref.maxManeuver &&
				airplanePref.startDamage == airplanePref.maxDamage) {
				fullyUpgradedPlane += 1;
			}
		}
		
		// Completed missions are skipped, so each mission reports completion and saves only once.
		// Types not in the switch keep their current count but are still checked against their
		// target here every frame.
		foreach (int missionID in missionManager.activeMissionList) {
			Mission mission = missionManager.missionList[missionID];
			if (!mission.isCompleted) {
				switch(mission.missionType) {
					case MissionType.BuyAPlane:
						mission.currentCount = unlockedPlane;
						break;
					case MissionType.BuyXPlanes:
						mission.currentCount = unlockedPlane;
						break;
					case MissionType.FullyUpgradeAPlane:
						mission.currentCount = fullyUpgradedPlane;
						break;
					case MissionType.FullyUpgradeSecondPlane:
						mission.currentCount = fullyUpgradedPlane;
						break;
					case MissionType.FullyUpgradeAnAbility:
						mission.currentCount = IsThereFullyUpgradedAbility() ? 1 : 0;
						break;
				}
				
				// Clamping means a count that overshoots, say 4 planes against a target of 2, is
				// stored as 2.
				if (mission.currentCount >= mission.targetCount) {
					mission.currentCount = mission.targetCount;
					mission.isCompleted = true;
					eventDisplayer.DisplayEvent(LanguageHelper.GetMissionText(mission.missionType, mission.targetCount), EventDisplayType.MissionEvent);
					SaveManager.SaveActiveMissions();
				}
			}
		}
	}
	
	/// <summary>
	/// True if at least one of the twelve ability upgrade counters equals 8 exactly; a counter
	/// above 8 does not match.
	/// </summary>
	private bool IsThereFullyUpgradedAbility() {
						
		int maxCount = 8;
		
		if (Globals.playerStats.saveMeUpgradeCount == maxCount ||
			Globals.playerStats.cheaperRepairUpgradeCount == maxCount ||
			Globals.playerStats.gemFinderUpgradeCount == maxCount ||
			Globals.playerStats.fuelUpgradeCount == maxCount ||
			Globals.playerStats.powerUpInvulnerableUpgradeCount == maxCount ||
			Globals.playerStats.powerUpAutoPilotUpgradeCount == maxCount ||
			Globals.playerStats.powerUpMagnetUpgradeCount == maxCount ||
			Globals.playerStats.powerUpDoubleScoreUpgradeCount == maxCount ||
			Globals.playerStats.powerDownHalfScoreUpgradeCount == maxCount ||
			Globals.playerStats.powerDownDrunkUpgradeCount == maxCount ||
			Globals.playerStats.powerDownSkullUpgradeCount == maxCount ||
			Globals.playerStats.powerDownRepelUpgradeCount == maxCount) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Adds the spent coins only to the first incomplete SpendXCoins mission in the active list.
	/// Because of the break, a second such mission gets nothing from the same spend.
	/// </summary>
	public void HandleCoinsSpent(int numCoins) {
		foreach (int missionID in missionManager.activeMissionList) {
			Mission mission = missionManager.missionList[missionID];
			if (mission.missionType == MissionType.SpendXCoins && !mission.isCompleted) {
				mission.currentCount += numCoins;
 				if (mission.currentCount >= mission.targetCount) {
					mission.currentCount = mission.targetCount;
					mission.isCompleted = true;
					eventDisplayer.DisplayEvent(LanguageHelper.GetMissionText(mission.missionType, mission.targetCount), EventDisplayType.MissionEvent);
				}
				// Saves after every spend, even when the mission is not yet complete, so partial
				// progress is kept.
				SaveManager.SaveActiveMissions();
				break;
			}
		}
	}
	/// <summary>
	/// One upgrade completes the first incomplete UpgradeAnAbility mission outright, whatever its
	/// targetCount is.
	/// </summary>
	public void HandleUpgradeAbility() {
		foreach (int missionID in missionManager.activeMissionList) {
			Mission mission = missionManager.missionList[missionID];
			if (mission.missionType == MissionType.UpgradeAnAbility && !mission.isCompleted) {
				mission.currentCount = 1;
				mission.isCompleted = true;
				eventDisplayer.DisplayEvent(LanguageHelper.GetMissionText(mission.missionType, mission.targetCount), EventDisplayType.MissionEvent);
				SaveManager.SaveActiveMissions();
				break;
			}
		}
	}
	/// <summary>
	/// Works the same way as HandleUpgradeAbility: one repair completes the first incomplete
	/// RepairThePlane mission.
	/// </summary>
	public void HandleRepair() {
		foreach (int missionID in missionManager.activeMissionList) {
			Mission mission = missionManager.missionList[missionID];
			if (mission.missionType == MissionType.RepairThePlane && !mission.isCompleted) {
				mission.currentCount = 1;
				mission.isCompleted = true;
				eventDisplayer.DisplayEvent(LanguageHelper.GetMissionText(mission.missionType, mission.targetCount), EventDisplayType.MissionEvent);
				SaveManager.SaveActiveMissions();
				break;
			}
		}
		
	}
}
