/*
 * Drives the HUD and menus of a single flight run. Awake looks up scene objects by name, hides
 * most of them, spawns the selected plane and a sparkle effect, and subscribes to purchase events
 * that OnDestroy removes. Update measures unscaled real time, so overlay fades, the start-of-run
 * power-up offer and menu-button readiness keep moving while the game is paused; FixedUpdate
 * refreshes the joystick, labels, warnings, bars and deferred deactivations. The shared
 * MenuGlobals animation timer and delay stagger each tweened move and gate the click handlers
 * until menuButtonMode is Ready. A game over leads through a save-me offer, paid in gems or by a
 * video, to either a resurrection that rebuilds the plane's state or the game-over popup, and
 * leaving the pause menu runs a chained 3-2-1-Go countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects InGameMissionController, PopupIAPManager and MessageBoxManager on the same GameObject,
/// plus active scene objects carrying exactly the names used in the Find calls below.
/// </summary>
public class InGameMenuManager : MonoBehaviour
{
	/// <summary>
	/// Instantiated once in Awake; the resulting ParticleSystem is also handed to MissionGUIManager
	/// and is replayed at the popup high-score label when a new best score slides in.
	/// </summary>
	public GameObject sparklesPrefab;

	private ParticleSystem sparkles;

	private Transform sparklesTrans;

	/// <summary>
	/// Accumulates Time.deltaTime inside FixedUpdate and drives deferred deactivations: power-up
	/// buttons after 10 s, and the save-me and popup panels 2 s after the timer is reset to 0 by a
	/// close or a resurrection.
	/// </summary>
	private float garbageCollectorTimer;

	/// <summary>
	/// Real seconds since the scene started, compared with startPowerUpTargetTimer to decide when
	/// the start-of-run power-up offer closes.
	/// </summary>
	private float startPowerUpTimer;

	private GameObject panelTransparency;

	private UISprite transparentBackgroundScript;

	/// <summary>
	/// Target state for the overlay fade in Update; alpha moves toward 0.8 or 0 at 1 per real
	/// second instead of jumping.
	/// </summary>
	private bool isTransparentBackgroundActive;

	private GameObject panelTransparency2;

	private UISprite transparentBackgroundScript2;

	private GameObject lblCountdownObj;

	private UILabel lblCountdownLabel;

	/// <summary>
	/// Phase in radians of the fuel-warning blink, kept in the range 0 to 2π by UpdateWarnings.
	/// </summary>
	private float sinTimer;

	/// <summary>
	/// Last seen message-box state; Update pauses or resumes only when this changes, and
	/// OnApplicationPause skips its auto-pause while it is true.
	/// </summary>
	private bool oldMessageBoxActive;

	/// <summary>
	/// Set when OnVideoCompleted is subscribed, so OnDestroy unsubscribes only if a subscription
	/// was made.
	/// </summary>
	private bool videoCompleteEventRegistered;

	private GameObject panelPopupMenuObj;

	private MenuPopupTweener panelPopupMenu;

	private GameObject btnPopupMenuClose;

	private GameObject btnPopupMenuMusicOn;

	private GameObject btnPopupMenuMusicOff;

	private GameObject btnPopupMenuSoundOn;

	private GameObject btnPopupMenuSoundOff;

	private UIButton btnPopupMenuHome;

	private UIButton btnPopupMenuRestart;

	private UILabel lblPopupMenuScoreValue;

	private UILabel lblPopupMenuDistanceValue;

	private UILabel lblPopupMenuCoinsValue;

	private UILabel lblPopupMenuMultiplierValue;

	private Transform panelPopupMenuInnerTrans;

	private PanelShaker panelShaker;

	private GameObject lblPopupMenuHighScore;

	private Transform lblPopupMenuHighScoreTrans;

	/// <summary>
	/// Set by a resurrection so UpdateGarbageCollector can switch the save-me panel off once its
	/// move-out has had 2 s to play.
	/// </summary>
	private bool panelSaveMeToBeDeactivated;

	private GameObject panelSaveMeObj;

	private UIButton btnSaveMe;

	private GameObject btnSaveMeForFreeObj;

	private UIButton btnSaveMeForFree;

	private UIButton btnSaveMeSkip;

	private MenuPopupTweener panelSaveMe;

	private UISprite progSaveMe;

	private UILabel lblSaveMeGemValue;

	private UILabel lblSaveMeLeftValue;

	/// <summary>
	/// Tells OnCompleteSaveMeProgress whether the 3 s save-me countdown may end the run (false) or
	/// whether a choice or purchase has already taken over (true, which is then cleared).
	/// </summary>
	private bool saveMeClicked;

	private MenuPopupTweener btnInGameDoubleCoins;

	private MenuPopupTweener btnInGameHeadStart;

	private MenuPopupTweener btnInGameNoPowerDown;

	private MenuPopupTweener btnInGameScoreBooster;

	private MenuPopupTweener btnInGameRepair;

	private UILabel labelValueRepair;

	/// <summary>
	/// True only while the repair button has been shown (cost above 4) and repair has not been
	/// bought, so Update knows to slide it out and OnRepairClicked knows it is offered.
	/// </summary>
	private bool repairButtonShouldMoveOut;

	private GameObject joystick;

	private GameObject joystickBorder;

	private GameObject joystickLeftRight;

	private GameObject joystickUpDown;

	private Transform transJoystick;

	private Transform transJoystickBorder;

	private Transform transJoystickLeftRight;

	private Transform transJoystickUpDown;

	private MenuItemTweener panelInGameLeft;

	private MenuItemTweener panelInGameRight;

	private UILabel lblInGameScore;

	private UILabel lblInGameCoin;

	private UILabel lblInGameGem;

	private UISprite imgInGameScoreBack;

	private UISprite imgInGameCoinBack;

	private UISprite imgInGameGemBack;

	private GameObject lblFuelWarningObj;

	private UILabel lblFuelWarning;

	private UILabel lblInGameCoinMultiplier;

	private GameObject imgInGameScoreBoost;

	private GameObject imgInGameScoreDouble;

	private GameObject imgInGameScoreHalf;

	private GameObject panelTargetScore;

	private Transform panelTargetScoreTrans;

	private UILabel lblTargetScoreName;

	private UILabel lblTargetScoreValue;

	private UITexture imgTargetScoreAvatar;

	private SocialFriend currentTargetFriend;

	private GameObject lblHighScoreObj;

	private Transform lblHighScoreTrans;

	private UILabel lblHighScore;

	/// <summary>
	/// showHighScore is true while the in-run "high score" flash plays; shownHighScore blocks it
	/// from firing a second time in this scene.
	/// </summary>
	private bool showHighScore;

	private bool shownHighScore;

	/// <summary>
	/// Last character counts of the score, coin and gem labels; starting at 0 forces the first
	/// FixedUpdate to size the backgrounds, after which they resize only when the digit count
	/// changes.
	/// </summary>
	private int lastScoreTextLength;

	private int lastCoinTextLength;

	private int lastGemTextLength;

	private GameObject panelBossTutorialLeft;

	private GameObject panelBossTutorialRight;

	private UISlider healthProg;

	private UISlider armorProg;

	private UISlider fuelProg;

	private AudioManager audioManager;

	private InGameMissionController inGameMissionController;

	private MissionGUIManager missionGUIManager;

	private InGameInputManager inputManager;

	private LandscapeManager landscapeManager;

	private PopupIAPManager popupIAPManager;

	private MessageBoxManager messageBoxManager;

	private List<AirplanePrefs> airplanePrefs;

	/// <summary>
	/// realtimeSinceStartup at the end of the previous Update, giving a delta unaffected by
	/// Time.timeScale.
	/// </summary>
	private float lastRealTime;

	/// <summary>
	/// Assigned in the inspector; shifted 50 units right on devices with a notch.
	/// </summary>
	public Transform panelInGameLeftInnerTrans;

	/// <summary>
	/// Real seconds the start-of-run power-up buttons stay on screen. Each purchase adds 0.35 s,
	/// buying everything cuts it to 1 s, and once the offer closes it becomes -1 so the close runs
	/// only once.
	/// </summary>
	private float startPowerUpTargetTimer = 4f;

	/// <summary>
	/// The second overlay starts visible and fades out once at scene start; Update clears this flag
	/// when it reaches zero.
	/// </summary>
	private bool isTransparentBackground2FadingOut = true;

	/// <summary>
	/// Starts at None, matching the hidden double/half icons, so UpdateRightPanel touches the icons
	/// only when the shield-derived mode changes.
	/// </summary>
	private ScoreGUIMode oldScoreGUIMode = ScoreGUIMode.None;

	/// <summary>
	/// Allows a single free, video-paid resurrection per scene instance.
	/// </summary>
	private bool isVideoAwardPermitted = true;

	/// <summary>
	/// Cleared once the power-up buttons are switched off, so the 10 s check stops repeating.
	/// </summary>
	private bool arePowerUpButtonsActive = true;

	private bool tryToGetNextTarget = true;

	private TargetScoreGUIMode targetScoreGUIMode = TargetScoreGUIMode.OutScreen;

	private void Awake()
	{
		// Moves the left HUD panel in from the screen edge on notched screens.
		if (Globals.hasNotch)
		{
			this.panelInGameLeftInnerTrans.localPosition += new Vector3(50f, 0f, 0f);
		}
		// Must run before the ngui coordinates and screen-edge values from screenManager are read
		// in AwakeButtons and UpdateJoystick.
		Globals.screenManager.InitializeScreen();
		// Seeds the real-time clock so the first Update delta covers only the time since Awake.
		this.lastRealTime = Time.realtimeSinceStartup;
		// GameObject.Find returns only active objects, so every lookup in Awake and its helpers
		// must happen before the matching SetActive(false); a missing object makes the chained
		// GetComponent throw.
		this.audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		this.missionGUIManager = GameObject.Find("Game Manager").GetComponent<MissionGUIManager>();
		this.inputManager = GameObject.Find("Input Manager").GetComponent<InGameInputManager>();
		this.inGameMissionController = base.GetComponent<InGameMissionController>();
		this.popupIAPManager = base.GetComponent<PopupIAPManager>();
		this.messageBoxManager = base.GetComponent<MessageBoxManager>();
		this.landscapeManager = GameObject.Find("Landscape Manager").GetComponent<LandscapeManager>();
		this.airplanePrefs = GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs;
		// The selected plane flies: made here, before the Start messages that find it by its tag.
		UnityEngine.Object.Instantiate<GameObject>(GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplaneList[Globals.selectedPlane.index]);
		// Two full-screen overlays: the first fades in behind menus and pop-ups, the second only
		// fades out once at the start of the scene.
		this.panelTransparency = GameObject.Find("panelTransparency");
		this.transparentBackgroundScript = GameObject.Find("transparentBackground").GetComponent<UISprite>();
		this.panelTransparency2 = GameObject.Find("panelTransparency2");
		this.transparentBackgroundScript2 = GameObject.Find("transparentBackground2").GetComponent<UISprite>();
		this.isTransparentBackground2FadingOut = true;
		// Looked up before it is hidden; ReturnToGame shows it again for the countdown.
		this.lblCountdownObj = GameObject.Find("lblCountdown");
		this.lblCountdownLabel = GameObject.Find("lblCountdown").GetComponent<UILabel>();
		this.lblCountdownObj.SetActive(false);
		// The joystick knob, border and per-axis guides stay hidden until UpdateJoystick sees a
		// touch.
		this.joystick = GameObject.Find("joystick");
		this.joystickBorder = GameObject.Find("joystickBorder");
		this.joystickLeftRight = GameObject.Find("joystickLeftRight");
		this.joystickUpDown = GameObject.Find("joystickUpDown");
		this.transJoystick = this.joystick.transform;
		this.transJoystickBorder = this.joystickBorder.transform;
		this.transJoystickLeftRight = this.joystickLeftRight.transform;
		this.transJoystickUpDown = this.joystickUpDown.transform;
		this.joystick.SetActive(false);
		this.joystickBorder.SetActive(false);
		this.joystickLeftRight.SetActive(false);
		this.joystickUpDown.SetActive(false);
		// Spawned at the origin; OnHighScoreMoveInComplete moves it to the label before playing
		// it.
		this.sparkles = UnityEngine.Object.Instantiate<GameObject>(this.sparklesPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity).GetComponent<ParticleSystem>();
		this.sparklesTrans = this.sparkles.transform;
		this.missionGUIManager.SetSparkles(this.sparkles, this.sparklesTrans);
		this.panelBossTutorialLeft = GameObject.Find("panelBossTutorialLeft");
		this.panelBossTutorialRight = GameObject.Find("panelBossTutorialRight");
		this.panelBossTutorialLeft.SetActive(false);
		this.panelBossTutorialRight.SetActive(false);
		// Health, armor and fuel bars, filled as current/maximum ratios by UpdatePlaneUI.
		this.healthProg = (GameObject.Find("progHealth").GetComponent("UISlider") as UISlider);
		this.armorProg = (GameObject.Find("progArmor").GetComponent("UISlider") as UISlider);
		this.fuelProg = (GameObject.Find("progFuel").GetComponent("UISlider") as UISlider);
		// AwakeButtons reads the audio mute flags, so audioManager must already be set;
		// AwakePanels finds the popup menu, which is left active here and switched off later by
		// UpdateGarbageCollector.
		this.AwakeButtons();
		this.AwakeStats();
		this.AwakePanels();
		// Hands the popup's Home and Restart buttons to MissionGUIManager, which may disable them.
		this.missionGUIManager.AddButtonToDisable(this.btnPopupMenuHome);
		this.missionGUIManager.AddButtonToDisable(this.btnPopupMenuRestart);
		// Static purchase events outlive this object; OnDestroy removes both handlers, and a new
		// delegate built from the same method is enough for -= to match.
		TPIAPManager.ClearAllEvents();
		TPIAPManager.iapPurchaseConsumableSuccessEvent += new IAPPurchaseConsumableSuccessHandler(this.OnPurchaseConsumableSuccess);
		TPIAPManager.iapPurchaseConsumableFailEvent += new IAPPurchaseConsumableFailHandler(this.OnPurchaseConsumableFail);
	}

	private void OnDestroy()
	{
		// The video handler is removed only if OnSaveMeForFreeClicked added it.
		TPIAPManager.iapPurchaseConsumableSuccessEvent -= new IAPPurchaseConsumableSuccessHandler(this.OnPurchaseConsumableSuccess);
		TPIAPManager.iapPurchaseConsumableFailEvent -= new IAPPurchaseConsumableFailHandler(this.OnPurchaseConsumableFail);
		if (this.videoCompleteEventRegistered)
		{
			TPVideoManager.videoCompleted -= new VideoCompleteHandler(this.OnVideoCompleted);
		}
	}

	private void Start()
	{
		// Starts the shared animation clock. Setting the global delay just before each MoveIn
		// staggers the power-up buttons 0.2 s apart: no-power-down at 0, head start 0.2, double
		// coins 0.4, score booster 0.6.
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		this.btnInGameNoPowerDown.MoveIn(true, false);
		MenuGlobals.menuButtonGlobalDelay = 0.2f;
		this.btnInGameHeadStart.MoveIn(true, false);
		MenuGlobals.menuButtonGlobalDelay = 0.4f;
		this.btnInGameDoubleCoins.MoveIn(true, false);
		MenuGlobals.menuButtonGlobalDelay = 0.6f;
		this.btnInGameScoreBooster.MoveIn(true, false);
		// Armor values are truncated to int before costing. Repair is offered only when the cost
		// exceeds 4 coins, and as the fifth button at 0.8 s.
		int repairCost = Utility.CalculateRepairCost((int)Globals.selectedPlane.currentArmor, (int)Globals.selectedPlane.maxArmor);
		if (repairCost > 4)
		{
			// "#,###0" groups thousands and always keeps one digit: 1234 shows "1,234" and 0 shows
			// "0".
			this.labelValueRepair.text = string.Format("{0:#,###0}", repairCost);
			MenuGlobals.menuButtonGlobalDelay = 0.8f;
			this.btnInGameRepair.MoveIn(true, false);
			this.repairButtonShouldMoveOut = true;
		}
		// With the delay back at 0, Update reports Ready 0.75 s after this point, even while later
		// buttons are still sliding in.
		MenuGlobals.menuButtonGlobalDelay = 0f;
		// Hides the banner now and again 3 s later through HideBannerLater.
		TPAdmobManager.HideBanner();
		base.StartCoroutine(this.HideBannerLater());
	}

	private void Update()
	{
		// Acts only on a change of the message box state, so Update does not keep calling
		// PauseGame or ResumeGame on every frame.
		if (this.messageBoxManager.IsActive() != this.oldMessageBoxActive)
		{
			this.oldMessageBoxActive = this.messageBoxManager.IsActive();
			if (this.oldMessageBoxActive)
			{
				Utility.PauseGame();
			}
			else
			{
				Utility.ResumeGame();
			}
		}
		// Real delta, so the menu clock and the power-up window advance even when the game is
		// paused or slowed.
		float realDeltaTime = Time.realtimeSinceStartup - this.lastRealTime;
		MenuGlobals.menuAnimationTimer += realDeltaTime;
		// Buttons accept clicks only after 0.75 s plus the current global delay; with a delay of
		// 0.6 that is 1.35 s after the last reset.
		if (MenuGlobals.menuAnimationTimer > 0.75f + MenuGlobals.menuButtonGlobalDelay)
		{
			MenuGlobals.menuButtonMode = MenuButtonMode.Ready;
		}
		else
		{
			MenuGlobals.menuButtonMode = MenuButtonMode.Animating;
		}
		this.startPowerUpTimer += realDeltaTime;
		// Closes the start-of-run offer once the window has elapsed; the target is then set to -1
		// so neither branch runs again.
		if (this.startPowerUpTargetTimer > 0f && this.startPowerUpTimer > this.startPowerUpTargetTimer)
		{
			// Buttons that were not bought leave 0.2 s apart. No-power-down always leaves at 0,
			// and each later unbought button adds 0.2. If only no-power-down was bought, head
			// start leaves at 0.2, double coins at 0.4 and score booster at 0.6.
			float moveOutDelay = 0f;
			if (!Globals.gameStats.startedWithNoPowerDown)
			{
				MenuGlobals.menuButtonGlobalDelay = moveOutDelay;
				this.btnInGameNoPowerDown.MoveOut(true);
			}
			if (!Globals.gameStats.startedWithHeadStart)
			{
				moveOutDelay += 0.2f;
				MenuGlobals.menuButtonGlobalDelay = moveOutDelay;
				this.btnInGameHeadStart.MoveOut(true);
			}
			if (!Globals.gameStats.startedWithDoubleCoins)
			{
				moveOutDelay += 0.2f;
				MenuGlobals.menuButtonGlobalDelay = moveOutDelay;
				this.btnInGameDoubleCoins.MoveOut(true);
			}
			if (!Globals.gameStats.startedWithScoreBooster)
			{
				moveOutDelay += 0.2f;
				MenuGlobals.menuButtonGlobalDelay = moveOutDelay;
				this.btnInGameScoreBooster.MoveOut(true);
			}
			if (this.repairButtonShouldMoveOut)
			{
				moveOutDelay += 0.2f;
				MenuGlobals.menuButtonGlobalDelay = moveOutDelay;
				this.btnInGameRepair.MoveOut(true);
			}
			// Applies whichever start power-ups were bought, now that the offer has closed.
			this.inGameMissionController.CheckStartPowerUps();
			// A bought head start switches the plane shield to autopilot and starts the speed
			// sound.
			if (Globals.gameStats.startedWithHeadStart)
			{
				Globals.selectedPlane.shieldMode = ShieldMode.AutoPilot;
				this.audioManager.SpeedPlay();
			}
			// Doubles for a bought double-coins and again for a permanent double coin: with both
			// the label reads "4X"; at 1 the label stays empty from AwakeButtons.
			int coinMultiplier = 1;
			if (Globals.gameStats.startedWithDoubleCoins)
			{
				coinMultiplier *= 2;
			}
			if (Globals.playerStats.hasPermanentDoubleCoin)
			{
				coinMultiplier *= 2;
			}
			if (coinMultiplier > 1)
			{
				this.lblInGameCoinMultiplier.text = coinMultiplier.ToString() + "X";
			}
			if (Globals.gameStats.startedWithScoreBooster)
			{
				this.imgInGameScoreBoost.SetActive(true);
			}
			// Side HUD panels come in 1 s after the last move-out delay. With all five buttons
			// leaving (delay 0.8), they start at 1.8 s, and Update reports Ready 2.55 s after this
			// reset.
			MenuGlobals.menuButtonGlobalDelay = moveOutDelay + 1f;
			this.panelInGameLeft.MoveIn(true);
			this.panelInGameRight.MoveIn(true);
			MenuGlobals.menuAnimationTimer = 0f;
			this.startPowerUpTargetTimer = -1f;
		}
		else if (this.startPowerUpTargetTimer > 0f && Globals.gameStats.startedWithNoPowerDown && Globals.gameStats.startedWithHeadStart && Globals.gameStats.startedWithDoubleCoins && Globals.gameStats.startedWithScoreBooster && !this.repairButtonShouldMoveOut)
		{
			this.startPowerUpTargetTimer = 1f;
		}
		// Same value as realDeltaTime, because lastRealTime is updated only further down.
		float fadeDeltaTime = Time.realtimeSinceStartup - this.lastRealTime;
		Color color = this.transparentBackgroundScript.color;
		// Alpha moves 1 per real second: fading in from 0 reaches the 0.8 cap in 0.8 s.
		if (this.isTransparentBackgroundActive)
		{
			color.a = Mathf.Min(0.8f, color.a + fadeDeltaTime);
		}
		else
		{
			color.a = Mathf.Max(0f, color.a - fadeDeltaTime);
		}
		// At or below 0.001 the panel is switched off rather than writing the alpha back; above
		// that it is switched on and given the new alpha.
		if (color.a <= 0.001f)
		{
			if (this.panelTransparency.activeSelf)
			{
				this.panelTransparency.SetActive(false);
			}
		}
		else
		{
			if (!this.panelTransparency.activeSelf)
			{
				this.panelTransparency.SetActive(true);
			}
			this.transparentBackgroundScript.color = color;
		}
		// The second overlay fades once. At zero it is hidden, and its alpha is reset to 0.8 so it
		// is opaque again if something re-enables it.
		if (this.isTransparentBackground2FadingOut)
		{
			Color color2 = this.transparentBackgroundScript2.color;
			color2.a = Mathf.Max(0f, color2.a - fadeDeltaTime);
			if (color2.a <= 0.001f)
			{
				this.panelTransparency2.SetActive(false);
				this.isTransparentBackground2FadingOut = false;
				color2.a = 0.8f;
			}
			this.transparentBackgroundScript2.color = color2;
		}
		// Must come after both deltas above have been taken.
		this.lastRealTime = Time.realtimeSinceStartup;
		this.UpdateMoveTutorials();
		// Escape, which Unity also reports for the Android back key, is handled in priority order:
		// closable message box, level award, rank award, then by game state: pause, resume, skip
		// save-me, or go home when the Home button is enabled.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (this.messageBoxManager.IsActive())
			{
				if (this.messageBoxManager.CanBeClosed())
				{
					this.messageBoxManager.OnMessageBoxCloseClicked();
				}
			}
			else if (MenuGlobals.isPanelLevelAwardActive)
			{
				this.missionGUIManager.OnLevelAwardCloseClicked();
			}
			else if (MenuGlobals.isPanelRankAwardActive)
			{
				this.missionGUIManager.OnRankAwardCloseClicked();
			}
			else if (Globals.gameState == GameState.Playing)
			{
				this.OnPauseClicked();
			}
			else if (Globals.gameState == GameState.Paused)
			{
				this.OnPopupMenuCloseClicked();
			}
			else if (Globals.gameState == GameState.Over && this.panelSaveMe.isIn)
			{
				this.OnSaveMeSkipClicked();
			}
			else if (Globals.gameState == GameState.Over && this.btnPopupMenuHome.isEnabled)
			{
				this.OnPopupMenuHomeClicked();
			}
		}
	}

	/// <summary>
	/// Runs on the physics step, so these refreshes follow Time.timeScale, and Time.deltaTime
	/// inside them is the fixed step.
	/// </summary>
	private void FixedUpdate()
	{
		this.UpdateJoystick();
		this.UpdateRightPanel();
		this.UpdateWarnings();
		this.UpdateHighScore();
		this.UpdateGarbageCollector();
		this.UpdateBossTutorials();
		this.UpdatePlaneUI();
	}

	private void UpdatePlaneUI()
	{
		// Float ratios in 0..1 for the sliders; 30 of 120 fuel gives 0.25.
		this.healthProg.value = Globals.selectedPlane.currentHealth / Globals.selectedPlane.maxHealth;
		this.armorProg.value = Globals.selectedPlane.currentArmor / Globals.selectedPlane.maxArmor;
		this.fuelProg.value = Globals.selectedPlane.currentFuel / Globals.selectedPlane.maxFuel;
	}

	private void UpdateBossTutorials()
	{
		// First boss encounter: a message box is shown (and Update pauses the game on its
		// appearance), naming the screen side opposite the joystick, or a gamepad text when a
		// joystick is connected.
		if (!Globals.tutorialManager.shownBossTutorial && Globals.gameStats.isInBossMode)
		{
			if (MainManager.isJoystickConnected)
			{
				this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetBossTutorialXText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
			else if (Globals.controlSettings.joystickLocation == ScreenHalf.ScreenRight)
			{
				this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetBossTutorialLeftText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
			else
			{
				this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetBossTutorialRightText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
			Globals.tutorialManager.shownBossTutorial = true;
			SaveManager.SaveTutorialManager();
		}
		else if (Globals.tutorialManager.shownBossTutorial && !Globals.tutorialManager.shownBossTutorial2 && Globals.gameStats.isInBossMode)
		{
			if (!MainManager.isJoystickConnected)
			{
				if (Globals.controlSettings.joystickLocation == ScreenHalf.ScreenRight)
				{
					this.panelBossTutorialLeft.SetActive(true);
					Utility.PauseGame();
				}
				else
				{
					this.panelBossTutorialRight.SetActive(true);
					Utility.PauseGame();
				}
			}
			Globals.tutorialManager.shownBossTutorial2 = true;
			SaveManager.SaveTutorialManager();
		}
	}

	private void UpdateMoveTutorials()
	{
		// Returns once all three movement tutorials are recorded as shown.
		if (Globals.tutorialManager.shownPutFingerTutorial && Globals.tutorialManager.shownMoveHorizontalTutorial && Globals.tutorialManager.shownMoveVerticalTutorial)
		{
			return;
		}
		// Waits until 3 s of play and no tutorial on screen. Each call shows at most one box,
		// checking in this order: put-finger (touch only), then horizontal, then vertical.
		if (Globals.gameStats.elapsedTime > 3f && !Globals.isShowingTutorial)
		{
			// With a gamepad connected, all three are marked shown without display and saved once.
			if (MainManager.isJoystickConnected)
			{
				bool tutorialMarked = false;
				if (!Globals.tutorialManager.shownPutFingerTutorial)
				{
					Globals.tutorialManager.shownPutFingerTutorial = true;
					tutorialMarked = true;
				}
				if (!Globals.tutorialManager.shownMoveHorizontalTutorial)
				{
					Globals.tutorialManager.shownMoveHorizontalTutorial = true;
					tutorialMarked = true;
				}
				if (!Globals.tutorialManager.shownMoveVerticalTutorial)
				{
					Globals.tutorialManager.shownMoveVerticalTutorial = true;
					tutorialMarked = true;
				}
				if (tutorialMarked)
				{
					SaveManager.SaveTutorialManager();
				}
			}
			// Put-finger applies only when an axis uses touch, so it is marked shown if neither
			// axis does.
			if (!Globals.tutorialManager.shownPutFingerTutorial && Globals.controlSettings.horizontalControllerMode != ControllerMode.Touch && Globals.controlSettings.verticalControllerMode != ControllerMode.Touch)
			{
				Globals.tutorialManager.shownPutFingerTutorial = true;
				SaveManager.SaveTutorialManager();
			}
			// Example: horizontal tilt and vertical touch. Horizontal shows the tilt text first;
			// then the vertical branch shows put-finger, and on a later call the vertical touch
			// text, because put-finger was not pre-marked.
			if (!Globals.tutorialManager.shownMoveHorizontalTutorial)
			{
				if (Globals.controlSettings.horizontalControllerMode == ControllerMode.Touch)
				{
					if (!Globals.tutorialManager.shownPutFingerTutorial)
					{
						if (Globals.controlSettings.joystickLocation == ScreenHalf.ScreenRight)
						{
							this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetPutFingerTutorialRightText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
						}
						else
						{
							this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetPutFingerTutorialLeftText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
						}
						Globals.tutorialManager.shownPutFingerTutorial = true;
						SaveManager.SaveTutorialManager();
					}
					else
					{
						this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetMoveHorizontalTutorialTouchText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
						Globals.tutorialManager.shownMoveHorizontalTutorial = true;
						SaveManager.SaveTutorialManager();
					}
				}
				else
				{
					this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetMoveHorizontalTutorialTiltText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
					Globals.tutorialManager.shownMoveHorizontalTutorial = true;
					SaveManager.SaveTutorialManager();
				}
			}
			else if (!Globals.tutorialManager.shownMoveVerticalTutorial)
			{
				if (Globals.controlSettings.verticalControllerMode == ControllerMode.Touch)
				{
					if (!Globals.tutorialManager.shownPutFingerTutorial)
					{
						if (Globals.controlSettings.joystickLocation == ScreenHalf.ScreenRight)
						{
							this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetPutFingerTutorialRightText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
						}
						else
						{
							this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetPutFingerTutorialLeftText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
						}
						Globals.tutorialManager.shownPutFingerTutorial = true;
						SaveManager.SaveTutorialManager();
					}
					else
					{
						this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetMoveVerticalTutorialTouchText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
						Globals.tutorialManager.shownMoveVerticalTutorial = true;
						SaveManager.SaveTutorialManager();
					}
				}
				else
				{
					this.messageBoxManager.MoveIn(MessageBoxType.Tutorial, LanguageHelper.GetMoveVerticalTutorialTiltText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
					Globals.tutorialManager.shownMoveVerticalTutorial = true;
					SaveManager.SaveTutorialManager();
				}
			}
		}
	}

	private void UpdateGarbageCollector()
	{
		// Game time, not real time, so these deactivations pause with the game.
		this.garbageCollectorTimer += Time.deltaTime;
		// After 10 s the power-up buttons, which have moved out by then, are switched off
		// entirely.
		if (this.arePowerUpButtonsActive && this.garbageCollectorTimer > 10f)
		{
			this.btnInGameDoubleCoins.gameObject.SetActive(false);
			this.btnInGameHeadStart.gameObject.SetActive(false);
			this.btnInGameNoPowerDown.gameObject.SetActive(false);
			this.btnInGameScoreBooster.gameObject.SetActive(false);
			this.btnInGameRepair.gameObject.SetActive(false);
			this.arePowerUpButtonsActive = false;
		}
		// Gives the save-me panel's move-out 2 s after a resurrection before switching it off.
		if (this.panelSaveMeToBeDeactivated && this.garbageCollectorTimer > 2f && Globals.selectedPlane.isAlive)
		{
			this.panelSaveMeObj.SetActive(false);
			this.panelSaveMeToBeDeactivated = false;
		}
		// Switches the popup off 2 s after a close has reset the timer. This also covers the popup
		// left active by Awake, once the state is Playing and 2 s have passed.
		if (Globals.gameState == GameState.Playing && Globals.selectedPlane.isAlive && this.panelPopupMenuObj.activeSelf && this.garbageCollectorTimer > 2f)
		{
			this.panelPopupMenuObj.SetActive(false);
		}
	}

	private void UpdateJoystick()
	{
		// The on-screen joystick is drawn only for a live plane with at least one axis in touch
		// mode.
		if (!Globals.selectedPlane.isAlive)
		{
			return;
		}
		if (Globals.controlSettings.horizontalControllerMode != ControllerMode.Touch && Globals.controlSettings.verticalControllerMode != ControllerMode.Touch)
		{
			return;
		}
		if (this.inputManager.screenJoystickTouched)
		{
			// On the first touched frame, the border and guides are placed at the touch start,
			// converted from screen pixels to NGUI units as pixel × nguiCoeff − screen offset.
			// With nguiCoeff 2 and a width offset of 480, a touch at x 300 lands at 120. z is set
			// to -1.
			if (!this.joystick.activeSelf)
			{
				this.joystick.SetActive(true);
				Vector3 screenJoystickStartPoint = this.inputManager.screenJoystickStartPoint;
				screenJoystickStartPoint.x = Globals.screenManager.nguiCoeff * screenJoystickStartPoint.x - Globals.screenManager.screenWidthDiff;
				screenJoystickStartPoint.y = Globals.screenManager.nguiCoeff * screenJoystickStartPoint.y - Globals.screenManager.screenHeightDiff;
				screenJoystickStartPoint.z = -1f;
				this.transJoystickBorder.localPosition = screenJoystickStartPoint;
				// The axis guides sit 2 units to the right of the border's centre.
				screenJoystickStartPoint.x += 2f;
				this.transJoystickLeftRight.localPosition = screenJoystickStartPoint;
				this.transJoystickUpDown.localPosition = screenJoystickStartPoint;
			}
			if (!this.joystickBorder.activeSelf)
			{
				this.joystickBorder.SetActive(true);
			}
			// Each axis guide appears only when its own axis is in touch mode.
			if (!this.joystickLeftRight.activeSelf && Globals.controlSettings.horizontalControllerMode == ControllerMode.Touch)
			{
				this.joystickLeftRight.SetActive(true);
			}
			if (!this.joystickUpDown.activeSelf && Globals.controlSettings.verticalControllerMode == ControllerMode.Touch)
			{
				this.joystickUpDown.SetActive(true);
			}
			// The knob follows the input manager's clamped point every frame, converted the same
			// way.
			Vector3 screenJoystickLimitedPoint = this.inputManager.screenJoystickLimitedPoint;
			screenJoystickLimitedPoint.x = Globals.screenManager.nguiCoeff * screenJoystickLimitedPoint.x - Globals.screenManager.screenWidthDiff;
			screenJoystickLimitedPoint.y = Globals.screenManager.nguiCoeff * screenJoystickLimitedPoint.y - Globals.screenManager.screenHeightDiff;
			this.transJoystick.localPosition = screenJoystickLimitedPoint;
		}
		else
		{
			// Releasing the touch hides all four joystick parts.
			if (this.joystick.activeSelf)
			{
				this.joystick.SetActive(false);
			}
			if (this.joystickBorder.activeSelf)
			{
				this.joystickBorder.SetActive(false);
			}
			if (this.joystickLeftRight.activeSelf)
			{
				this.joystickLeftRight.SetActive(false);
			}
			if (this.joystickUpDown.activeSelf)
			{
				this.joystickUpDown.SetActive(false);
			}
		}
	}

	private void UpdateRightPanel()
	{
		ScoreGUIMode scoreGUIMode = ScoreGUIMode.None;
		// Double or half score comes from the plane's shield mode; any other shield means neither
		// icon.
		if (Globals.selectedPlane.shieldMode == ShieldMode.DoubleScore)
		{
			scoreGUIMode = ScoreGUIMode.Double;
		}
		else if (Globals.selectedPlane.shieldMode == ShieldMode.HalfScore)
		{
			scoreGUIMode = ScoreGUIMode.Half;
		}
		if (scoreGUIMode != this.oldScoreGUIMode)
		{
			switch (scoreGUIMode)
			{
			case ScoreGUIMode.Double:
				this.imgInGameScoreDouble.SetActive(true);
				this.imgInGameScoreHalf.SetActive(false);
				break;
			case ScoreGUIMode.Half:
				this.imgInGameScoreDouble.SetActive(false);
				this.imgInGameScoreHalf.SetActive(true);
				break;
			default:
				this.imgInGameScoreDouble.SetActive(false);
				this.imgInGameScoreHalf.SetActive(false);
				break;
			}
			this.oldScoreGUIMode = scoreGUIMode;
		}
		// Score is truncated to int before formatting; coins and gems are formatted as given.
		this.lblInGameScore.text = string.Format("{0:#,###0}", (int)Globals.gameStats.score);
		this.lblInGameCoin.text = string.Format("{0:#,###0}", Globals.gameStats.pickedCoin);
		this.lblInGameGem.text = string.Format("{0:#,###0}", Globals.gameStats.pickedGem);
		int scoreTextLength = this.lblInGameScore.text.Length;
		int coinTextLength = this.lblInGameCoin.text.Length;
		int gemTextLength = this.lblInGameGem.text.Length;
		// Background widths grow with the text: score 100 + 18 per character, coins and gems 90 +
		// 15. For example 12,345 (6 characters) gives 208, and 950 coins (3 characters) gives 135.
		if (scoreTextLength != this.lastScoreTextLength)
		{
			this.imgInGameScoreBack.width = 100 + 18 * scoreTextLength;
			this.lastScoreTextLength = scoreTextLength;
		}
		if (coinTextLength != this.lastCoinTextLength)
		{
			this.imgInGameCoinBack.width = 90 + 15 * coinTextLength;
			this.lastCoinTextLength = coinTextLength;
		}
		if (gemTextLength != this.lastGemTextLength)
		{
			this.imgInGameGemBack.width = 90 + 15 * gemTextLength;
			this.lastGemTextLength = gemTextLength;
		}
	}

	private void UpdateWarnings()
	{
		// The alpha follows a sine that advances 5 rad per second, a blink period of about 1.26 s;
		// it is read before the phase advances.
		float alpha = Mathf.Sin(this.sinTimer);
		this.sinTimer += 5f * Time.deltaTime;
		if (this.sinTimer > 2f * Mathf.PI)
		{
			this.sinTimer -= 2f * Mathf.PI;
		}
		float fuelRatio = Globals.selectedPlane.currentFuel / Globals.selectedPlane.maxFuel;
		// Warns below a quarter tank: 20 of 100 fuel (0.2) shows the label.
		if (fuelRatio < 0.25f)
		{
			if (!this.lblFuelWarningObj.activeSelf)
			{
				// On first appearance the phase restarts at 0, so the blink fades in from
				// invisible.
				this.lblFuelWarningObj.SetActive(true);
				this.sinTimer = 0f;
				alpha = 0f;
			}
			Color color = this.lblFuelWarning.color;
			color.a = alpha;
			this.lblFuelWarning.color = color;
		}
		else if (this.lblFuelWarningObj.activeSelf)
		{
			this.lblFuelWarningObj.SetActive(false);
		}
	}

	private void UpdateHighScore()
	{
		// Fires once per scene when the truncated score passes a stored best above 0; with no
		// stored best yet, the flash never appears.
		if (!this.showHighScore && !this.shownHighScore && Globals.playerStats.localMaxScore > 0 && (int)Globals.gameStats.score > Globals.playerStats.localMaxScore)
		{
			this.showHighScore = true;
			this.inGameMissionController.HandleBeatOwnScore();
		}
		if (this.showHighScore)
		{
			// Shown with a sound on its first frame, then it fades 1 alpha per second while
			// growing 1.55 scale units per second. From alpha 1 this lasts about 1 s.
			if (!this.lblHighScoreObj.activeSelf)
			{
				this.lblHighScoreObj.SetActive(true);
				this.audioManager.HighScorePlay();
			}
			Color color = this.lblHighScore.color;
			color.a = Mathf.Max(0f, color.a - Time.deltaTime);
			this.lblHighScore.color = color;
			this.lblHighScoreTrans.localScale += new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime) * 1.55f;
			// The label is hidden once nearly transparent, and shownHighScore keeps the flash from
			// firing again.
			if (color.a <= 0.01f)
			{
				this.showHighScore = false;
				this.shownHighScore = true;
				this.lblHighScoreObj.SetActive(false);
			}
		}
	}

	private void AwakeButtons()
	{
		this.btnPopupMenuClose = GameObject.Find("btnPopupMenuClose");
		this.btnPopupMenuMusicOff = GameObject.Find("btnPopupMenuMusicOff");
		this.btnPopupMenuMusicOn = GameObject.Find("btnPopupMenuMusicOn");
		this.btnPopupMenuSoundOff = GameObject.Find("btnPopupMenuSoundOff");
		this.btnPopupMenuSoundOn = GameObject.Find("btnPopupMenuSoundOn");
		// Exactly one button of each music and sound pair is visible, matching the current mute
		// flag.
		this.btnPopupMenuMusicOn.SetActive(!this.audioManager.MusicMute);
		this.btnPopupMenuMusicOff.SetActive(this.audioManager.MusicMute);
		this.btnPopupMenuSoundOn.SetActive(!this.audioManager.SfxMute);
		this.btnPopupMenuSoundOff.SetActive(this.audioManager.SfxMute);
		// Also passed to MissionGUIManager in Awake, and disabled by OnSaveMeSkipClicked.
		this.btnPopupMenuHome = GameObject.Find("btnPopupMenuHome").GetComponent<UIButton>();
		this.btnPopupMenuRestart = GameObject.Find("btnPopupMenuRestart").GetComponent<UIButton>();
		// Found and cached before it is hidden, since Find cannot reach inactive objects.
		this.lblPopupMenuHighScore = GameObject.Find("lblPopupMenuHighScore");
		this.lblPopupMenuHighScoreTrans = this.lblPopupMenuHighScore.transform;
		this.lblPopupMenuHighScore.SetActive(false);
		// Hidden until OnGameOver offers a resurrection.
		this.panelSaveMeObj = GameObject.Find("panelSaveMe");
		this.panelSaveMe = this.panelSaveMeObj.GetComponent<MenuPopupTweener>();
		this.btnSaveMe = GameObject.Find("btnSaveMe").GetComponent<UIButton>();
		this.btnSaveMeForFreeObj = GameObject.Find("btnSaveMeForFree");
		this.btnSaveMeForFree = this.btnSaveMeForFreeObj.GetComponent<UIButton>();
		this.btnSaveMeSkip = GameObject.Find("btnSaveMeSkip").GetComponent<UIButton>();
		this.progSaveMe = GameObject.Find("progSaveMe").GetComponent<UISprite>();
		this.lblSaveMeGemValue = GameObject.Find("lblSaveMeGemValue").GetComponent<UILabel>();
		this.lblSaveMeLeftValue = GameObject.Find("lblSaveMeLeftValue").GetComponent<UILabel>();
		this.panelSaveMeObj.SetActive(false);
		this.btnInGameDoubleCoins = GameObject.Find("btnInGameDoubleCoins").GetComponent<MenuPopupTweener>();
		this.btnInGameHeadStart = GameObject.Find("btnInGameHeadStart").GetComponent<MenuPopupTweener>();
		this.btnInGameScoreBooster = GameObject.Find("btnInGameScoreBooster").GetComponent<MenuPopupTweener>();
		this.btnInGameNoPowerDown = GameObject.Find("btnInGameNoPowerDown").GetComponent<MenuPopupTweener>();
		this.btnInGameRepair = GameObject.Find("btnInGameRepair").GetComponent<MenuPopupTweener>();
		this.labelValueRepair = GameObject.Find("labelValueRepair").GetComponent<UILabel>();
		this.panelInGameLeft = GameObject.Find("panelInGameLeft").GetComponent<MenuItemTweener>();
		this.panelInGameRight = GameObject.Find("panelInGameRight").GetComponent<MenuItemTweener>();
		this.lblInGameScore = GameObject.Find("lblInGameScore").GetComponent<UILabel>();
		this.lblInGameCoin = GameObject.Find("lblInGameCoin").GetComponent<UILabel>();
		this.lblInGameGem = GameObject.Find("lblInGameGem").GetComponent<UILabel>();
		this.imgInGameScoreBack = GameObject.Find("imgInGameScoreBack").GetComponent<UISprite>();
		this.imgInGameCoinBack = GameObject.Find("imgInGameCoinBack").GetComponent<UISprite>();
		this.imgInGameGemBack = GameObject.Find("imgInGameGemBack").GetComponent<UISprite>();
		this.lblFuelWarningObj = GameObject.Find("lblFuelWarning");
		this.lblFuelWarning = this.lblFuelWarningObj.GetComponent<UILabel>();
		this.lblFuelWarningObj.SetActive(false);
		this.lblInGameCoinMultiplier = GameObject.Find("lblInGameCoinMultiplier").GetComponent<UILabel>();
		// Empty until the start power-up window shows a multiplier of 2X or 4X.
		this.lblInGameCoinMultiplier.text = string.Empty;
		this.imgInGameScoreBoost = GameObject.Find("imgInGameScoreBoost");
		this.imgInGameScoreBoost.SetActive(false);
		this.imgInGameScoreDouble = GameObject.Find("imgInGameScoreDouble");
		this.imgInGameScoreDouble.SetActive(false);
		this.imgInGameScoreHalf = GameObject.Find("imgInGameScoreHalf");
		this.imgInGameScoreHalf.SetActive(false);
		this.panelTargetScore = GameObject.Find("panelTargetScore");
		this.panelTargetScoreTrans = this.panelTargetScore.transform;
		this.lblTargetScoreName = GameObject.Find("lblTargetScoreName").GetComponent<UILabel>();
		this.lblTargetScoreValue = GameObject.Find("lblTargetScoreValue").GetComponent<UILabel>();
		this.imgTargetScoreAvatar = GameObject.Find("imgTargetScoreAvatar").GetComponent<UITexture>();
		// Parked to the right at 2.4 times the NGUI right edge, at y -70, and hidden.
		this.panelTargetScoreTrans.localPosition = new Vector3(Globals.screenManager.nguiScreenRight * 2.4f, -70f, 0f);
		this.panelTargetScore.SetActive(false);
		this.lblHighScoreObj = GameObject.Find("lblHighScore");
		this.lblHighScoreTrans = this.lblHighScoreObj.transform;
		this.lblHighScore = this.lblHighScoreObj.GetComponent<UILabel>();
		this.lblHighScoreObj.SetActive(false);
		this.showHighScore = false;
		this.shownHighScore = false;
	}

	private void AwakeStats()
	{
		this.lblPopupMenuScoreValue = GameObject.Find("lblPopupMenuScoreValue").GetComponent<UILabel>();
		this.lblPopupMenuDistanceValue = GameObject.Find("lblPopupMenuDistanceValue").GetComponent<UILabel>();
		this.lblPopupMenuCoinsValue = GameObject.Find("lblPopupMenuCoinsValue").GetComponent<UILabel>();
		this.lblPopupMenuMultiplierValue = GameObject.Find("lblPopupMenuMultiplierValue").GetComponent<UILabel>();
	}

	private void AwakePanels()
	{
		this.panelPopupMenuObj = GameObject.Find("panelPopupMenu");
		this.panelPopupMenu = this.panelPopupMenuObj.GetComponent<MenuPopupTweener>();
		this.panelShaker = GameObject.Find("Panel").GetComponent<PanelShaker>();
		this.panelPopupMenuInnerTrans = GameObject.Find("panelPopupMenuInner").transform;
		// The popup's inner content starts 50 units below the panel centre.
		this.panelPopupMenuInnerTrans.localPosition = new Vector3(0f, -50f, 0f);
	}

	/// <summary>
	/// Only sets the fade target; Update moves the alpha there over time.
	/// </summary>
	private void ActivateTransparentBackground()
	{
		this.isTransparentBackgroundActive = true;
	}

	private void DeactivateTransparentBackground()
	{
		this.isTransparentBackgroundActive = false;
	}

	/// <summary>
	/// Jumps straight to full overlay alpha 0.8 and shows the panel, skipping the fade.
	/// </summary>
	public void ForceActivateTransparentBackground()
	{
		this.isTransparentBackgroundActive = true;
		Color color = this.transparentBackgroundScript.color;
		color.a = 0.8f;
		this.transparentBackgroundScript.color = color;
		this.panelTransparency.SetActive(true);
	}

	/// <summary>
	/// Jumps straight to a hidden overlay, skipping the fade.
	/// </summary>
	public void ForceDeactivateTransparentBackground()
	{
		this.isTransparentBackgroundActive = false;
		Color color = this.transparentBackgroundScript.color;
		color.a = 0f;
		this.transparentBackgroundScript.color = color;
		this.panelTransparency.SetActive(false);
	}

	/// <summary>
	/// Resets the shared clock so the popup's buttons become Ready 0.75 s plus delay after this
	/// call; the panel is switched on here and switched off again by UpdateGarbageCollector after a
	/// close.
	/// </summary>
	private void ActivatePopupMenu(float delay)
	{
		this.panelPopupMenuObj.SetActive(true);
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		this.panelPopupMenu.MoveIn(false, false);
		TPAdmobManager.ShowTopBanner(false);
	}

	/// <summary>
	/// Resetting garbageCollectorTimer keeps the panel active for 2 s so its move-out can play
	/// before UpdateGarbageCollector hides it.
	/// </summary>
	private void DeactivatePopupMenu(float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		this.garbageCollectorTimer = 0f;
		this.panelPopupMenu.MoveOut(false);
		TPAdmobManager.HideBanner();
		base.StartCoroutine(this.HideBannerLater());
	}

	private void UpdatePopupMenuLabels()
	{
		// Fills the popup's score, distance, coins and "NX" multiplier from the current run.
		this.lblPopupMenuScoreValue.text = string.Format("{0:#,###0}", (int)Globals.gameStats.score);
		this.lblPopupMenuDistanceValue.text = LanguageHelper.GetDistanceText(Globals.gameStats.flyDistance);
		this.lblPopupMenuCoinsValue.text = string.Format("{0:#,###0}", Globals.gameStats.pickedCoin);
		this.lblPopupMenuMultiplierValue.text = Globals.playerStats.scoreMultiplier.ToString() + "X";
	}

	/// <summary>
	/// iTween invokes this and the two handlers below by their string names, so renaming them
	/// silently breaks the high-score animation.
	/// </summary>
	private void OnHighScoreMoveInStart()
	{
		this.lblPopupMenuHighScoreTrans.localPosition += new Vector3(2f * Globals.screenManager.nguiScreenRight, 0f, 0f);
		this.audioManager.HighScorePlay();
		this.lblPopupMenuHighScore.SetActive(true);
	}

	private void OnHighScoreMoveInUpdate(Vector3 val)
	{
		this.lblPopupMenuHighScoreTrans.localPosition = val;
	}

	private void OnHighScoreMoveInComplete()
	{
		// When the slide ends, sparkles burst at the label, the popup score turns green, and the
		// panel shakes with sounds.
		this.sparklesTrans.position = this.lblPopupMenuHighScoreTrans.position;
		this.sparkles.Play();
		this.lblPopupMenuScoreValue.color = Color.green;
		this.audioManager.HitPlay();
		this.audioManager.ExplosionPlay();
		this.panelShaker.Shake();
	}

	/// <summary>
	/// Resuming goes through the countdown in ReturnToGame rather than straight back to play.
	/// </summary>
	public void OnPopupMenuCloseClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		MenuGlobals.menuAnimationTimer = 0f;
		this.DeactivateTransparentBackground();
		this.DeactivatePopupMenu(0f);
		this.ReturnToGame();
	}

	/// <summary>
	/// The "On" button is visible while music plays; clicking it mutes the music and swaps in the
	/// "Off" button. The sound pair below works the same way.
	/// </summary>
	public void OnPopupMenuMusicOnClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		this.btnPopupMenuMusicOn.SetActive(false);
		this.btnPopupMenuMusicOff.SetActive(true);
		this.audioManager.MusicMute = true;
	}

	public void OnPopupMenuMusicOffClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		this.btnPopupMenuMusicOn.SetActive(true);
		this.btnPopupMenuMusicOff.SetActive(false);
		this.audioManager.MusicMute = false;
	}

	public void OnPopupMenuSoundOnClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		this.btnPopupMenuSoundOn.SetActive(false);
		this.btnPopupMenuSoundOff.SetActive(true);
		this.audioManager.SfxMute = true;
	}

	public void OnPopupMenuSoundOffClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		this.btnPopupMenuSoundOn.SetActive(true);
		this.btnPopupMenuSoundOff.SetActive(false);
		this.audioManager.SfxMute = false;
	}

	public void OnPopupMenuHomeClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		// Writes the truncated in-run armor back to the plane prefs before saving, so damage
		// carries over to the menu.
		MenuGlobals.menuAnimationTimer = 0f;
		this.airplanePrefs[Globals.selectedPlane.index].currentArmor = (int)Globals.selectedPlane.currentArmor;
		SaveManager.SavePlaneStats(Globals.selectedPlane.index);
		SaveManager.SaveSettings();
		SaveManager.SaveActiveMissions();
		SaveManager.SavePlayerStats();
		SaveManager.SaveAllGameData();
		// The state is set to Over and the game is reset and resumed before loading the menu
		// scene, so the pause does not carry over.
		Globals.gameState = GameState.Over;
		Globals.ResetGame();
		Utility.ResumeGame();
		this.audioManager.StopAll(true, true);
		this.DeactivateTransparentBackground();
		Utility.LoadScene("menuScene", false);
	}

	public void OnPopupMenuRestartClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		// Same persistence as Home, but without SaveSettings, and the run restarts in place
		// through Utility.StartGame.
		MenuGlobals.menuAnimationTimer = 0f;
		this.audioManager.StopAll(true, true);
		this.DeactivateTransparentBackground();
		this.DeactivatePopupMenu(0f);
		this.airplanePrefs[Globals.selectedPlane.index].currentArmor = (int)Globals.selectedPlane.currentArmor;
		SaveManager.SavePlaneStats(Globals.selectedPlane.index);
		SaveManager.SaveActiveMissions();
		SaveManager.SavePlayerStats();
		SaveManager.SaveAllGameData();
		Utility.StartGame();
	}

	public void OnPauseClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		// Pausing is allowed only from Playing, so a countdown or game over is not interrupted.
		if (Globals.gameState != GameState.Playing)
		{
			return;
		}
		Globals.gameState = GameState.Paused;
		// The level, popup and mission labels are refreshed before the popup slides in.
		this.missionGUIManager.UpdateLevelPanel();
		this.UpdatePopupMenuLabels();
		this.missionGUIManager.UpdateActiveMissions();
		Utility.PauseGame();
		this.audioManager.StopAll(true, false);
		this.ActivateTransparentBackground();
		this.ActivatePopupMenu(0f);
	}

	public void OnGameOver()
	{
		this.ActivateTransparentBackground();
		// The number of resurrections per run is upgrade count + 1: with no upgrades one save-me
		// is offered, with 2 upgrades three. The price depends on how many have already been used.
		if (Globals.gameStats.usedSaveMeCount < Globals.playerStats.saveMeUpgradeCount + 1)
		{
			this.panelSaveMeObj.SetActive(true);
			int saveMePrice = Utility.CalculateSaveMePrice(Globals.gameStats.usedSaveMeCount);
			this.lblSaveMeGemValue.text = saveMePrice.ToString();
			this.lblSaveMeLeftValue.text = LanguageHelper.GetSaveMeLeftValueText(Globals.playerStats.totalGems);
			MenuGlobals.menuAnimationTimer = 0f;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			this.panelSaveMe.MoveIn(false, false);
			this.btnSaveMeForFree.isEnabled = true;
			this.btnSaveMe.isEnabled = true;
			this.btnSaveMeSkip.isEnabled = true;
			// The free video option appears only for the first save-me of a run and only if an ad
			// is ready.
			if (Globals.gameStats.usedSaveMeCount == 0 && TPVideoManager.IsAdAvailable())
			{
				this.btnSaveMeForFreeObj.SetActive(true);
			}
			else
			{
				this.btnSaveMeForFreeObj.SetActive(false);
			}
			// The bar drains from 1 to 0 over 3 s. Real time is used when timeScale is 0.9 or
			// lower at creation, so the countdown runs even in a slowed or paused game.
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				1f,
				"to",
				0f,
				"time",
				3f,
				"delay",
				0f,
				"ignoretimescale",
				Time.timeScale <= 0.9f,
				"easetype",
				iTween.EaseType.linear,
				"onupdate",
				"OnUpdateSaveMeProgress",
				"oncomplete",
				"OnCompleteSaveMeProgress"
			}));
		}
		else
		{
			// With no save-me left, the game-over popup opens after 2 s.
			this.ShowGameOverPanel(2f);
		}
	}

	private void OnUpdateSaveMeProgress(float val)
	{
		this.progSaveMe.fillAmount = val;
		// In the last 0.3 s (value below 0.1) all three buttons are disabled, so no choice can
		// land as the countdown ends.
		if (val < 0.1f)
		{
			this.btnSaveMeSkip.isEnabled = false;
			this.btnSaveMeForFree.isEnabled = false;
			this.btnSaveMe.isEnabled = false;
		}
	}

	private void OnCompleteSaveMeProgress()
	{
		// The countdown keeps running after any click, so this flag decides whether its end still
		// closes the offer and shows game over, or only clears the flag for the next game over.
		if (!this.saveMeClicked)
		{
			MenuGlobals.menuAnimationTimer = 0f;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			this.panelSaveMe.MoveOut(false);
			this.ShowGameOverPanel(0.5f);
		}
		else
		{
			this.saveMeClicked = false;
		}
	}

	public void OnSaveMeSkipClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		// Marking the click stops the still-running countdown from opening the game-over panel a
		// second time.
		this.saveMeClicked = true;
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		this.panelSaveMe.MoveOut(false);
		// Disabling Home keeps Escape from leaving the scene while the game-over panel animates
		// in.
		this.btnPopupMenuHome.isEnabled = false;
		this.ShowGameOverPanel(0.5f);
	}

	public void OnSaveMeClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		this.btnSaveMeForFree.isEnabled = false;
		this.btnSaveMe.isEnabled = false;
		this.saveMeClicked = true;
		// The price is recomputed from the resurrections already used, matching what OnGameOver
		// displayed.
		int saveMePrice = Utility.CalculateSaveMePrice(Globals.gameStats.usedSaveMeCount);
		if (Globals.playerStats.totalGems >= saveMePrice)
		{
			this.SaveAndResumeGame(saveMePrice);
		}
		else
		{
			// Without enough gems the countdown may still end the run; the gem popup receives this
			// component and method name so it can call back after a purchase.
			this.saveMeClicked = false;
			this.popupIAPManager.HandleGemPopup(saveMePrice, base.gameObject, "InGameMenuManager", "OnSaveMeClicked");
		}
	}

	public void OnSaveMeForFreeClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		this.btnSaveMeForFree.isEnabled = false;
		this.btnSaveMe.isEnabled = false;
		// The game stays paused while the ad plays, and the location tag lets OnVideoCompleted
		// ignore completions from other ad placements.
		Utility.PauseGame();
		TPVideoManager.videoCompleted += new VideoCompleteHandler(this.OnVideoCompleted);
		this.videoCompleteEventRegistered = true;
		Globals.videoAdLocation = VideoAdLocation.Resurrection;
		TPVideoManager.DisplayAd();
	}

	private void OnVideoCompleted()
	{
		// Ignores video completions from other ad placements.
		if (Globals.videoAdLocation != VideoAdLocation.Resurrection)
		{
			return;
		}
		Utility.ResumeGame();
		// A fully watched video resurrects for free once per scene; an unfinished one clears
		// saveMeClicked so the countdown can still end the run.
		if (TPVideoManager.HasWatchedCompletely() && this.isVideoAwardPermitted)
		{
			this.saveMeClicked = true;
			this.isVideoAwardPermitted = false;
			this.SaveAndResumeGame(0);
		}
		else if (this.isVideoAwardPermitted)
		{
			this.saveMeClicked = false;
		}
	}

	private void SaveAndResumeGame(int saveMePrice)
	{
		// Gems are deducted here with no balance check, so callers check first; the free video
		// path passes 0.
		Globals.playerStats.lifetimeResurrected++;
		Globals.gameStats.usedSaveMeCount++;
		Globals.gameStats.isNewlyReseted = true;
		Globals.playerStats.totalGems -= saveMePrice;
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		this.panelSaveMe.MoveOut(false);
		this.DeactivateTransparentBackground();
		// The plane respawns at the current terrain entry point, 10 units up, facing the entry
		// direction.
		Vector3 currentTerrainEnterPosition = this.landscapeManager.currentTerrainEnterPosition;
		currentTerrainEnterPosition.y = 10f;
		Vector3 currentTerrainEnterDirection = this.landscapeManager.currentTerrainEnterDirection;
		// The plane object spawned in Awake is found by the tag "Plane" plus its index, so its
		// prefab must carry that tag.
		GameObject planeObj = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);
		PlaneMover planeMover = planeObj.GetComponent<PlaneMover>();
		// Clears steering, speed and reset timers on the mover so the plane restarts from a
		// neutral flight state.
		planeMover.startPositon = currentTerrainEnterPosition;
		planeMover.lookDirection = currentTerrainEnterDirection;
		planeMover.strafeDist = 0f;
		planeMover.elevateDist = 0f;
		planeMover.rollRot = 0f;
		planeMover.pitchRot = 0f;
		planeMover.horizontalMoveDirection = HorizontalMoveDirection.None;
		planeMover.turnPointPassed = false;
		planeMover.speed = planeMover.trivialSpeed;
		planeMover.startElevateDist = 10f;
		planeMover.resetTimer = 0f;
		planeMover.resetBlinkTimer = 0f;
		FollowCamera followCamera = planeObj.GetComponent<FollowCamera>();
		// Set to -1 before the plane is moved.
		followCamera.currentFollowDistance = -1f;
		planeObj.transform.position = currentTerrainEnterPosition;
		planeObj.transform.rotation = Quaternion.LookRotation(currentTerrainEnterDirection);
		// Health and fuel are refilled, side damage is cleared, and any shield is removed.
		Globals.selectedPlane.currentHealth = Globals.selectedPlane.maxHealth;
		Globals.selectedPlane.damageLeft = 0f;
		Globals.selectedPlane.damageRight = 0f;
		Globals.selectedPlane.currentFuel = Globals.selectedPlane.maxFuel;
		Globals.selectedPlane.isAlive = true;
		Globals.selectedPlane.shieldMode = ShieldMode.NoShield;
		// Armor bonus shrinks as armor rises. At max 100: 25 gains 16.7, 40 gains 11.1, 70 gains
		// 8.3, and 98 is capped at 100. Only the top tier can pass the maximum, so only it is
		// clamped.
		float armorRatio = Globals.selectedPlane.currentArmor / Globals.selectedPlane.maxArmor;
		if (armorRatio < 0.3f)
		{
			Globals.selectedPlane.currentArmor += Globals.selectedPlane.maxArmor / 6f;
		}
		else if (armorRatio < 0.5f)
		{
			Globals.selectedPlane.currentArmor += Globals.selectedPlane.maxArmor / 9f;
		}
		else if (armorRatio < 0.8f)
		{
			Globals.selectedPlane.currentArmor += Globals.selectedPlane.maxArmor / 12f;
		}
		else
		{
			Globals.selectedPlane.currentArmor = Mathf.Min(Globals.selectedPlane.maxArmor, Globals.selectedPlane.currentArmor + Globals.selectedPlane.maxArmor / 20f);
		}
		Globals.gameState = GameState.Playing;
		this.inGameMissionController.HandleResurrectionUse();
		// Starts the 2 s wait before UpdateGarbageCollector hides the save-me panel.
		this.garbageCollectorTimer = 0f;
		this.panelSaveMeToBeDeactivated = true;
	}

	private void ShowGameOverPanel(float delay)
	{
		// Records the finished run in lifetime stats, posts the truncated score, and schedules the
		// ad popup 1 s later in scaled time.
		Globals.playerStats.lifetimePlayCount++;
		Globals.playerStats.lifetimePlayTime += (int)Globals.gameStats.elapsedTime;
		TPGameServicesManager.PostScore((int)Globals.gameStats.score);
		TPGameServicesManager.PostAchievement((int)Globals.gameStats.score);
		base.StartCoroutine(this.ShowPopupAdLater());
		this.audioManager.InGameMusicStop();
		this.audioManager.AirplaneStop();
		this.audioManager.FireSetIntensity(0.2f);
		this.audioManager.AlarmStop();
		this.audioManager.TurretStop();
		this.audioManager.BoatStop();
		this.audioManager.HelicopterLoopStop();
		this.UpdatePopupMenuLabels();
		this.missionGUIManager.UpdateActiveMissions();
		// Without its close button, the game-over popup cannot return to play.
		this.btnPopupMenuClose.SetActive(false);
		this.ActivatePopupMenu(delay);
		// Delays chain 1 s apart. From a skip (0.5), the popup starts at 0.5, a new best slides in
		// at 1.5, and missions follow at 2.5; without a new best, missions start at 1.5.
		delay += 1f;
		if ((int)Globals.gameStats.score > Globals.playerStats.localMaxScore)
		{
			// The stored best is raised before the tween, so the flash fires only when the run
			// beats the old value.
			Globals.playerStats.localMaxScore = (int)Globals.gameStats.score;
			MenuGlobals.menuButtonGlobalDelay = delay;
			// The label slides in from 2 screen-widths right, over menuButtonMoveInTime / 2.5,
			// with the start, update and complete handlers above.
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				this.lblPopupMenuHighScoreTrans.localPosition + new Vector3(2f * Globals.screenManager.nguiScreenRight, 0f, 0f),
				"to",
				this.lblPopupMenuHighScoreTrans.localPosition,
				"delay",
				MenuGlobals.menuButtonGlobalDelay,
				"time",
				MenuGlobals.menuButtonMoveInTime / 2.5f,
				"ignoretimescale",
				Time.timeScale <= 0.9f,
				"easetype",
				iTween.EaseType.easeInQuad,
				"onstart",
				"OnHighScoreMoveInStart",
				"onupdate",
				"OnHighScoreMoveInUpdate",
				"oncomplete",
				"OnHighScoreMoveInComplete"
			}));
			delay += 1f;
		}
		bool showVideoOffer = false;
		if (!Globals.playerStats.hasPermanentRemoveAds && Globals.gamesPlayed != 0 && Globals.gamesPlayed % 3 == 0 && TPVideoManager.IsAdAvailable())
		{
			showVideoOffer = true;
		}
		this.missionGUIManager.HandleCompletedMissions(delay, showVideoOffer);
		SaveManager.SaveActiveMissions();
		SaveManager.SavePlayerStats();
		// The truncated armor is written back to the prefs before the plane stats are saved.
		this.airplanePrefs[Globals.selectedPlane.index].currentArmor = (int)Globals.selectedPlane.currentArmor;
		SaveManager.SavePlaneStats(Globals.selectedPlane.index);
	}

	private IEnumerator ShowPopupAdLater()
	{
		yield return new WaitForSeconds(1f);
		PopupAddManager.ShowPopupAd(PopupAddType.InGameAd);
	}

	public void OnNoPowerDownClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		// Each power-up can be bought once per run. The costs are 200 coins here, 500 coins for
		// head start, 1 gem for double coins and 2 gems for score booster.
		if (Globals.gameStats.startedWithNoPowerDown)
		{
			return;
		}
		if (Globals.playerStats.totalCoins >= 200)
		{
			this.inGameMissionController.HandleCoinsSpent(200);
			Globals.playerStats.totalCoins -= 200;
			Globals.gameStats.startedWithNoPowerDown = true;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			// Each purchase extends the offer by 0.35 s and slides its own button out at once.
			this.startPowerUpTargetTimer += 0.35f;
			this.btnInGameNoPowerDown.MoveOut(false);
			this.audioManager.BuyPlay();
		}
		else
		{
			// Short of coins, the coin popup is given this method's name so it can call back after
			// a purchase.
			this.popupIAPManager.HandleCoinPopup(200, base.gameObject, "InGameMenuManager", "OnNoPowerDownClicked");
		}
	}

	public void OnHeadStartClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		if (Globals.gameStats.startedWithHeadStart)
		{
			return;
		}
		if (Globals.playerStats.totalCoins >= 500)
		{
			this.inGameMissionController.HandleCoinsSpent(500);
			Globals.playerStats.totalCoins -= 500;
			Globals.gameStats.startedWithHeadStart = true;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			this.startPowerUpTargetTimer += 0.35f;
			this.btnInGameHeadStart.MoveOut(false);
			this.audioManager.BuyPlay();
		}
		else
		{
			this.popupIAPManager.HandleCoinPopup(500, base.gameObject, "InGameMenuManager", "OnHeadStartClicked");
		}
	}

	public void OnDoubleCoinsClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		if (Globals.gameStats.startedWithDoubleCoins)
		{
			return;
		}
		// Gem purchases are not reported to the mission controller, unlike the coin-priced ones.
		if (Globals.playerStats.totalGems >= 1)
		{
			Globals.playerStats.totalGems--;
			Globals.gameStats.startedWithDoubleCoins = true;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			this.startPowerUpTargetTimer += 0.35f;
			this.btnInGameDoubleCoins.MoveOut(false);
			this.audioManager.BuyPlay();
		}
		else
		{
			this.popupIAPManager.HandleGemPopup(1, base.gameObject, "InGameMenuManager", "OnDoubleCoinsClicked");
		}
	}

	public void OnScoreBoosterClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		if (Globals.gameStats.startedWithScoreBooster)
		{
			return;
		}
		if (Globals.playerStats.totalGems >= 2)
		{
			Globals.playerStats.totalGems -= 2;
			Globals.gameStats.startedWithScoreBooster = true;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			this.startPowerUpTargetTimer += 0.35f;
			this.btnInGameScoreBooster.MoveOut(false);
			this.audioManager.BuyPlay();
		}
		else
		{
			this.popupIAPManager.HandleGemPopup(2, base.gameObject, "InGameMenuManager", "OnScoreBoosterClicked");
		}
	}

	public void OnRepairClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		// Only valid while the repair button is on offer and not yet bought.
		if (!this.repairButtonShouldMoveOut)
		{
			return;
		}
		// The cost is recomputed from current armor rather than reusing the value shown at Start.
		int repairCost = Utility.CalculateRepairCost((int)Globals.selectedPlane.currentArmor, (int)Globals.selectedPlane.maxArmor);
		if (Globals.playerStats.totalCoins >= repairCost)
		{
			this.inGameMissionController.HandleRepair();
			this.inGameMissionController.HandleCoinsSpent(repairCost);
			Globals.playerStats.totalCoins -= repairCost;
			// Armor is restored to full and written to the prefs at once, and the flag is cleared
			// so Update will not slide the button out again.
			Globals.selectedPlane.currentArmor = Globals.selectedPlane.maxArmor;
			this.airplanePrefs[Globals.selectedPlane.index].currentArmor = (int)Globals.selectedPlane.currentArmor;
			this.repairButtonShouldMoveOut = false;
			MenuGlobals.menuButtonGlobalDelay = 0f;
			this.startPowerUpTargetTimer += 0.35f;
			this.btnInGameRepair.MoveOut(false);
			this.audioManager.RepairPlay();
		}
		else
		{
			this.popupIAPManager.HandleCoinPopup(repairCost, base.gameObject, "InGameMenuManager", "OnRepairClicked");
		}
	}

	private void ReturnToGame()
	{
		// The Countdown state lasts until OnCompleteCountdown1 switches to Playing.
		Globals.gameState = GameState.Countdown;
		this.lblCountdownLabel.text = "3";
		this.lblCountdownObj.SetActive(true);
		// Four tweens chain through their complete callbacks: "3" for 1 s, "2" and "1" for 0.6 s
		// each, then "Go" for 1.1 s. Callbacks are found by name, so the method names must stay as
		// they are.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			255f,
			"to",
			0f,
			"time",
			1f,
			"ignoretimescale",
			Time.timeScale <= 0.9f,
			"easetype",
			iTween.EaseType.easeInQuad,
			"onupdate",
			"OnUpdateCountdown3",
			"oncomplete",
			"OnCompleteCountdown3"
		}));
	}

	private void OnUpdateCountdown3(float val)
	{
		// val runs from 255 to 0: alpha val/255 fades from 1 to 0 while the scale (355 − val)/100
		// grows from 1.0 to 3.55.
		this.lblCountdownLabel.text = "3";
		Color color = this.lblCountdownLabel.color;
		color.a = val / 255f;
		this.lblCountdownLabel.color = color;
		this.lblCountdownObj.transform.localScale = new Vector3((355f - val) / 100f, (355f - val) / 100f, 1f);
	}

	private void OnUpdateCountdown2(float val)
	{
		this.lblCountdownLabel.text = "2";
		Color color = this.lblCountdownLabel.color;
		color.a = val / 255f;
		this.lblCountdownLabel.color = color;
		this.lblCountdownObj.transform.localScale = new Vector3((355f - val) / 100f, (355f - val) / 100f, 1f);
	}

	private void OnUpdateCountdown1(float val)
	{
		this.lblCountdownLabel.text = "1";
		Color color = this.lblCountdownLabel.color;
		color.a = val / 255f;
		this.lblCountdownLabel.color = color;
		this.lblCountdownObj.transform.localScale = new Vector3((355f - val) / 100f, (355f - val) / 100f, 1f);
	}

	private void OnUpdateCountdownGo(float val)
	{
		this.lblCountdownLabel.text = Localization.Localize("GoBig", false);
		Color color = this.lblCountdownLabel.color;
		color.a = val / 255f;
		this.lblCountdownLabel.color = color;
		this.lblCountdownObj.transform.localScale = new Vector3((355f - val) / 100f, (355f - val) / 100f, 1f);
	}

	private void OnCompleteCountdown3()
	{
		// Real time is chosen when timeScale is 0.9 or lower at creation, so the countdown can run
		// while the game is still paused.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			255f,
			"to",
			0f,
			"time",
			0.6f,
			"ignoretimescale",
			Time.timeScale <= 0.9f,
			"easetype",
			iTween.EaseType.easeInQuad,
			"onupdate",
			"OnUpdateCountdown2",
			"oncomplete",
			"OnCompleteCountdown2"
		}));
	}

	private void OnCompleteCountdown2()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			255f,
			"to",
			0f,
			"time",
			0.6f,
			"ignoretimescale",
			Time.timeScale <= 0.9f,
			"easetype",
			iTween.EaseType.easeInQuad,
			"onupdate",
			"OnUpdateCountdown1",
			"oncomplete",
			"OnCompleteCountdown1"
		}));
	}

	private void OnCompleteCountdown1()
	{
		// Play resumes at the start of "Go". Because timeScale is already 1, the "Go" tween below
		// runs in scaled time.
		Time.timeScale = 1f;
		Globals.gameState = GameState.Playing;
		this.audioManager.StartLoopSfx();
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			255f,
			"to",
			0f,
			"time",
			1.1f,
			"ignoretimescale",
			Time.timeScale <= 0.9f,
			"easetype",
			iTween.EaseType.easeInQuad,
			"onupdate",
			"OnUpdateCountdownGo",
			"oncomplete",
			"OnCompleteCountdownGo"
		}));
	}

	private void OnCompleteCountdownGo()
	{
		this.lblCountdownObj.SetActive(false);
	}

	private void OnApplicationPause(bool paused)
	{
		// Backgrounding the app during live play opens the pause menu, unless a message box is
		// already open.
		if (paused && Globals.selectedPlane.isAlive && Globals.gameState == GameState.Playing && !this.oldMessageBoxActive)
		{
			this.OnPauseClicked();
		}
	}

	/// <summary>
	/// Credits a finished consumable purchase. Coin packs go to coins and gem packs to gems, and
	/// both also count toward the lifetime totals. The three larger packs pay out more while the
	/// matching discount campaign runs: pack 3 pays 250000 coins (or 250 gems) normally and 315000
	/// (or 315) under DiscountSet3. A product id that matches none of the branches keeps isCoinPack true
	/// and amount at 0, so it credits 0 coins.
	/// </summary>
	private void OnPurchaseConsumableSuccess(string productId)
	{
		int coin3xValue = (!Globals.hasDiscountCampaign || Globals.discountCampaignType != DiscountCampaignType.DiscountSet3) ? 250000 : 315000;
		int coin4xValue = (!Globals.hasDiscountCampaign || Globals.discountCampaignType != DiscountCampaignType.DiscountSet4) ? 700000 : 875000;
		int coin5xValue = (!Globals.hasDiscountCampaign || Globals.discountCampaignType != DiscountCampaignType.DiscountSet5) ? 1800000 : 2250000;
		int gem3xValue = (!Globals.hasDiscountCampaign || Globals.discountCampaignType != DiscountCampaignType.DiscountSet3) ? 250 : 315;
		int gem4xValue = (!Globals.hasDiscountCampaign || Globals.discountCampaignType != DiscountCampaignType.DiscountSet4) ? 700 : 875;
		int gem5xValue = (!Globals.hasDiscountCampaign || Globals.discountCampaignType != DiscountCampaignType.DiscountSet5) ? 1800 : 2250;
		bool isCoinPack = true;
		int amount = 0;
		if (productId == TPIAPManager.coin1xStr)
		{
			isCoinPack = true;
			amount = 20000;
		}
		else if (productId == TPIAPManager.coin2xStr)
		{
			isCoinPack = true;
			amount = 60000;
		}
		else if (productId == TPIAPManager.coin3xStr)
		{
			isCoinPack = true;
			amount = coin3xValue;
		}
		else if (productId == TPIAPManager.coin4xStr)
		{
			isCoinPack = true;
			amount = coin4xValue;
		}
		else if (productId == TPIAPManager.coin5xStr)
		{
			isCoinPack = true;
			amount = coin5xValue;
		}
		else if (productId == TPIAPManager.gem1xStr)
		{
			isCoinPack = false;
			amount = 20;
		}
		else if (productId == TPIAPManager.gem2xStr)
		{
			isCoinPack = false;
			amount = 60;
		}
		else if (productId == TPIAPManager.gem3xStr)
		{
			isCoinPack = false;
			amount = gem3xValue;
		}
		else if (productId == TPIAPManager.gem4xStr)
		{
			isCoinPack = false;
			amount = gem4xValue;
		}
		else if (productId == TPIAPManager.gem5xStr)
		{
			isCoinPack = false;
			amount = gem5xValue;
		}
		if (isCoinPack)
		{
			Globals.playerStats.totalCoins += amount;
			Globals.playerStats.lifetimeCoins += amount;
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			// The already open message box is updated in place with the result and made closable,
			// which lets the Escape handler close it.
			this.messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseCoinsText(amount));
			this.messageBoxManager.SetOKButtonActive(true);
			this.messageBoxManager.SetCanBeClosed(true);
		}
		else
		{
			Globals.playerStats.totalGems += amount;
			Globals.playerStats.lifetimeGems += amount;
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			this.messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseGemsText(amount));
			this.messageBoxManager.SetOKButtonActive(true);
			this.messageBoxManager.SetCanBeClosed(true);
		}
		// Buying while dead on the save-me screen stops the running countdown from ending the run
		// when it completes.
		if (!Globals.selectedPlane.isAlive)
		{
			this.saveMeClicked = true;
		}
	}

	private void OnPurchaseConsumableFail()
	{
		// The open message box shows the failure text and becomes closable.
		this.messageBoxManager.SetMessage(LanguageHelper.GetMessageBoxPurchaseFailText());
		this.messageBoxManager.SetOKButtonActive(true);
		this.messageBoxManager.SetCanBeClosed(true);
	}

	public void OnBossTutorialButtonClicked()
	{
		// Closes whichever boss tutorial panel was shown and resumes the game paused for it.
		this.panelBossTutorialLeft.SetActive(false);
		this.panelBossTutorialRight.SetActive(false);
		Utility.ResumeGame();
	}

	private IEnumerator HideBannerLater()
	{
		// WaitForSeconds counts scaled time, so the second HideBanner call waits 3 s of game time.
		yield return new WaitForSeconds(3f);
		TPAdmobManager.HideBanner();
	}
}
