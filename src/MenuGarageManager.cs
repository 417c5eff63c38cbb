/*
 * Runs the garage screen of the main menu. Awake finds every garage widget by its scene name.
 * FixedUpdate then redraws the selected plane's stat bars, upgrade prices, lock panel, coin and
 * gem totals and play button on every physics step, reading from the plane list and
 * Globals.playerStats. The click handlers switch tabs through ActivateGaragePanel, open the store,
 * missions and difficulty menus, and spend coins on upgrades, repairs and unlocks; each handler
 * saves through SaveManager after a purchase. In-app planes start a store purchase and are
 * unlocked only when TPIAPManager raises its success or restore event, which Start subscribes to
 * and OnDestroy removes. Timing and the active tab are shared with other managers through
 * MenuGlobals fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script manages the main menu garage.
/// </summary>

public class MenuGarageManager : MonoBehaviour
{
	// For particle system
	public GameObject sparklesPrefab;
	/// <summary>
	/// Spawned once in Awake from sparklesPrefab and handed to MissionGUIManager together with its
	/// transform; this class never plays it itself.
	/// </summary>
	private ParticleSystem	sparkles;
	private Transform		sparklesTrans;

	// Private variables
	private MenuItemTweener						panelGarageBottom;
	private MenuItemTweener						panelGarageBottomLeft;
	private MenuItemTweener						panelGarageBottomRight;
	private UIButton							btnGaragePlay;
	/// <summary>
	/// Each tab button is looked up twice on the same scene object: as a tweener here, to slide it
	/// in and out, and as a UIButton (the ...Btn fields), to enable or disable it.
	/// </summary>
	private MenuItemTweenerWithoutAnchor		btnGarageTabPlane;
	private MenuItemTweenerWithoutAnchor		btnGarageTabShop;
	private MenuItemTweenerWithoutAnchor		btnGarageTabFreeCoins;
	private MenuItemTweener						panelGarageMoney;
	private MenuItemTweener						panelHighScore;
	private UILabel								lblPlaneName;
	private UILabel								lblGarageCoin;
	private UILabel								lblGarageGem; 
	/// <summary>
	/// Background sprite behind the coin and gem labels; UpdateMoneyGUI widens it as the larger
	/// balance gains digits.
	/// </summary>
	private UISprite							bckGarageMoney;
	/// <summary>
	/// Content panels of the three tabs; ActivateGaragePanel slides out the current one before
	/// sliding in the requested one.
	/// </summary>
	private MenuItemTweenerWithoutAnchor		panelGarageTabPlane;
	private MenuItemTweenerWithoutAnchor		panelGarageTabShop;
	private MenuItemTweenerWithoutAnchor		panelGarageTabFreeCoins;

	private UIButton							btnGarageTabPlaneBtn;
	private UIButton							btnGarageTabShopBtn;
	private UIButton							btnGarageTabFreeCoinsBtn;
	private UILabel								lblPlaneHitPointValue;
	private UILabel								lblPlaneArmorValue;
	private UILabel								lblPlaneFuelValue;
	private UILabel								lblPlaneManeuverValue;
	private UILabel								lblPlaneDamageValue;
	/// <summary>
	/// The x scale of these progress objects shows a stat's maximum relative to maxBarValue, while
	/// the UISlider on the same object shows the current value within that maximum.
	/// </summary>
	private Transform							transPlaneHitPoint;
	private Transform							transPlaneArmor;
	private Transform							transPlaneFuel;
	private Transform							transPlaneManeuver;
	private Transform							transPlaneDamage;
	private UISlider							sldPlaneHitPoint;
	private UISlider							sldPlaneArmor;
	private UISlider							sldPlaneFuel;
	private UISlider							sldPlaneManeuver;
	private UISlider							sldPlaneDamage;
	private UILabel								lblPlaneHitPointCoin;
	private UILabel								lblPlaneArmorCoin;
	private UILabel								lblPlaneFuelCoin;
	private UILabel								lblPlaneManeuverCoin;
	private UILabel								lblPlaneDamageCoin;
	private UIButton							btnPlaneHitPoint;
	private UIButton							btnPlaneArmor;
	/// <summary>
	/// Shares a slot with btnPlaneArmor; UpdatePlanePanelRightPart keeps exactly one of the two
	/// active, with repair shown while the armor is damaged.
	/// </summary>
	private UIButton							btnPlaneRepair;
	private UIButton							btnPlaneFuel;
	private UIButton							btnPlaneManeuver;
	private UIButton							btnPlaneDamage;
	private GameObject							imgPlaneHitPointCoin;
	private GameObject							imgPlaneArmorCoin;
	private GameObject							imgPlaneFuelCoin;
	private GameObject							imgPlaneManeuverCoin;
	private GameObject							imgPlaneDamageCoin;
	/// <summary>
	/// Lock overlay for a locked plane; UpdateLockPanel switches its children between the coin
	/// price and the in-app price.
	/// </summary>
	private GameObject							panelPlaneLock;
	private GameObject							lblPlaneLockCoinIAPObj;
	private UILabel								lblPlaneLockCoinIAP;
	private GameObject							lblPlaneLockCoinObj;
	private UILabel								lblPlaneLockCoin;
	private GameObject							imgPlaneLockCoin;
	private UIButton							btnPlaneBuy;
	/// <summary>
	/// Text under the plane; its alpha is driven by the looping tween started in Awake.
	/// </summary>
	private UILabel								lblPlaneSwipe;

	private UIButton							btnMissionsClose;
	/// <summary>
	/// Missions popup; it is opened and closed by ActivateMissionsMenu and DeactivateMissionsMenu
	/// over the transparent background.
	/// </summary>
	private MenuPopupTweener					panelMissions;

	private MenuFreeCoinsManager				menuFreeCoinsManager;
	private MenuDifficultyManager				menuDifficultyManager;
	private MenuMissionController				menuMissionController;
	private MissionGUIManager					missionGUIManager;
	private AudioManager						audioManager;
	private MenuManager							menuManager;
	private MenuStoreManager					menuStoreManager;
	private PopupIAPManager						popupIAPManager;
	private MessageBoxManager					messageBoxManager;

	/// <summary>
	/// Per-plane settings taken from the AirplaneManager on "Main Manager". Every read indexes it
	/// with Globals.selectedPlane.index or a MenuGlobals.iap_Plane index, so those indices must be
	/// inside this list.
	/// </summary>
	private List<AirplanePrefs>					airplanePrefs;
	/// <summary>
	/// Bar x scale for a stat whose maximum equals maxBarValue. Example: maxArmor 275 gives 0.85 *
	/// 275 / 550 = 0.425. A maximum above 550 makes a bar wider than 0.85.
	/// </summary>
	private float								maxBarScale = 0.85f;
	private float								maxBarValue = 550.0f;
	/// <summary>
	/// Plane index for which the swipe label text was last set. The starting value of -1 matches no
	/// plane, so the first UpdatePlanePanel call on the plane tab always sets the text.
	/// </summary>
	private int									oldSelectedPlaneIndex = -1;

	/// <summary>
	/// Called on initialization. Finds GameObjects using Unity API.
	/// </summary>
	
	private void Awake () 
	{
		// These managers must sit on the same GameObject as this component; otherwise GetComponent
		// returns null and the first call on them throws.
		menuManager				= this.GetComponent<MenuManager>();
		menuStoreManager		= this.GetComponent<MenuStoreManager>();
		menuFreeCoinsManager	= this.GetComponent<MenuFreeCoinsManager>();
		menuDifficultyManager	= this.GetComponent<MenuDifficultyManager>();
		menuMissionController	= this.GetComponent<MenuMissionController>();
		missionGUIManager		= this.GetComponent<MissionGUIManager>();
		popupIAPManager			= this.GetComponent<PopupIAPManager>();
		messageBoxManager		= this.GetComponent<MessageBoxManager>();

		// Every lookup by name needs a scene object with exactly this name. GameObject.Find only
		// returns active objects, so each of them must be active when Awake runs.
		audioManager			= GameObject.Find("Audio Manager").GetComponent<AudioManager>();
		airplanePrefs			= GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs;

		
		panelGarageBottom			= GameObject.Find("panelGarageBottom").GetComponent<MenuItemTweener>();
		panelGarageBottomLeft		= GameObject.Find("panelGarageBottomLeft").GetComponent<MenuItemTweener>();
		panelGarageBottomRight		= GameObject.Find("panelGarageBottomRight").GetComponent<MenuItemTweener>();
		
		btnGaragePlay				= GameObject.Find("btnGaragePlay").GetComponent<UIButton>();
		btnGarageTabPlane			= GameObject.Find("btnGarageTabPlane").GetComponent<MenuItemTweenerWithoutAnchor>();
		btnGarageTabShop			= GameObject.Find("btnGarageTabShop").GetComponent<MenuItemTweenerWithoutAnchor>();
		btnGarageTabFreeCoins		= GameObject.Find("btnGarageTabFreeCoins").GetComponent<MenuItemTweenerWithoutAnchor>();
		
		panelGarageMoney			= GameObject.Find("panelGarageMoney").GetComponent<MenuItemTweener>();
		panelGarageTabPlane			= GameObject.Find("panelGarageTabPlane").GetComponent<MenuItemTweenerWithoutAnchor>();
		panelGarageTabShop			= GameObject.Find("panelGarageTabShop").GetComponent<MenuItemTweenerWithoutAnchor>();
		panelGarageTabFreeCoins		= GameObject.Find("panelGarageTabFreeCoins").GetComponent<MenuItemTweenerWithoutAnchor>();
		
		// These are the same objects as the tab tweeners above, read again for their UIButton so
		// the active tab can be disabled.
		btnGarageTabPlaneBtn		= GameObject.Find("btnGarageTabPlane").GetComponent<UIButton>();
		btnGarageTabShopBtn			= GameObject.Find("btnGarageTabShop").GetComponent<UIButton>();
		btnGarageTabFreeCoinsBtn	= GameObject.Find("btnGarageTabFreeCoins").GetComponent<UIButton>();

		lblGarageCoin				= GameObject.Find("lblGarageCoin").GetComponent<UILabel>();
		lblGarageGem				= GameObject.Find("lblGarageGem").GetComponent<UILabel>();
		bckGarageMoney				= GameObject.Find("bckGarageMoney").GetComponent<UISprite>();
		
		lblPlaneHitPointValue		= GameObject.Find("lblPlaneHitPointValue").GetComponent<UILabel>();
		lblPlaneArmorValue			= GameObject.Find("lblPlaneArmorValue").GetComponent<UILabel>();
		lblPlaneFuelValue			= GameObject.Find("lblPlaneFuelValue").GetComponent<UILabel>();
		lblPlaneManeuverValue		= GameObject.Find("lblPlaneManeuverValue").GetComponent<UILabel>();
		lblPlaneDamageValue			= GameObject.Find("lblPlaneDamageValue").GetComponent<UILabel>();

		// Each progress object supplies both its transform (bar length) and, below, its UISlider
		// (fill).
		transPlaneHitPoint			= GameObject.Find("progPlaneHitPoint").transform;
		transPlaneArmor				= GameObject.Find("progPlaneArmor").transform;
		transPlaneFuel				= GameObject.Find("progPlaneFuel").transform;
		transPlaneManeuver			= GameObject.Find("progPlaneManeuver").transform;
		transPlaneDamage			= GameObject.Find("progPlaneDamage").transform;
		
		sldPlaneHitPoint			= GameObject.Find("progPlaneHitPoint").GetComponent<UISlider>();
		sldPlaneArmor				= GameObject.Find("progPlaneArmor").GetComponent<UISlider>();
		sldPlaneFuel				= GameObject.Find("progPlaneFuel").GetComponent<UISlider>();
		sldPlaneManeuver			= GameObject.Find("progPlaneManeuver").GetComponent<UISlider>();
		sldPlaneDamage				= GameObject.Find("progPlaneDamage").GetComponent<UISlider>();
		
		lblPlaneHitPointCoin		= GameObject.Find("lblPlaneHitPointCoin").GetComponent<UILabel>();
		lblPlaneArmorCoin			= GameObject.Find("lblPlaneArmorCoin").GetComponent<UILabel>();
		lblPlaneFuelCoin			= GameObject.Find("lblPlaneFuelCoin").GetComponent<UILabel>();
		lblPlaneManeuverCoin		= GameObject.Find("lblPlaneManeuverCoin").GetComponent<UILabel>();
		lblPlaneDamageCoin			= GameObject.Find("lblPlaneDamageCoin").GetComponent<UILabel>();
		
		btnPlaneHitPoint			= GameObject.Find("btnPlaneHitPoint").GetComponent<UIButton>();
		btnPlaneArmor				= GameObject.Find("btnPlaneArmor").GetComponent<UIButton>();
		btnPlaneRepair				= GameObject.Find("btnPlaneRepair").GetComponent<UIButton>();
		btnPlaneFuel				= GameObject.Find("btnPlaneFuel").GetComponent<UIButton>();
		btnPlaneManeuver			= GameObject.Find("btnPlaneManeuver").GetComponent<UIButton>();
		btnPlaneDamage				= GameObject.Find("btnPlaneDamage").GetComponent<UIButton>();

		imgPlaneHitPointCoin		= GameObject.Find("imgPlaneHitPointCoin");
		imgPlaneArmorCoin			= GameObject.Find("imgPlaneArmorCoin");
		imgPlaneFuelCoin			= GameObject.Find("imgPlaneFuelCoin");
		imgPlaneManeuverCoin		= GameObject.Find("imgPlaneManeuverCoin");
		imgPlaneDamageCoin			= GameObject.Find("imgPlaneDamageCoin");

		panelHighScore				= GameObject.Find("panelHighScore").GetComponent<MenuItemTweener>();

		lblPlaneName				= GameObject.Find("lblPlaneName").GetComponent<UILabel>();

		// UpdateLockPanel later hides these objects, and Find could not locate them once they are
		// inactive. Keeping the references here is what lets them be shown again.
		panelPlaneLock				= GameObject.Find("panelPlaneLock");
		lblPlaneLockCoinIAPObj		= GameObject.Find("lblPlaneLockCoinIAP");
		lblPlaneLockCoinIAP			= lblPlaneLockCoinIAPObj.GetComponent<UILabel>();
		lblPlaneLockCoinObj			= GameObject.Find("lblPlaneLockCoin");
		lblPlaneLockCoin			= lblPlaneLockCoinObj.GetComponent<UILabel>();
		imgPlaneLockCoin			= GameObject.Find("imgPlaneLockCoin");
		btnPlaneBuy					= GameObject.Find("btnPlaneBuy").GetComponent<UIButton>();

		lblPlaneSwipe				= GameObject.Find("lblPlaneSwipe").GetComponent<UILabel>();

		// Spawned at the origin with no rotation; where it appears is left to MissionGUIManager
		// after SetSparkles.
		sparkles					= Instantiate(sparklesPrefab, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<ParticleSystem>();
		sparklesTrans				= sparkles.transform;

		missionGUIManager.SetSparkles(sparkles, sparklesTrans);

		// The missions popup and its close button are found under generic popup names.
		btnMissionsClose			= GameObject.Find("btnPopupMenuClose").GetComponent<UIButton>();
		panelMissions				= GameObject.Find("panelPopupMenu").GetComponent<MenuPopupTweener>();

		// The first paint comes only after all lookups, because these methods dereference the
		// fields. UpdatePlanePanel does nothing unless activeGaragePanel is already Plane.
		UpdateMoneyGUI();
		UpdatePlanePanel();
		UpdateLockPanel();

		// Hands the missions close button to MissionGUIManager's list of buttons to disable.
		missionGUIManager.AddButtonToDisable(btnMissionsClose);

		// iTween moves a value from 0 to 1 over one second and back, looping forever, and calls
		// UpdateSwipeLabel by name with each value. ignoretimescale is decided once, here: if
		// Time.timeScale is 0.9 or less at this moment (for example 0 while paused), the fade runs
		// on real time.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0.0f, "to", 1.0f, "time", 1.0f,
			"ignoretimescale", (Time.timeScale <= 0.9f), "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong, "onupdate", "UpdateSwipeLabel"));
	}

	
	/// <summary>
	/// Called on start up.
	/// </summary>

	private void Start () 
	{
		// Only the free-coins tab's button object is hidden; its tweener is still moved in and out
		// by ActivateGarageMenu and DeactivateGarageMenu.
		if (!Globals.isShowingFreeCoins)
		{
			btnGarageTabFreeCoinsBtn.gameObject.SetActive(false);
		}
	
		// These events are reached through the type, so the handlers stay attached beyond this
		// object's life until OnDestroy removes them. Without that, a later purchase would call
		// handlers of a destroyed component.
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent	+= OnPurchaseNonconsumableSuccess;
		TPIAPManager.iapPurchaseRestoreEvent				+= OnPurchaseRestore;
	}

	private void OnDestroy()
	{
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent -= OnPurchaseNonconsumableSuccess;
		TPIAPManager.iapPurchaseRestoreEvent -= OnPurchaseRestore;
	}


	/// <summary>
	/// Updates the GUI.
	/// </summary>
	
	private void FixedUpdate () 
	{
		// The garage UI is rebuilt on every physics step rather than on change. Purchases, IAP
		// callbacks and plane changes made by other managers therefore show up without an explicit
		// refresh. Most setters are guarded so objects are only toggled when their state differs.
		UpdatePlanePanel();
		UpdateMoneyGUI();
		UpdateLockPanel();
		UpdatePlayButton();
	}

	
	/// <summary>
	/// Activates the garage menu.
	/// </summary>

	public void ActivateGarageMenu(float delay)
	{
		// Resets the shared animation timer and sets the delay that the other tweeners read.
		// GarageMenu state is then what UpdatePlanePanel and UpdateSwipeLabel check.
		MenuGlobals.menuAnimationTimer = 0.0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		MenuGlobals.menuState = MenuState.GarageMenu;

		AirplanePrefs	airplanePref = airplanePrefs[Globals.selectedPlane.index];

		// The text is set here too because UpdatePlanePanel only rewrites it when the selected
		// index changes.
		lblPlaneSwipe.text = ((airplanePref.isIAP) ? LanguageHelper.GetExclusiveBigText() : LanguageHelper.GetSwipeToSelectText());

		panelGarageBottom.MoveIn(false);
		panelGarageBottomLeft.MoveIn(false);
		panelGarageBottomRight.MoveIn(false);
		btnGarageTabPlane.MoveIn();
		btnGarageTabShop.MoveIn();
		btnGarageTabFreeCoins.MoveIn();
		panelGarageMoney.MoveIn(false);
		
		// The plane tab is the one being opened, so its button is disabled and the others enabled,
		// matching OnGaragePlaneClicked.
		btnGarageTabPlaneBtn.isEnabled		= false;
		btnGarageTabShopBtn.isEnabled		= true;
		btnGarageTabFreeCoinsBtn.isEnabled	= true;
		
		// Coming from None, ActivateGaragePanel sets menuAnimationTimer to 0.5 and leaves the
		// delay as passed.
		ActivateGaragePanel(GaragePanel.Plane, delay);
	}
	
	
	/// <summary>
	/// Deactivates the garage menu.
	/// </summary>

	public void DeactivateGarageMenu(float delay)
	{
		MenuGlobals.menuAnimationTimer = 0.0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		
		panelGarageBottom.MoveOut(false);
		panelGarageBottomLeft.MoveOut(false);
		panelGarageBottomRight.MoveOut(false);
		btnGarageTabPlane.MoveOut();
		btnGarageTabShop.MoveOut();
		btnGarageTabFreeCoins.MoveOut();
		panelGarageMoney.MoveOut(false);

		// Passing None slides out the current tab and leaves activeGaragePanel as None. That stops
		// UpdatePlanePanel and keeps the swipe label transparent.
		ActivateGaragePanel(GaragePanel.None, delay);
	}
	
	
	/// <summary>
	/// Activates the missions menu.
	/// </summary>
	
	private void ActivateMissionsMenu(float delay)
	{
		MenuGlobals.menuAnimationTimer = 0.0f;
		MenuGlobals.menuButtonGlobalDelay = delay;

		// The mission list is refreshed before the popup becomes visible.
		missionGUIManager.UpdateActiveMissions();
		MenuGlobals.isPanelPopupMenuActive = true;
		// The object is activated before the tween starts, because DeactivateMissionsMenu only
		// moves it out and does not deactivate it.
		panelMissions.gameObject.SetActive(true);
		panelMissions.MoveIn(false);

		// Completed missions are handled after the popup opens. The active missions are then
		// saved, so the state after handling is what persists.
		missionGUIManager.HandleCompletedMissions(1.0f, false);
		
		SaveManager.SaveActiveMissions();
	}

	
	/// <summary>
	/// Deactivates the missions menu.
	/// </summary>
	
	private void DeactivateMissionsMenu(float delay)
	{
		MenuGlobals.menuAnimationTimer = 0.0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		
		MenuGlobals.isPanelPopupMenuActive = false;
		// Also resets the shared garbage-collector timer when the popup closes.
		MenuGlobals.menuGarbageCollectorTimer = 0.0f;
		panelMissions.MoveOut(false);
	}
	
	
	/// <summary>
	/// Called when difficulty level back button is clicked.
	/// </summary>
	
	public void OnDifficultyBackClicked()
	{
		// Every click handler starts with this guard, so clicks made while
		// MenuGlobals.menuButtonMode is not Ready are ignored.
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		// The high score panel is shown only above a local max score of 10. OnGaragePlayClicked
		// moves it out under the same condition, so in and out stay paired. ActivateGarageMenu
		// below then overwrites the 0.3 delay with menuButtonMoveOutTime.
		if (Globals.playerStats.localMaxScore > 10)
		{
			MenuGlobals.menuButtonGlobalDelay = 0.3f;
			panelHighScore.MoveIn(false);
		}
		
		menuDifficultyManager.DeactivateDifficultyMenu(0.0f);
		// The garage waits menuButtonMoveOutTime, so the difficulty menu leaves first.
		ActivateGarageMenu(MenuGlobals.menuButtonMoveOutTime);
		
		// do not save stats here as user may not have moved to next menu
		// which means stats will not return to original setting
	}
	
	
	/// <summary>
	/// Called when play button is clicked.
	/// </summary>
	
	public void OnGaragePlayClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		if (Globals.playerStats.localMaxScore > 10)
		{
			MenuGlobals.menuButtonGlobalDelay = 0.3f;
			panelHighScore.MoveOut(false);
		}
		
		// The garage leaves at once and the difficulty menu arrives after the move-out time.
		DeactivateGarageMenu(0.0f);
		menuDifficultyManager.ActivateDifficultyMenu(MenuGlobals.menuButtonMoveOutTime);

		// here is the example code for connecting upgrades to the stats of the player
		Globals.selectedPlane.maxHealth					= airplanePrefs[Globals.selectedPlane.index].startHitPoint;
		// Copies the stored stats of the selected plane into Globals.selectedPlane. Maxima come
		// from the start values, while currentArmor carries damage. Example: startArmor 100 and
		// currentArmor 60 give a flight that starts at 60 of 100 armor.
		Globals.selectedPlane.currentArmor				= airplanePrefs[Globals.selectedPlane.index].currentArmor;
		Globals.selectedPlane.maxArmor					= airplanePrefs[Globals.selectedPlane.index].startArmor;
		Globals.selectedPlane.maxFuel					= airplanePrefs[Globals.selectedPlane.index].startFuel;
		Globals.selectedPlane.maneuverability			= airplanePrefs[Globals.selectedPlane.index].startManeuver;
		Globals.selectedPlane.planeDamage				= airplanePrefs[Globals.selectedPlane.index].startDamage;
		Globals.selectedPlane.initialSpeed              = airplanePrefs[Globals.selectedPlane.index].initialSpeed;
		
		// do not deactivate panels so we can tween them back
		MenuGlobals.activeGaragePanel = GaragePanel.None;

		// Missions, the selected plane index and all game data are saved at the moment the player
		// leaves for the difficulty menu.
		SaveManager.SaveActiveMissions();
		SaveManager.SaveSelectedPlaneIndex();
		SaveManager.SaveAllGameData();
	}
	
	
	/// <summary>
	/// Called when store button is clicked.
	/// </summary>
	
	public void OnGarageStoreClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		// The store opens over a transparent background while the garage stays underneath;
		// OnGarageStoreCloseClicked reverses both steps.
		menuManager.ActivateTransparentBackground();
		menuStoreManager.ActivateStoreMenu(0.0f);
	}
	
	
	/// <summary>
	/// Called when store close button is clicked.
	/// </summary>
	
	public void OnGarageStoreCloseClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		menuManager.DeactivateTransparentBackground();
		menuStoreManager.DeactivateStoreMenu(0.0f);
	}
	
	
	/// <summary>
	/// Called when garage plane button is clicked.
	/// </summary>
	
	public void OnGaragePlaneClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		// Disabling the open tab's button stops it being pressed again; ActivateGaragePanel also
		// returns early for the current tab.
		btnGarageTabPlaneBtn.isEnabled		= false;
		btnGarageTabShopBtn.isEnabled		= true;
		btnGarageTabFreeCoinsBtn.isEnabled	= true;
		
		ActivateGaragePanel(GaragePanel.Plane, 0.0f);
	}

	
	/// <summary>
	/// Called when garage shop button is clicked.
	/// </summary>
	
	public void OnGarageShopClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}

		btnGarageTabPlaneBtn.isEnabled		= true;
		btnGarageTabShopBtn.isEnabled		= false;
		btnGarageTabFreeCoinsBtn.isEnabled	= true;
		
		// The store labels are reset before the shop tab slides in.
		menuStoreManager.ResetLabels();

		ActivateGaragePanel(GaragePanel.Shop, 0.0f);
	}

	
	/// <summary>
	/// Called when garage free coins button is clicked.
	/// </summary>
	
	public void OnGarageFreeCoinsClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}

		btnGarageTabPlaneBtn.isEnabled		= true;
		btnGarageTabShopBtn.isEnabled		= true;
		btnGarageTabFreeCoinsBtn.isEnabled	= false;
		
		// The internet check runs before the free-coins tab slides in.
		menuFreeCoinsManager.CheckForInternet();
		ActivateGaragePanel(GaragePanel.FreeCoins, 0.0f);
	}
	

	/// <summary>
	/// Called when missions button is clicked.
	/// </summary>
	
	public void OnGarageMissionsClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		// The missions popup opens over the same transparent background used by the store.
		menuManager.ActivateTransparentBackground();
		ActivateMissionsMenu(0.0f);
	}

	
	/// <summary>
	/// Called when missions close button is clicked.
	/// </summary>
	
	public void OnGarageMissionsCloseClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		menuManager.DeactivateTransparentBackground();
		DeactivateMissionsMenu(0.0f);
	}

	public void OnGaragePlaneHitPointClicked()
	{

		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}

		// Every upgrade handler follows one pattern. It prices the step from the current and
		// maximum value. If the player can afford it, it reports the spending to the mission
		// controller, deducts the coins, plays a sound, raises the stat by 10 and saves plane and
		// player stats. Otherwise it hands the price to the coin popup.
		AirplanePrefs   prefs = airplanePrefs[Globals.selectedPlane.index];
		
		// The handler does not check startHitPoint against maxHitPoint itself; at the maximum,
		// UpdatePlanePanelRightPart has already disabled btnPlaneHitPoint.
		int 			upgradeCost = Utility.CalculateUpgradeCost(prefs.startHitPoint, prefs.maxHitPoint);
		
		if (Globals.playerStats.totalCoins >= upgradeCost)
		{
			// The mission controller is told about the spending before the coins are deducted.
			menuMissionController.HandleCoinsSpent(upgradeCost);
			Globals.playerStats.totalCoins -= upgradeCost;
			audioManager.BuyPlay();
			// Example: 200 becomes 210. The next FixedUpdate shows the new value and the next
			// price.
			prefs.startHitPoint += 10;
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;
		}
		// When coins are short, the popup receives the cost together with this object and the
		// class and method names of this handler.
		popupIAPManager.HandleCoinPopup(upgradeCost, gameObject, "MenuGarageManager", "OnGaragePlaneHitPointClicked");
	}

	
	/// <summary>
	/// Called when garage plane armor is clicked.
	/// </summary>
	
	public void OnGaragePlaneArmorClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		AirplanePrefs   prefs = airplanePrefs[Globals.selectedPlane.index];
		
		int 			upgradeCost = Utility.CalculateUpgradeCost(prefs.startArmor, prefs.maxArmor);
		
		if (Globals.playerStats.totalCoins >= upgradeCost)
		{
			menuMissionController.HandleCoinsSpent(upgradeCost);
			Globals.playerStats.totalCoins -= upgradeCost;
			audioManager.BuyPlay();
			// Both the start and the current armor rise, so an undamaged plane stays at full
			// armor. Example: 100/100 becomes 110/110. This button is only active while
			// currentArmor is not below startArmor.
			prefs.startArmor	+= 10;
			prefs.currentArmor	+= 10;
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;
		}
		popupIAPManager.HandleCoinPopup(upgradeCost, gameObject, "MenuGarageManager", "OnGaragePlaneArmorClicked");
	}

	
	/// <summary>
	/// Called when garage plane repair is clicked.
	/// </summary>
	
	public void OnGaragePlaneRepairClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		AirplanePrefs   prefs = airplanePrefs[Globals.selectedPlane.index];
		
		// The price comes from the current and start armor. This handler is reached through
		// btnPlaneRepair, which is shown only while currentArmor is below startArmor.
		int				repairCost = Utility.CalculateRepairCost(prefs.currentArmor, prefs.startArmor);
		
		if (Globals.playerStats.totalCoins >= repairCost)
		{
			// The repair is reported to the mission controller before the spending is.
			menuMissionController.HandleRepair();
			menuMissionController.HandleCoinsSpent(repairCost);
			Globals.playerStats.totalCoins -= repairCost;
			audioManager.RepairPlay();
			// Restores full armor. Example: 60/100 becomes 100/100.
			prefs.currentArmor	= prefs.startArmor;
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;
		}
		popupIAPManager.HandleCoinPopup(repairCost, gameObject, "MenuGarageManager", "OnGaragePlaneRepairClicked");
	}

	
	/// <summary>
	/// Called when garage plane fuel is clicked.
	/// </summary>
	
	public void OnGaragePlaneFuelClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		AirplanePrefs   prefs = airplanePrefs[Globals.selectedPlane.index];

		int 			upgradeCost = Utility.CalculateUpgradeCost(prefs.startFuel, prefs.maxFuel);
		
		if (Globals.playerStats.totalCoins >= upgradeCost)
		{
			menuMissionController.HandleCoinsSpent(upgradeCost);
			Globals.playerStats.totalCoins -= upgradeCost;
			audioManager.BuyPlay();
			// Same pattern as the hit point upgrade, applied to fuel.
			prefs.startFuel		+= 10;
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;
		}
		popupIAPManager.HandleCoinPopup(upgradeCost, gameObject, "MenuGarageManager", "OnGaragePlaneFuelClicked");
	}

	
	/// <summary>
	/// Called when garage plane maneuver is clicked.
	/// </summary>
	
	public void OnGaragePlaneManeuverClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		AirplanePrefs   prefs = airplanePrefs[Globals.selectedPlane.index];
		
		int 			upgradeCost = Utility.CalculateUpgradeCost(prefs.startManeuver, prefs.maxManeuver);
		
		if (Globals.playerStats.totalCoins >= upgradeCost)
		{
			menuMissionController.HandleCoinsSpent(upgradeCost);
			Globals.playerStats.totalCoins -= upgradeCost;
			audioManager.BuyPlay();
			// Same pattern as the hit point upgrade, applied to maneuver.
			prefs.startManeuver	+= 10;
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;
		}
		popupIAPManager.HandleCoinPopup(upgradeCost, gameObject, "MenuGarageManager", "OnGaragePlaneManeuverClicked");
	}

	
	/// <summary>
	/// Called when garage plane damage is clicked.
	/// </summary>
	
	public void OnGaragePlaneDamageClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		AirplanePrefs   prefs = airplanePrefs[Globals.selectedPlane.index];
		
		int 			upgradeCost = Utility.CalculateUpgradeCost(prefs.startDamage, prefs.maxDamage);
		
		if (Globals.playerStats.totalCoins >= upgradeCost)
		{
			menuMissionController.HandleCoinsSpent(upgradeCost);
			Globals.playerStats.totalCoins -= upgradeCost;
			audioManager.BuyPlay();
			// Same pattern as the hit point upgrade, applied to damage.
			prefs.startDamage	+= 10;
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;			
		}
		popupIAPManager.HandleCoinPopup(upgradeCost, gameObject, "MenuGarageManager", "OnGaragePlaneDamageClicked");
	}

	
	/// <summary>
	/// Called when garage plane buy is clicked.
	/// </summary>
	
	public void OnGaragePlaneBuyClicked()
	{
		if (MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		AirplanePrefs	airplanePref	= airplanePrefs[Globals.selectedPlane.index];
		int				index			= Globals.selectedPlane.index;
		
		// In-app planes bypass coins. The matching plane product is requested from the store and a
		// please-wait message box is shown; the unlock happens later in
		// OnPurchaseNonconsumableSuccess. An in-app plane whose index matches none of the three
		// indices just returns.
		if (airplanePref.isIAP)
		{
			if (index == MenuGlobals.iap_Plane1_Index)
			{
				TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.plane1Str);
				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
			}
			else if (index == MenuGlobals.iap_Plane2_Index)
			{
				TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.plane2Str);
				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
			}
			else if (index == MenuGlobals.iap_Plane3_Index)
			{
				TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.plane3Str);
				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
			}
			return;
		}
		
		// The coin price takes no plane argument, and it is the same value UpdateLockPanel
		// displays.
		int 	cost = Utility.CalculatePlaneCost();
		
		if (Globals.playerStats.totalCoins >= cost)
		{
			menuMissionController.HandleCoinsSpent(cost);
			
			Globals.playerStats.totalCoins -= cost;
			
			audioManager.BuyPlay();
			
			// Clearing isLocked is enough. The next FixedUpdate hides the lock panel and enables
			// the play and upgrade buttons.
			airplanePref.isLocked = false;	
			SaveManager.SavePlaneStats(Globals.selectedPlane.index);
			SaveManager.SavePlayerStats();
			return;
		}
		popupIAPManager.HandleCoinPopup(cost, gameObject, "MenuGarageManager", "OnGaragePlaneBuyClicked");
	}
	
	
	/// <summary>
	/// Updates the garage plane swipe label.
	/// </summary>
	
	private void UpdateSwipeLabel(float val)
	{
		// The color is copied, changed and assigned back, because only the alpha should change.
		Color color	= lblPlaneSwipe.color;
		
		if (MenuGlobals.menuState == MenuState.GarageMenu && MenuGlobals.activeGaragePanel == GaragePanel.Plane)
		{
			// val runs from 0 to 1 and back from the ping-pong tween, so the label fades in and
			// out.
			color.a = val;
		}
		else
		{
			// Outside the garage plane tab the alpha is held at 0 while the tween keeps running,
			// which hides the label.
			color.a = 0.0f;
		}
		
		lblPlaneSwipe.color = color;
	}
	
	
	/// <summary>
	/// Updates the garage plane lock.
	/// </summary>
	
	private void UpdateLockPanel()
	{
		// There are three cases. An unlocked plane hides the panel. A locked in-app plane shows
		// the store price, or a fixed text with the buy button disabled. A locked coin plane shows
		// the coin price. The activeSelf checks mean SetActive is only called on a change.
		if (airplanePrefs[Globals.selectedPlane.index].isLocked == false &&
		    panelPlaneLock.activeSelf == true)
		{
			panelPlaneLock.SetActive(false);
		}
		else if (airplanePrefs[Globals.selectedPlane.index].isLocked == true)
		{
			if (panelPlaneLock.activeSelf == false)
			{
				panelPlaneLock.SetActive(true);
			}
			
			// For in-app planes the coin icon and coin label give way to the store price label.
			if (airplanePrefs[Globals.selectedPlane.index].isIAP)
			{
				if (imgPlaneLockCoin.activeSelf == true)
				{
					imgPlaneLockCoin.SetActive(false);
				}

				if (lblPlaneLockCoinObj.activeSelf == true)
				{
					lblPlaneLockCoinObj.SetActive(false);
				}

				if (lblPlaneLockCoinIAPObj.activeSelf == false)
				{
					lblPlaneLockCoinIAPObj.SetActive(true);
				}
				
				if (Globals.selectedPlane.index == MenuGlobals.iap_Plane1_Index)
				{
                    // When the product is not available, the buy button is disabled and a fixed
                    // text replaces the price. The method then returns before the price is read.
                    if(TPIAPManager.plane1IsAvailable == false){
                        if(btnPlaneBuy.isEnabled)
                            btnPlaneBuy.isEnabled = false;
                        lblPlaneLockCoinIAP.text                = "暂不开放";
                        return;
                    }

					// The price text comes from TPIAPManager, and the buy button is enabled again
					// if it had been disabled.
					lblPlaneLockCoinIAP.text				= TPIAPManager.plane1Price;
					
					if (btnPlaneBuy.isEnabled == false)
					{
						btnPlaneBuy.isEnabled = true;
					}
				}
				else if (Globals.selectedPlane.index == MenuGlobals.iap_Plane2_Index)
				{
                    if(TPIAPManager.plane2IsAvailable == false){
                        if(btnPlaneBuy.isEnabled)
                            btnPlaneBuy.isEnabled = false;
                        lblPlaneLockCoinIAP.text                = "暂不开放";
                        return;
                    }
					lblPlaneLockCoinIAP.text				= TPIAPManager.plane2Price;

					if (btnPlaneBuy.isEnabled == false)
					{
						btnPlaneBuy.isEnabled = true;
					}
				}
				else if (Globals.selectedPlane.index == MenuGlobals.iap_Plane3_Index)
				{
					if(TPIAPManager.plane3IsAvailable == false){
                        if(btnPlaneBuy.isEnabled)
                            btnPlaneBuy.isEnabled = false;
                        lblPlaneLockCoinIAP.text                = "暂不开放";
                        return;
                }
					lblPlaneLockCoinIAP.text				= TPIAPManager.plane3Price;

					if (btnPlaneBuy.isEnabled == false)
					{
						btnPlaneBuy.isEnabled = true;
					}
				}
			}
			else
			{
				// For coin planes the coin icon and label are shown, the store price label is
				// hidden and the buy button is enabled.
				if (imgPlaneLockCoin.activeSelf == false)
				{
					imgPlaneLockCoin.SetActive(true);
				}
				
				if (btnPlaneBuy.isEnabled == false)
				{
					btnPlaneBuy.isEnabled = true;
				}
				
				if (lblPlaneLockCoinObj.activeSelf == false)
				{
					lblPlaneLockCoinObj.SetActive(true);
				}
				
				if (lblPlaneLockCoinIAPObj.activeSelf == true)
				{
					lblPlaneLockCoinIAPObj.SetActive(false);
				}
				
				// Example: a cost of 15000 shows as "15,000" with the current culture's separator,
				// and 0 shows as "0".
				lblPlaneLockCoin.text = string.Format("{0:#,###0}", Utility.CalculatePlaneCost());
			}
		}
	}
	
	
	/// <summary>
	/// Updates the garage play button.
	/// </summary>
	
	private void UpdatePlayButton()
	{
		// Play is enabled only when menuManager.planeSelectionAvailable is true and the selected
		// plane is unlocked. isEnabled is assigned only when it differs.
		bool isPlaneAvailable = menuManager.planeSelectionAvailable && 
			!airplanePrefs[Globals.selectedPlane.index].isLocked;
		
		if (isPlaneAvailable && !btnGaragePlay.isEnabled)
		{
			btnGaragePlay.isEnabled = true;
		}
		else if (!isPlaneAvailable && btnGaragePlay.isEnabled)
		{
			btnGaragePlay.isEnabled = false;
		}
	}
	
	
	/// <summary>
	/// Updates the money GUI.
	/// </summary>

	private void UpdateMoneyGUI()
	{
		// The same number format is used throughout: 1234567 shows as "1,234,567" and 0 as "0".
		lblGarageCoin.text	= string.Format("{0:#,###0}", Globals.playerStats.totalCoins);
		lblGarageGem.text	= string.Format("{0:#,###0}", Globals.playerStats.totalGems);
		
		int totalDigits		= 0;
		// The background is sized by the larger of the two balances.
		int largerBalance	= 
			Globals.playerStats.totalCoins > Globals.playerStats.totalGems ? 
				Globals.playerStats.totalCoins : Globals.playerStats.totalGems;
		
		// Counts the digits beyond three, floored at zero so small balances keep the base width.
		totalDigits = Mathf.Max(totalDigits, largerBalance.ToString().Length - 3);
		
		// Example: coins 12345 and gems 80 give 5 - 3 = 2 extra digits, so the width is 220 + 32 =
		// 252. A balance of 500 keeps the width at 220.
		bckGarageMoney.width = 220 + totalDigits * 16;
	}

	
	/// <summary>
	/// Updates the garage plane panel.
	/// </summary>

	private void UpdatePlanePanel()
	{
		// Does nothing outside the plane tab. After Play, or once the garage closes
		// (activeGaragePanel None), the stats stop refreshing.
		if (MenuGlobals.activeGaragePanel != GaragePanel.Plane)
			return;
		
		AirplanePrefs prefs = airplanePrefs[Globals.selectedPlane.index];

		// Only while in GarageMenu, known stored names are overwritten in the plane list with
		// fixed display names. A rewritten name matches none of the tested names, so each plane is
		// renamed once. The label is then set from the stored name.
		if (MenuGlobals.menuState == MenuState.GarageMenu)
		{
			// update plane name dynamically
			if ("Xa-K".Equals(prefs.planeName))
			{
				prefs.planeName = "闪电";
			}
			else if ("Jakhara".Equals(prefs.planeName))
			{
				prefs.planeName = "猛龙";
			}
			else if ("Lin-A0".Equals(prefs.planeName))
			{
				prefs.planeName = "蛟龙";
			}
			else if ("Tuschika".Equals(prefs.planeName))
			{
				prefs.planeName = "飞豹";
			}
			else if ("Cano".Equals(prefs.planeName))
			{
				prefs.planeName = "枭龙";
			}
			else if ("Gor-Ek".Equals(prefs.planeName))
			{
				prefs.planeName = "翔龙";
			}
			else if ("Beh-K".Equals(prefs.planeName))
			{
				prefs.planeName = "神龙";
			}
			else if ("Xa-Mer2".Equals(prefs.planeName))
			{
				prefs.planeName = "翼龙";
			}
			else if ("Pat-H".Equals(prefs.planeName))
			{
				prefs.planeName = "幻影";
			}
			else if ("Al-Po".Equals(prefs.planeName))
			{
				prefs.planeName = "鹰狮";
			}
			else if ("Tr-Kuv".Equals(prefs.planeName))
			{
				prefs.planeName = "旋风";
			}
			else if ("Sonk-1".Equals(prefs.planeName))
			{
				prefs.planeName = "猎鹰";
			}
			else if ("An2-Cni".Equals(prefs.planeName))
			{
				prefs.planeName = "雷霆";
			}
			else if ("An2-Lfa".Equals(prefs.planeName))
			{
				prefs.planeName = "捕食者";
			}
			else if ("An2-Wre".Equals(prefs.planeName))
			{
				prefs.planeName = "大黄蜂";
			}
			else if ("AL-Po".Equals(prefs.planeName))
			{
				prefs.planeName = "鹰狮";
			}

			// The label shows the stored name, rewritten or not.
			lblPlaneName.text = prefs.planeName;
		}
		
		// The swipe text is rewritten only when the selected index changes, not on every step.
		if (Globals.selectedPlane.index != oldSelectedPlaneIndex)
		{
			lblPlaneSwipe.text = ((prefs.isIAP) ? LanguageHelper.GetExclusiveBigText() : LanguageHelper.GetSwipeToSelectText());
			
			oldSelectedPlaneIndex = Globals.selectedPlane.index;
		}
		
		// Bar length follows the stat's maximum. Example: maxHitPoint 550 gives 0.85 and 275 gives
		// 0.425. The y and z scale are kept.
		transPlaneHitPoint.localScale	= 
			new Vector3(maxBarScale * prefs.maxHitPoint / maxBarValue, transPlaneHitPoint.localScale.y, transPlaneHitPoint.localScale.z);
		
		// The fill is value over maximum. Example: 200 / 400 = 0.5. Each maximum must be non-zero
		// for these ratios.
		sldPlaneHitPoint.value			= 
			(float)prefs.startHitPoint / (float)prefs.maxHitPoint; 

		lblPlaneHitPointValue.text		= 
			string.Format("{0:#,###0}", prefs.startHitPoint);
		
		transPlaneArmor.localScale		= 
			new Vector3(maxBarScale * prefs.maxArmor / maxBarValue, transPlaneArmor.localScale.y, transPlaneArmor.localScale.z);
		
		// The armor fill uses currentArmor, so damage shows as a shorter fill on a bar whose
		// length comes from maxArmor.
		sldPlaneArmor.value				= 
			(float)prefs.currentArmor / (float)prefs.maxArmor;
		
		lblPlaneArmorValue.text			= 
			string.Format("{0:#,###0}", prefs.currentArmor);
		
		transPlaneFuel.localScale		= 
			new Vector3(maxBarScale * prefs.maxFuel / maxBarValue, transPlaneFuel.localScale.y, transPlaneFuel.localScale.z);
		
		sldPlaneFuel.value				= 
			(float)prefs.startFuel / (float)prefs.maxFuel; 
		
		lblPlaneFuelValue.text			= 
			string.Format("{0:#,###0}", prefs.startFuel);
		
		transPlaneManeuver.localScale	= 
			new Vector3(maxBarScale * prefs.maxManeuver / maxBarValue, transPlaneManeuver.localScale.y, transPlaneManeuver.localScale.z);
		
		sldPlaneManeuver.value			= 
			(float)prefs.startManeuver / (float)prefs.maxManeuver; 
		
		lblPlaneManeuverValue.text		= 
			string.Format("{0:#,###0}", prefs.startManeuver);
		
		transPlaneDamage.localScale		= 
			new Vector3(maxBarScale * prefs.maxDamage / maxBarValue, transPlaneDamage.localScale.y, transPlaneDamage.localScale.z);
		
		sldPlaneDamage.value			= 
			(float)prefs.startDamage / (float)prefs.maxDamage; 
		
		lblPlaneDamageValue.text		= 
			string.Format("{0:#,###0}", prefs.startDamage);
		
		// because right part of the panel is dependent on current values
		// we need to update it too
		UpdatePlanePanelRightPart (prefs);
	}
	
	
	/// <summary>
	/// Updates the plane panel right part.
	/// </summary>
	
	private void UpdatePlanePanelRightPart (AirplanePrefs prefs)
	{
		// A stat row offers an upgrade only while the value is below its maximum and the plane is
		// unlocked. In that case the button is enabled and the coin icon and price are shown;
		// otherwise the button is disabled and the price hidden.
		if (prefs.startHitPoint < prefs.maxHitPoint && !prefs.isLocked)
		{
			if (btnPlaneHitPoint.isEnabled == false)
			{
				btnPlaneHitPoint.isEnabled = true;
			}
			
			if (imgPlaneHitPointCoin.activeSelf == false)
			{
				imgPlaneHitPointCoin.SetActive(true);
			}

			if (lblPlaneHitPointCoin.gameObject.activeSelf == false)
			{
				lblPlaneHitPointCoin.gameObject.SetActive(true);
			}
			
			lblPlaneHitPointCoin.text = 
				string.Format("{0:#,###0}", Utility.CalculateUpgradeCost(prefs.startHitPoint, prefs.maxHitPoint));
		}
		else
		{
			if (btnPlaneHitPoint.isEnabled == true)
			{
				btnPlaneHitPoint.isEnabled = false;
			}
			
			if (imgPlaneHitPointCoin.activeSelf == true)
			{
				imgPlaneHitPointCoin.SetActive(false);
			}
			
			if (lblPlaneHitPointCoin.gameObject.activeSelf == true)
			{
				lblPlaneHitPointCoin.gameObject.SetActive(false);
			}
		}
		
		// The armor row has three states. Damaged armor swaps in the repair button with the repair
		// price, even on a locked plane. Undamaged armor below the maximum on an unlocked plane
		// shows the upgrade price. In any other case the upgrade is disabled.
		if (prefs.currentArmor < prefs.startArmor)
		{
			if (btnPlaneArmor.gameObject.activeSelf == true)
			{
				btnPlaneArmor.gameObject.SetActive(false);
			}
			
			if (btnPlaneRepair.gameObject.activeSelf == false)
			{
				btnPlaneRepair.gameObject.SetActive(true);
			}
			
			if (imgPlaneArmorCoin.activeSelf == false)
			{
				imgPlaneArmorCoin.SetActive(true);
			}
			
			if (lblPlaneArmorCoin.gameObject.activeSelf == false)
			{
				lblPlaneArmorCoin.gameObject.SetActive(true);
			}
			
			// The price shown while damaged is the repair price, not the upgrade price.
			lblPlaneArmorCoin.text = 
				string.Format("{0:#,###0}", Utility.CalculateRepairCost(prefs.currentArmor, prefs.startArmor));
		}
		else
		{
			if (btnPlaneArmor.gameObject.activeSelf == false)
			{
				btnPlaneArmor.gameObject.SetActive(true);
			}
			
			if (btnPlaneRepair.gameObject.activeSelf == true)
			{
				btnPlaneRepair.gameObject.SetActive(false);
			}
			
			// This is the undamaged case, which follows the same rule as the other stat rows.
			if (prefs.startArmor < prefs.maxArmor && !prefs.isLocked)
			{
				if (btnPlaneArmor.isEnabled == false)
				{
					btnPlaneArmor.isEnabled = true;
				}
				
				if (imgPlaneArmorCoin.activeSelf == false)
				{
					imgPlaneArmorCoin.SetActive(true);
				}
				
				if (lblPlaneArmorCoin.gameObject.activeSelf == false)
				{
					lblPlaneArmorCoin.gameObject.SetActive(true);
				}
				
				lblPlaneArmorCoin.text = 
					string.Format("{0:#,###0}", Utility.CalculateUpgradeCost(prefs.startArmor, prefs.maxArmor));
			}
			else
			{
				if (btnPlaneArmor.isEnabled == true)
				{
					btnPlaneArmor.isEnabled = false;
				}
				
				if (imgPlaneArmorCoin.activeSelf == true)
				{
					imgPlaneArmorCoin.SetActive(false);
				}
				
				if (lblPlaneArmorCoin.gameObject.activeSelf == true)
				{
					lblPlaneArmorCoin.gameObject.SetActive(false);
				}
			}
		}
		
		// Fuel row: same rule as hit points.
		if (prefs.startFuel < prefs.maxFuel && !prefs.isLocked)
		{
			if (btnPlaneFuel.isEnabled == false)
			{
				btnPlaneFuel.isEnabled = true;
			}
			
			if (imgPlaneFuelCoin.activeSelf == false)
			{
				imgPlaneFuelCoin.SetActive(true);
			}
			
			if (lblPlaneFuelCoin.gameObject.activeSelf == false)
			{
				lblPlaneFuelCoin.gameObject.SetActive(true);
			}
			
			lblPlaneFuelCoin.text = 
				string.Format("{0:#,###0}", Utility.CalculateUpgradeCost(prefs.startFuel, prefs.maxFuel));
		}
		else
		{
			if (btnPlaneFuel.isEnabled == true)
			{
				btnPlaneFuel.isEnabled = false;
			}
			
			if (imgPlaneFuelCoin.activeSelf == true)
			{
				imgPlaneFuelCoin.SetActive(false);
			}
			
			if (lblPlaneFuelCoin.gameObject.activeSelf == true)
			{
				lblPlaneFuelCoin.gameObject.SetActive(false);
			}
		}
		
		// Maneuver row: same rule as hit points.
		if (prefs.startManeuver < prefs.maxManeuver && !prefs.isLocked)
		{
			if (btnPlaneManeuver.isEnabled == false)
			{
				btnPlaneManeuver.isEnabled = true;
			}
			
			if (imgPlaneManeuverCoin.activeSelf == false)
			{
				imgPlaneManeuverCoin.SetActive(true);
			}
			
			if (lblPlaneManeuverCoin.gameObject.activeSelf == false)
			{
				lblPlaneManeuverCoin.gameObject.SetActive(true);
			}
			
			lblPlaneManeuverCoin.text = 
				string.Format("{0:#,###0}", Utility.CalculateUpgradeCost(prefs.startManeuver, prefs.maxManeuver));
		}
		else
		{
			if (btnPlaneManeuver.isEnabled == true)
			{
				btnPlaneManeuver.isEnabled = false;
			}
			
			if (imgPlaneManeuverCoin.activeSelf == true)
			{
				imgPlaneManeuverCoin.SetActive(false);
			}
			
			if (lblPlaneManeuverCoin.gameObject.activeSelf == true)
			{
				lblPlaneManeuverCoin.gameObject.SetActive(false);
			}
		}
		
		// Damage row: same rule as hit points.
		if (prefs.startDamage < prefs.maxDamage && !prefs.isLocked)
		{
			if (btnPlaneDamage.isEnabled == false)
			{
				btnPlaneDamage.isEnabled = true;
			}
			
			if (imgPlaneDamageCoin.activeSelf == false)
			{
				imgPlaneDamageCoin.SetActive(true);
			}

			if (lblPlaneDamageCoin.gameObject.activeSelf == false)
			{
				lblPlaneDamageCoin.gameObject.SetActive(true);
			}
			
			lblPlaneDamageCoin.text = 
				string.Format("{0:#,###0}", Utility.CalculateUpgradeCost(prefs.startDamage, prefs.maxDamage));
		}
		else
		{
			if (btnPlaneDamage.isEnabled == true)
			{
				btnPlaneDamage.isEnabled = false;
			}
			
			if (imgPlaneDamageCoin.activeSelf == true)
			{
				imgPlaneDamageCoin.SetActive(false);
			}
			
			if (lblPlaneDamageCoin.gameObject.activeSelf == true)
			{
				lblPlaneDamageCoin.gameObject.SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// Activates the garage panel.
	/// </summary>
	
	private void ActivateGaragePanel(GaragePanel garagePanel, float delay)
	{
		// return if its current panel
		if(MenuGlobals.activeGaragePanel == garagePanel)
		{
			// Requesting the current panel does nothing, and the delay is left unchanged as well.
			return;
		}
		
		MenuGlobals.menuButtonGlobalDelay = delay;
		
		// move out depending on active garage panel
		switch(MenuGlobals.activeGaragePanel)
		{
		// Slides out whichever tab is open; None has no case and moves nothing.
		case GaragePanel.Plane:
			panelGarageTabPlane.MoveOut();
			break;
		case GaragePanel.Shop:
			panelGarageTabShop.MoveOut();
			break;
		case GaragePanel.FreeCoins:
			panelGarageTabFreeCoins.MoveOut();
			break;
		}
		
		// if garage panel was not disabled
		if(MenuGlobals.activeGaragePanel != GaragePanel.None)
		{
			// Switching between tabs delays the incoming tab by 0.5. Example: Plane to Shop with
			// delay 0 gives a delay of 0.5 and a timer of 0.
			MenuGlobals.menuButtonGlobalDelay = delay + 0.5f;
			MenuGlobals.menuAnimationTimer = 0.0f;
		}
		else
		{
			// Coming from None nothing slides out, so the timer starts at 0.5 instead. Example:
			// from None to Plane with delay 0.3 the delay stays 0.3.
			MenuGlobals.menuAnimationTimer = 0.5f;
		}
		
		// move in depending on garage panel
		switch(garagePanel)
		{
		// None slides nothing in, which is how DeactivateGarageMenu closes the tabs.
		case GaragePanel.Plane:
			panelGarageTabPlane.MoveIn();
			break;
		case GaragePanel.Shop:
			panelGarageTabShop.MoveIn();
			break;
		case GaragePanel.FreeCoins:
			panelGarageTabFreeCoins.MoveIn();
			break;
		}
		
		// Recorded last; UpdatePlanePanel, UpdateSwipeLabel and the next call here read it.
		MenuGlobals.activeGaragePanel = garagePanel;
	}

	private void OnPurchaseNonconsumableSuccess(string productId)
	{
		// The product id is matched against the three plane products, and any other id is ignored.
		// The matching plane is unlocked, a sound plays and the data is saved. The please-wait box
		// opened in OnGaragePlaneBuyClicked then becomes a success message that can be closed.
		if (productId == TPIAPManager.plane1Str)
		{
			airplanePrefs[MenuGlobals.iap_Plane1_Index].isLocked = false;	
			
			audioManager.BuyPlay();
			
			SaveManager.SavePlaneStats(MenuGlobals.iap_Plane1_Index);
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			messageBoxManager.SetMessage(LanguageHelper.GetUpgradePurchaseSuccessText());
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);
		}
		else if (productId == TPIAPManager.plane2Str)
		{
			airplanePrefs[MenuGlobals.iap_Plane2_Index].isLocked = false;	
			
			audioManager.BuyPlay();
			
			SaveManager.SavePlaneStats(MenuGlobals.iap_Plane2_Index);
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			messageBoxManager.SetMessage(LanguageHelper.GetUpgradePurchaseSuccessText());
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);		
		}
		else if (productId == TPIAPManager.plane3Str)
		{
			airplanePrefs[MenuGlobals.iap_Plane3_Index].isLocked = false;	
			
			audioManager.BuyPlay();
			
			SaveManager.SavePlaneStats(MenuGlobals.iap_Plane3_Index);
			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			messageBoxManager.SetMessage(LanguageHelper.GetUpgradePurchaseSuccessText());
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);		
		}
	}
	
	private void OnPurchaseRestore(string productId)
	{
		// A restore acts only on a plane that is still locked. It unlocks and saves it and opens a
		// new message box, since no please-wait box is showing. Restoring a plane that is already
		// unlocked shows and saves nothing.
		if (productId == TPIAPManager.plane1Str)
		{
			AirplanePrefs	airplanePref	= airplanePrefs[MenuGlobals.iap_Plane1_Index];
			
			if (airplanePref.isLocked)
			{
				airplanePref.isLocked = false;
				SaveManager.SavePlaneStats(MenuGlobals.iap_Plane1_Index);
				SaveManager.SavePlayerStats();
				SaveManager.SaveAllGameData();

				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetUpgradeRestoreSuccessText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
		}
		else if (productId == TPIAPManager.plane2Str)
		{
			AirplanePrefs	airplanePref	= airplanePrefs[MenuGlobals.iap_Plane2_Index];
			
			if (airplanePref.isLocked)
			{
				airplanePref.isLocked = false;
				SaveManager.SavePlaneStats(MenuGlobals.iap_Plane2_Index);
				SaveManager.SavePlayerStats();
				SaveManager.SaveAllGameData();

				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetUpgradeRestoreSuccessText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
		}
		else if (productId == TPIAPManager.plane3Str)
		{
			AirplanePrefs	airplanePref	= airplanePrefs[MenuGlobals.iap_Plane3_Index];
			
			if (airplanePref.isLocked)
			{
				airplanePref.isLocked = false;
				SaveManager.SavePlaneStats(MenuGlobals.iap_Plane3_Index);
				SaveManager.SavePlayerStats();
				SaveManager.SaveAllGameData();

				messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetUpgradeRestoreSuccessText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
			}
		}
	}
}
