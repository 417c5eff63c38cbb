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
	/// "Menu Manager" with the menu's managers (they GetComponent each other), and the camera,
	/// placed at the selected plane of the showroom (plane i stands at x = i * planeDistance).
	/// </summary>
	static void MenuScene()
	{
		Prefabs.Ensure();
		MakeCamera(new Vector3(MenuGlobals.cameraXOffset + Globals.selectedPlane.index * MenuGlobals.planeDistance, 3f, -12f));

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
		menuManager.AddComponent<MenuUpgradesManager>();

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
		Widget("btnFreeCoinsFacebook", Widget("panelFreeCoinsFacebook", null));
		Widget("btnFreeCoinsTwitter", Widget("panelFreeCoinsTwitter", null));
		Widget("Label", Widget("btnSettingsEnglish", null)).AddComponent<UILabel>();

		MissionOkStamps();
	}

	/// <summary>
	/// "Game Manager" (terrains, HUD and menus, missions, bosses), "Landscape Manager" (the endless
	/// terrain and what is put on it), "Input Manager", the camera and the selected plane.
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
		gameManager.AddComponent<PopupIAPManager>();
		gameManager.AddComponent<MessageBoxManager>();
		gameManager.AddComponent<BossManager>().muzzleEffectPrefab = Prefabs.muzzleEffect;

		GameObject landscapeManager = new GameObject("Landscape Manager");
		// ScenarioManager first: LandscapeManager's Awake steps through its scenarios.
		landscapeManager.AddComponent<ScenarioManager>();
		landscapeManager.AddComponent<LandscapeManager>();
		landscapeManager.AddComponent<HandicapHandler>();
		landscapeManager.AddComponent<ItemHandler>();

		new GameObject("Input Manager").AddComponent<InGameInputManager>();

		GameObject planePrefab = Prefabs.planes[Globals.selectedPlane.index];
		Object.Instantiate(planePrefab).name = planePrefab.name;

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
