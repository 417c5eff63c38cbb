/*
 * Shows or hides red badge markers on three menu buttons: missions, free coins and more apps.
 * Awake finds each badge object by name and hides it, and FixedUpdate checks every condition again
 * on each physics step. Each update method calls SetActive only when the visible state has to
 * change, but rewrites label text on every check.
 */
using UnityEngine;

public class MenuRedPointManager : MonoBehaviour {
	
	//missions
	private GameObject imgRedPointMissions;
	private UILabel lblRedPointMissions;
	private MissionManager missionManager;
	
	//free coins
	private GameObject panelRedPointFreeCoins;
	private UILabel lblRedPointFreeCoins;
	private MenuFreeCoinsManager menuFreeCoinsManager;
	
	//more apps
	private GameObject imgRedPointMoreApps;
	private UILabel lblRedPointMoreApps;
	private UIButton btnMainMoreGames;
	/// <summary>
	/// Number of plays since the more-apps button was last clicked that must be exceeded before its
	/// badge appears.
	/// </summary>
	private int moreAppsRedPointShowFrequency = 20;
	
	void Awake() {
		missionManager = GameObject.Find("Main Manager").GetComponent<MissionManager>();
		menuFreeCoinsManager = GetComponent<MenuFreeCoinsManager>();
		
		//missions
		imgRedPointMissions = GameObject.Find("imgRedPointMissions");
		lblRedPointMissions = GameObject.Find("lblRedPointMissions").GetComponent<UILabel>();
		imgRedPointMissions.SetActive(false);
		lblRedPointMissions.gameObject.SetActive(false);
		
		//free coins
		panelRedPointFreeCoins = GameObject.Find("panelRedPointFreeCoins");
		lblRedPointFreeCoins = GameObject.Find("lblRedPointFreeCoins").GetComponent<UILabel>();
		panelRedPointFreeCoins.SetActive(false);
		
		//more apps
		imgRedPointMoreApps = GameObject.Find("imgRedPointMoreApps");
		lblRedPointMoreApps = GameObject.Find("lblRedPointMoreApps").GetComponent<UILabel>();
		btnMainMoreGames = GameObject.Find("btnMainMoreGames").GetComponent<UIButton>();
		imgRedPointMoreApps.SetActive(false);
		lblRedPointMoreApps.gameObject.SetActive(false);
	}
	
	void Start() {
	}
	
	void FixedUpdate() {
		UpdateRedPointMissions();		
		// When free coins are not being shown, their badge is not updated and keeps whatever state
		// it last had.
		if (Globals.isShowingFreeCoins) UpdateRedPointFreeCoins();	
		UpdateRedPointMoreApps();
	}
	
	/// <summary>
	/// The badge shows how many active missions are completed; with zero the badge and its label
	/// are hidden together.
	/// </summary>
	private void UpdateRedPointMissions() {
		int completedMissionCount = 0;
		foreach (int missionID in missionManager.activeMissionList) {
			Mission mission = missionManager.missionList[missionID];
			if (mission.isCompleted) {
				completedMissionCount +=1;
			}
		}
		
		if (completedMissionCount > 0) {
			if (!imgRedPointMissions.activeSelf) {
				imgRedPointMissions.SetActive(true);
				lblRedPointMissions.gameObject.SetActive(true);
			}
			lblRedPointMissions.text = completedMissionCount.ToString();
		} else {
			if (imgRedPointMissions.activeSelf) {
				imgRedPointMissions.SetActive(false);
				lblRedPointMissions.gameObject.SetActive(false);
			}
		}
	}
	
	private void UpdateRedPointFreeCoins() {
		
		// Any available free-coin item shows the panel with the item count; zero hides it.
		int count = menuFreeCoinsManager.availableItemCount;
		
		if (count == 0) {
			if (panelRedPointFreeCoins.activeSelf) {
				panelRedPointFreeCoins.SetActive(false);
			}
		} else {
			if (!panelRedPointFreeCoins.activeSelf) {
				panelRedPointFreeCoins.SetActive(true);
			}
			lblRedPointFreeCoins.text = count.ToString();
		}
	}
	
	private void UpdateRedPointMoreApps() {
		
		bool isVisible = false;
		
		// Strictly greater than: with 45 lifetime plays and the last click at 24 plays, 21 > 20
		// shows the badge, while a last click at 25 (20 plays) does not.
		if (btnMainMoreGames.isEnabled && Globals.playerStats.lifetimePlayCount - 
			Globals.playerActions.lastPlayCountWhenMoreAppsClicked > moreAppsRedPointShowFrequency) {
			isVisible = true;
		}
		
		// A campaign always hides the more-apps badge, overriding the play-count rule.
		if (Globals.hasAnyCampaign) {
			isVisible = false;
		}
		
		if (isVisible) {
			if (!imgRedPointMoreApps.activeSelf) {
				imgRedPointMoreApps.SetActive(true);
				lblRedPointMoreApps.gameObject.SetActive(true);
			}
		} else {
			if (imgRedPointMoreApps.activeSelf) {
				imgRedPointMoreApps.SetActive(false);
				lblRedPointMoreApps.gameObject.SetActive(false);
			}
		}
		
	}
}
