using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene builders: the root objects the code finds by name or tag, with the game's components
/// and their inspector values. The UI widgets are the engine's placeholders, made on demand.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("mainScene", MainScene);
		Engine.RegisterScene("loadingScene", LoadingScene);
		Engine.RegisterScene("menuScene", MenuScene);
		Engine.RegisterScene("gameScene", GameScene);
	}

	/// <summary>
	/// "Main Manager" and "Audio Manager", which MainManager keeps for the whole session.
	/// </summary>
	static void MainScene()
	{
		Prefabs.Ensure();

		GameObject mainManager = new GameObject("Main Manager");
		AirplaneManager airplaneManager = mainManager.AddComponent<AirplaneManager>();
		airplaneManager.airplaneList = new List<GameObject>(Prefabs.planes);
		mainManager.AddComponent<MissionManager>();

		ItemPoolManager itemPool = mainManager.AddComponent<ItemPoolManager>();
		itemPool.fuelPrefab = Prefabs.fuel;
		itemPool.coinPrefab = Prefabs.coin;
		itemPool.gemPrefab = Prefabs.gem;
		itemPool.backYellowPrefab = Prefabs.backYellow;
		itemPool.backRedPrefab = Prefabs.backRed;
		itemPool.backGreenPrefab = Prefabs.backGreen;
		itemPool.powerUpPrefabList = Prefabs.powerUps;
		itemPool.powerDownPrefabList = Prefabs.powerDowns;

		HandicapPoolManager handicapPool = mainManager.AddComponent<HandicapPoolManager>();
		handicapPool.handicapPrefabList = Prefabs.handicaps;
		handicapPool.bossPrefabList = Prefabs.bosses;
		handicapPool.planeAmmoPrefab = Prefabs.planeAmmo;
		handicapPool.missileAmmoPrefab = Prefabs.missileAmmo;
		handicapPool.turretAmmoPrefab = Prefabs.turretAmmo;

		mainManager.AddComponent<MainManager>();

		// Every clip field gets a named clip; music a long one.
		AudioManager audioManager = new GameObject("Audio Manager").AddComponent<AudioManager>();
		foreach (FieldInfo field in typeof(AudioManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				AudioClip clip = new AudioClip();
				clip.name = field.Name;
				clip.length = field.Name.Contains("Music") || field.Name.EndsWith("Loop") ? 120f : 1f;
				field.SetValue(audioManager, clip);
			}
		}
	}

	static void LoadingScene()
	{
		new GameObject("Scene Loader").AddComponent<SceneLoader>();
	}

	/// <summary>
	/// "Menu Manager" with the menu's managers (they GetComponent each other), and the camera at
	/// the first plane of the showroom (plane i stands at x = i * planeDistance).
	/// </summary>
	static void MenuScene()
	{
		Prefabs.Ensure();
		MakeCamera(new Vector3(MenuGlobals.cameraXOffset, 3f, -12f));

		GameObject menuManager = new GameObject("Menu Manager");
		// The objects a component finds in Awake must still be active: MenuRedPointManager finds
		// btnMainMoreGames, which MenuManager's Awake hides; MenuManager finds the panels the
		// others hide in theirs.
		menuManager.AddComponent<MenuRedPointManager>();
		menuManager.AddComponent<MenuManager>();
		menuManager.AddComponent<MenuGarageManager>().sparklesPrefab = Prefabs.sparkles;
		menuManager.AddComponent<MenuControlsManager>();
		menuManager.AddComponent<MenuSocialManager>();
		menuManager.AddComponent<MissionGUIManager>();
		menuManager.AddComponent<MenuDifficultyManager>();
		menuManager.AddComponent<MessageBoxManager>();
		menuManager.AddComponent<MenuStoreManager>();
		menuManager.AddComponent<MenuFreeCoinsManager>();
		menuManager.AddComponent<MenuMissionController>();
		menuManager.AddComponent<PopupIAPManager>();
		menuManager.AddComponent<EventDisplayer>();
		EventBanner();
		menuManager.AddComponent<MenuUpgradesManager>();
		menuManager.AddComponent<SwipeDetector>();

		// Widgets whose parent or child the code reads: MenuStoreManager hides these upgrade rows
		// through their panels, MenuFreeCoinsManager hides the social buttons' parents, MenuManager
		// writes the English button's label.
		foreach (string row in new[] { "RemoveAds", "DoubleCoins", "RestorePurchases" })
		{
			GameObject panel = Widget("panelUpgrade" + row, null);
			Widget("lblUpgrade" + row, panel);
			if (row != "RestorePurchases")
			{
				Widget("lblUpgrade" + row + "Value", panel);
			}
			Widget("btnUpgrade" + row, panel);
		}
		// The garage's lock panel holds the plane's price and buy button.
		GameObject planeLock = Widget("panelPlaneLock", null);
		foreach (string name in new[] { "lblPlaneLockCoin", "lblPlaneLockCoinIAP", "imgPlaneLockCoin", "btnPlaneBuy" })
		{
			Widget(name, planeLock);
		}
		Widget("btnFreeCoinsFacebook", Widget("panelFreeCoinsFacebook", null));
		Widget("btnFreeCoinsTwitter", Widget("panelFreeCoinsTwitter", null));
		// The free-coins badge's count sits in the badge, which MenuRedPointManager shows and hides.
		Widget("lblRedPointFreeCoins", Widget("panelRedPointFreeCoins", null));
		MessageBox();
		Widget("Label", Widget("btnSettingsEnglish", null)).AddComponent<UILabel>();

		MissionOkStamps();
	}

	/// <summary>
	/// "Game Manager" (terrains, HUD and menus, missions, bosses), "Landscape Manager" (the endless
	/// terrain and what is put on it), "Input Manager" and the camera.
	/// </summary>
	static void GameScene()
	{
		Prefabs.Ensure();
		MakeCamera(new Vector3(0f, 12f, -12f));

		GameObject gameManager = new GameObject("Game Manager");
		Terrains.Make(gameManager.AddComponent<TerrainManager>());
		MissionGUIManager missionGUIManager = gameManager.AddComponent<MissionGUIManager>();
		missionGUIManager.hasTiredPanel = true;
		gameManager.AddComponent<InGameMenuManager>().sparklesPrefab = Prefabs.sparkles;
		gameManager.AddComponent<InGameMissionController>();
		gameManager.AddComponent<EventDisplayer>();
		EventBanner();
		gameManager.AddComponent<PopupIAPManager>();
		gameManager.AddComponent<MessageBoxManager>();
		gameManager.AddComponent<BossManager>().muzzleEffectPrefab = Prefabs.muzzleEffect;
		MessageBox();
		// The in-run menu's texts and buttons sit in their panels (the pause and game-over menu, the
		// save-me offer, the repair offer), so they show only while the panel is on.
		GameObject popupMenu = Widget("panelPopupMenu", null);
		foreach (string name in new[] { "lblPopupMenuScoreValue", "lblPopupMenuDistanceValue", "lblPopupMenuCoinsValue", "lblPopupMenuMultiplierValue",
			"lblPopupMenuHighScore", "btnPopupMenuClose", "btnPopupMenuHome", "btnPopupMenuRestart", "btnPopupMenuMusicOn", "btnPopupMenuMusicOff",
			"btnPopupMenuSoundOn", "btnPopupMenuSoundOff" })
		{
			Widget(name, popupMenu);
		}
		GameObject saveMe = Widget("panelSaveMe", null);
		foreach (string name in new[] { "lblSaveMeGemValue", "lblSaveMeLeftValue", "btnSaveMe", "btnSaveMeForFree", "btnSaveMeSkip", "progSaveMe" })
		{
			Widget(name, saveMe);
		}
		Widget("labelValueRepair", Widget("btnInGameRepair", null));
		// The boss HUD: health bar and blinking label in panelBoss, the gem reward in panelBossReward.
		GameObject panelBoss = Widget("panelBoss", null);
		Widget("progBossHealth", panelBoss);
		Widget("lblBoss", panelBoss);
		Widget("lblBossRewardValue", Widget("panelBossReward", null));
		// A boat in the middle of the first tile of every water stage; it paces the plane once near.
		GameObject boat = Prefabs.Child(GameObject.Find("Water1"), "Boat", new Vector3(-200f, 0f, 200f));
		Prefabs.Child(boat, "WakePoint", new Vector3(0f, 0f, -5f));
		boat.AddComponent<BoatMover>().boatWakePrefab = Prefabs.boatWake;

		GameObject landscapeManager = new GameObject("Landscape Manager");
		// ScenarioManager first: LandscapeManager's Awake steps through its scenarios.
		landscapeManager.AddComponent<ScenarioManager>();
		landscapeManager.AddComponent<LandscapeManager>();
		landscapeManager.AddComponent<HandicapHandler>();
		landscapeManager.AddComponent<ItemHandler>();

		GameObject inputManager = new GameObject("Input Manager");
		inputManager.AddComponent<JoystickController>();
		inputManager.AddComponent<InGameInputManager>();

		MissionOkStamps();
	}

	// A placeholder widget (its components are made on demand), under a parent where given.
	static GameObject Widget(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.isPlaceholder = true;
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	// The message box's texts and buttons sit in its panel, so they show only while it is open.
	static void MessageBox()
	{
		GameObject messageBox = Widget("panelMessageBox", null);
		foreach (string name in new[] { "btnMessageBoxClose", "btnMessageBoxOK", "lblMessageBoxMessage", "lblMessageBoxButton" })
		{
			Widget(name, messageBox);
		}
	}

	// EventDisplayer's banner: its text shows only while the banner is in.
	static void EventBanner()
	{
		Widget("lblEventDisplayer", Widget("panelEventDisplayer", null));
	}

	static void MakeCamera(Vector3 position)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = position;
		camera.AddComponent<Camera>();
	}

	/// <summary>
	/// The mission panels' "done" stamps (MissionGUIManager tweens them), each turning its mission
	/// panel red.
	/// </summary>
	static void MissionOkStamps()
	{
		for (int i = 1; i <= 3; i++)
		{
			GameObject stamp = new GameObject("imgPopupMenuObjective" + i + "CurrentOk");
			stamp.AddComponent<MenuMissionOkTweener>().backgroundPanel = GameObject.Find("panelPopupMenuObjective" + i + "Current");
		}
	}
}
