using UnityEngine;

/// <summary>
/// Game-wide state shared by every scene. Run state lives in gameStats; what is saved lives in
/// playerStats, playerActions, tutorialManager, controlSettings and the settings fields below.
/// </summary>
public static class Globals
{
	public static GameStats gameStats = new GameStats();
	public static PlayerStats playerStats = new PlayerStats();
	public static PlayerActions playerActions = new PlayerActions();
	public static TutorialManager tutorialManager = new TutorialManager();
	public static ControlSettings controlSettings = new ControlSettings();
	public static SelectedPlane selectedPlane = new SelectedPlane();
	public static ScreenManager screenManager = new ScreenManager();
	public static HintManager hintManager = new HintManager();

	public static GameState gameState = GameState.Playing;
	public static HandicapType lastCollidedHandicap;

	// Settings, saved by SaveManager.SaveSettings.
	public static GraphicsQuality graphicsQuality = GraphicsQuality.High;
	public static bool musicMute;
	public static bool sfxMute;
	public static float musicVolume = 1f;
	public static float sfxVolume = 1f;

	public static bool hasNotch;
	public static int gamesPlayed;

	// The scene the loading scene goes on to; empty means back to mainScene.
	public static string sceneToBeLoaded = string.Empty;
	public static bool showHintOnLoading;

	public static bool isShowingTutorial;
	// The garage shows its free-coins tab (and the menu its badge).
	public static bool isShowingFreeCoins = true;

	public static VideoAdLocation videoAdLocation;

	public static bool hasDiscountCampaign;
	public static bool hasStarterKitCampaign;
	public static bool hasAnyCampaign;
	public static DiscountCampaignType discountCampaignType;

	// Tilt samples summed while the first-run control chooser is open.
	public static int yCalibrationCountForInitialControl;
	public static float yCalibrationForInitialControl;

	/// <summary>
	/// Clears the run: fresh run stats (the chosen difficulty is kept), the plane back to full
	/// health and fuel with no shield, and the game state back to playing.
	/// </summary>
	public static void ResetGame()
	{
		int selectedDifficulty = gameStats.selectedDifficulty;
		gameStats = new GameStats();
		gameStats.selectedDifficulty = selectedDifficulty;

		selectedPlane.Reset();
		gameState = GameState.Playing;
		isShowingTutorial = false;
	}

	public static void AdjustGraphicsQuality()
	{
		QualitySettings.SetQualityLevel((int)graphicsQuality, true);
	}
}
