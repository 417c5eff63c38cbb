/*
 * Runs the main menu scene. Awake looks up UI objects by name, spawns a row of display airplanes,
 * and syncs the settings widgets with the current audio and graphics state. Start then puts the
 * camera at the selected plane and slides the main menu in. Each Update is measured in real time
 * and does several jobs: it advances MenuGlobals.menuAnimationTimer, which gates most button
 * handlers, fades the dimming overlays, periodically deactivates panels whose MenuGlobals flag is
 * cleared, routes the Escape key, and fades planes by camera distance. FixedUpdate picks the
 * current sales campaign, and IAP events from TPIAPManager unlock the starter-kit plane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	
	/// <summary>
	/// Dimming overlay behind popups. Update moves its alpha toward 0.8 while
	/// isTransparentBackgroundActive is true and toward 0 otherwise, and deactivates the panel once
	/// alpha is near zero.
	/// </summary>
	private GameObject panelTransparency;
	private UISprite transparentBackgroundScript;
	private bool isTransparentBackgroundActive = false;
	
	/// <summary>
	/// Second overlay, which fades out once from scene start. When it reaches zero it is
	/// deactivated, its alpha is reset to 0.8, and the fading flag is cleared; no code in this
	/// class sets the flag again after Awake.
	/// </summary>
	private GameObject panelTransparency2;
	private UISprite transparentBackgroundScript2;
	private bool isTransparentBackground2FadingOut = true;
	
	private UIButton btnMainMoreGames;
	private MenuItemTweener panelMainBottom;
	private MenuItemTweener panelMainBottomLeft;
	private MenuItemTweener panelMainBottomRight;
	private MenuItemTweener panelMainLeft;
	private MenuPopupTweener imgMainLogo;
	private MenuItemTweener panelHighScore; public Transform panelHighScoreInnerTrans;
	private UILabel lblHighScoreValue;
	private UIButton btnMainLeaderboard;
	private UIButton btnMainAchievements;
	private GameObject btnMainGPSignIn;
	private GameObject btnMainGPSignOut;
	/// <summary>
	/// Last game-service availability seen by the once-per-second check in Update. A change from
	/// this value triggers the button reset there.
	/// </summary>
	private bool oldGPSingIn;
	private float gpSignInCheckTimer;
	
	/// <summary>
	/// Menu state seen by the previous UpdateAirplanes call. A difference from
	/// MenuGlobals.menuState starts the plane slide tween.
	/// </summary>
	private MenuState oldMenuState;
	/// <summary>
	/// airplanes and airplaneMaterials are filled together in AwakeAirplanes. Index i in both
	/// refers to the prefab airplaneList[i], which stands at x = i * planeDistance.
	/// </summary>
	private List<Transform> airplanes = new List<Transform>();
	private List<Material> airplaneMaterials = new List<Material>();
	private Shader alphaShader;
	private Shader diffuseShader;
	/// <summary>
	/// Recomputed every frame by CalculateShaders. It is true only while the camera is within 0.2
	/// units of some plane.
	/// </summary>
	public bool planeSelectionAvailable = true;
	
	private GameObject sldSettingsMusic;
	private GameObject sldSettingsSound;
	private UISlider sldSettingsMusicScript;
	private UISlider sldSettingsSoundScript;
	private GameObject btnSettingsMusicOn;
	private GameObject btnSettingsMusicOff;
	private GameObject btnSettingsSoundOn;
	private GameObject btnSettingsSoundOff;
	
	private GameObject imgSettingsGraphicsHigh;
	private GameObject imgSettingsGraphicsMedium;
	private GameObject imgSettingsGraphicsLow;
	private UISprite imgSettingsGraphicsHighScript;
	private UISprite imgSettingsGraphicsMediumScript;
	private UISprite imgSettingsGraphicsLowScript;
	private UIButton cbSettingsGraphics;
	private UILabel cbSettingsGraphicsLabel;
	private UIPopupList cbSettingsGraphicsPopupList;
	private UILabel lblSettingsGraphics;
	/// <summary>
	/// Set by the popup's click handler and cleared after one value change. Value changes caused by
	/// code, such as the assignment in AwakeButtons, are therefore ignored.
	/// </summary>
	private bool graphicsClickedByUser = false;
	
	private GameObject btnSettingsEnglish;
	private GameObject btnSettingsTurkish;
	
	private MenuPopupTweener panelSettings;
	private MenuPopupTweener panelStarterKit;
	private MenuPopupTweener panelInfo;
	
	private GameObject panelIAPObj;
	private GameObject panelCalibrationObj;
	private GameObject panelControlsObj;
	private GameObject panelInitialControlsObj;
	private GameObject panelGooglePlayPopupObj;
	private GameObject panelRateUsPopupObj;
	private GameObject panelLevelAwardObj;
	private GameObject panelRankAwardObj;
	private GameObject panelSettingsObj;
	private GameObject panelStarterKitObj;
	private GameObject panelInfoObj;
	private GameObject panelPopupMenuObj;
	
	
	private AirplaneManager airplaneManager;
	private List<AirplanePrefs> airplanePrefs;
	private AudioManager audioManager;
	private MenuGarageManager menuGarageManager;
	private MenuControlsManager menuControlsManager;
	private SwipeDetector swipeDetector;
	private MenuSocialManager menuSocialManager;
	private MissionGUIManager missionGUIManager;
	private MenuDifficultyManager menuDifficultyManager;
	private MessageBoxManager messageBoxManager;
	
	/// <summary>
	/// Real time at the end of the previous Update. Menu animations measured from it keep running
	/// regardless of Time.timeScale.
	/// </summary>
	private float lastRealTime = 0f;
	
	private GameObject btnMainMoreGamesObj;
	private GameObject btnMainCampaignObj;
	private GameObject panelMainCampaignDailyOfferObj;
	private GameObject lblMainCampaignHeaderObj;
	private UILabel lblMainCampaignHeader;
	private GameObject lblMainCampaignTimerObj;
	private UILabel lblMainCampaignTimer;
	/// <summary>
	/// Once the campaign button is clicked this stays true for the life of the component, which
	/// stops the blinking for good.
	/// </summary>
	private bool isCampaignButtonClicked = false;
	/// <summary>
	/// Tracks whether the campaign widgets currently replace the more-games button, so the swap in
	/// UpdateCampaigns runs once per transition instead of every step.
	/// </summary>
	private bool isCampaignButtonActive = false;
	private UILabel lblStarterKitBuy;
	
	/// <summary>
	/// Cached by UpdateCampaignStrings on every ActivateMainMenu, so FixedUpdate does not query
	/// LanguageHelper each step.
	/// </summary>
	private string campaignStarterKitStr;
	private string campaignBonus25Str;
	/// <summary>
	/// Seconds accumulated toward the next blink toggle. It is reset to 0 each time campaignBlink
	/// flips.
	/// </summary>
	private float campaignBlinkTimer = 0;
	private bool campaignBlink = false;
	
	public Transform panelMainLeftInnerTrans, lblPlaneNameTrans;
	

	// Use this for initialization
	void Awake ()
	{
		//hardcoded new ui notch
		if(Globals.hasNotch)
		{
			panelHighScoreInnerTrans.localPosition += new Vector3(60,0,0);
			panelMainLeftInnerTrans.localPosition += new Vector3(50,0,0);
			lblPlaneNameTrans.localPosition += new Vector3(50,0,0);

		}
		
		Globals.screenManager.InitializeScreen ();
		
		// Seeds the real-time clock, so the first Update delta covers only the time since Awake.
		lastRealTime = Time.realtimeSinceStartup;
		
		// Must be assigned before AwakeButtons runs, because that method reads the volume and mute
		// values from this manager.
		audioManager = GameObject.Find ("Audio Manager").GetComponent (typeof(AudioManager)) as AudioManager;
		menuGarageManager = gameObject.GetComponent<MenuGarageManager>();
		menuControlsManager = gameObject.GetComponent<MenuControlsManager>();
		swipeDetector = gameObject.GetComponent<SwipeDetector>();
		menuSocialManager = gameObject.GetComponent<MenuSocialManager>();
		missionGUIManager = gameObject.GetComponent<MissionGUIManager>();
		menuDifficultyManager = gameObject.GetComponent<MenuDifficultyManager>();
		messageBoxManager = gameObject.GetComponent<MessageBoxManager>();
		
		airplaneManager = (GameObject.Find ("Main Manager")).GetComponent<AirplaneManager> ();
		// Indexed by plane index. MenuGlobals.iap_StarterKitPlane_Index also indexes into this
		// list.
		airplanePrefs = airplaneManager.airplanePrefs;
		// alphaShader is used for faded, out-of-focus planes and diffuseShader for the plane the
		// camera is centred on. CalculateShaders switches between them.
		alphaShader = Shader.Find ("Custom/CustomVertexlitAlpha");
		diffuseShader = Shader.Find ("Mobile/VertexLit");
		
		// GameObject.Find returns only active objects, so every lookup here must run while the
		// panels are still active. Start deactivates several of them afterwards.
		panelTransparency = GameObject.Find ("panelTransparency");
		transparentBackgroundScript = GameObject.Find ("transparentBackground").GetComponent<UISprite>();
		
		panelTransparency2 = GameObject.Find ("panelTransparency2");
		transparentBackgroundScript2 = GameObject.Find ("transparentBackground2").GetComponent<UISprite>();
		isTransparentBackground2FadingOut = true;
		
		panelIAPObj = GameObject.Find ("panelIAP");
		panelCalibrationObj = GameObject.Find ("panelCalibration");
		panelControlsObj = GameObject.Find ("panelControls");
		panelInitialControlsObj = GameObject.Find ("panelInitialControls");
		panelGooglePlayPopupObj = GameObject.Find ("panelGooglePlayPopup");
		panelRateUsPopupObj = GameObject.Find ("panelRateUsPopup");
		panelLevelAwardObj = GameObject.Find ("panelLevelAward");
		panelRankAwardObj = GameObject.Find ("panelRankAward");
		panelSettingsObj = GameObject.Find ("panelSettings");
		panelStarterKitObj = GameObject.Find ("panelStarterKit");
		panelInfoObj = GameObject.Find ("panelInfo");
		panelPopupMenuObj = GameObject.Find ("panelPopupMenu");
		
		btnMainMoreGamesObj = GameObject.Find ("btnMainMoreGames");
		btnMainCampaignObj = GameObject.Find ("btnMainCampaign");
		panelMainCampaignDailyOfferObj = GameObject.Find ("panelMainCampaignDailyOffer");
		lblMainCampaignHeaderObj = GameObject.Find("lblMainCampaignHeader");
		lblMainCampaignHeader = lblMainCampaignHeaderObj.GetComponent<UILabel>();
		lblMainCampaignTimerObj = GameObject.Find("lblMainCampaignTimer");
		lblMainCampaignTimer = lblMainCampaignTimerObj.GetComponent<UILabel>();
		lblStarterKitBuy = GameObject.Find ("lblStarterKitBuy").GetComponent<UILabel> ();
		
		// AwakeButtons depends on audioManager and Globals.graphicsQuality being ready.
		// AwakePanels fetches tweeners from panels already found above.
		AwakeAirplanes ();
		AwakeButtons ();
		AwakePanels ();
		
		MenuGlobals.menuAnimationTimer = 0f; //buttonlarin animasyonlarini engeller
		
		audioManager.InGameMusicStop ();
		audioManager.InGameMusic2Stop ();
		// Unity reads this as seconds without input before the device screen may sleep.
		Screen.sleepTimeout = 120;
		
		MenuGlobals.ResetMenuGarbageCollector ();
		
		// Looked up before the next line deactivates it, since Find cannot locate an inactive
		// object.
		btnMainMoreGames = GameObject.Find ("btnMainMoreGames").GetComponent<UIButton>();
		btnMainMoreGamesObj.SetActive(false);
	}
	
	void OnDestroy()
	{
		// Removes the handlers that Start added to TPIAPManager's static events. Otherwise those
		// events would keep calling into a destroyed MenuManager.
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent -= OnPurchaseNonconsumableSuccess;
		TPIAPManager.iapPurchaseRestoreEvent -= OnPurchaseRestore;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The camera is placed directly, with no tween, so the first frame already shows the
		// selected plane.
		Camera.main.transform.position = CameraPositionAt (Globals.selectedPlane.index);
		// Run once before the first frame so the planes have the right shader and alpha
		// immediately.
		CalculateShaders ();
		ActivateMainMenu (0);
		MenuGlobals.activeGaragePanel = GaragePanel.None;
		
		// These panels were found in Awake while active. They are hidden here until an Activate
		// method turns them on.
		panelSettingsObj.SetActive(false);
		panelStarterKitObj.SetActive(false);
		panelInfoObj.SetActive(false);
		
		TPGameServicesManager.AuthenticateGameCenter();
		
		// Campaign widgets start hidden and isCampaignButtonActive starts false. The first
		// UpdateCampaigns call that finds a campaign then shows them.
		btnMainCampaignObj.SetActive(false);
		panelMainCampaignDailyOfferObj.SetActive(false);
		lblMainCampaignHeaderObj.SetActive(false);
		lblMainCampaignTimerObj.SetActive(false);
		isCampaignButtonActive = false;
		
		StartCoroutine("PopupAdShower");
		
		TPIAPManager.iapPurchaseNonconsumableSuccessEvent += OnPurchaseNonconsumableSuccess;
		TPIAPManager.iapPurchaseRestoreEvent += OnPurchaseRestore;
	}
	
	
	/// <summary>
	/// Runs once from Start. It waits briefly, decides on the banner, may show a menu popup ad, and
	/// finally caches an interstitial.
	/// </summary>
	IEnumerator PopupAdShower()
	{	
		yield return new WaitForSeconds(0.05f);
		
		// For example, a lifetimePlayCount of 3 shows the top banner, while 0 to 2 hide it. The
		// delayed second hide from HideBannerLater is skipped while the menu is still on the main
		// screen.
		if(Globals.playerStats.lifetimePlayCount > 2){
			TPAdmobManager.ShowTopBanner(true);
		} else {
			TPAdmobManager.HideBanner();
			StartCoroutine(HideBannerLater());
		}
		
		yield return new WaitForSeconds(0.05f);

		// No popup ad is shown once the rate-us popup has appeared. When the ad is shown, 4
		// seconds pass before the interstitial is cached.
		if(!MenuGlobals.hasRateUsPopupShown) {
			PopupAddManager.ShowPopupAd(PopupAddType.MenuAd);

			yield return new WaitForSeconds(4f);
		}

		PopupAddManager.CacheAdmobInterstitial();
	}
	
	void FixedUpdate ()
	{
		// Campaign state is recomputed every physics step, so it follows the date and purchase
		// availability without a separate trigger.
		UpdateCampaigns();
	}
	
	
	private void UpdateCampaignStrings()
	{
		campaignStarterKitStr = LanguageHelper.GetStarterKitText();
		campaignBonus25Str = LanguageHelper.GetBonus25Text();
	}
	
	
	private void UpdateCampaigns()
	{
		// Both flags are cleared before the checks below. A campaign therefore ends on the first
		// step its conditions fail.
		Globals.hasDiscountCampaign = false;
		Globals.hasStarterKitCampaign = false;
		DateTime localDate = DateTime.Now;
		int dayOfMonth = localDate.Day;
		// The starter kit needs four things: ads not permanently removed, the starter-kit plane
		// still locked, the product available, and fewer than 30 lifetime plays. It takes
		// precedence over any discount.
		if(!Globals.playerStats.hasPermanentRemoveAds && 
				airplanePrefs[MenuGlobals.iap_StarterKitPlane_Index].isLocked && TPIAPManager.starterkitIsAvailable && Globals.playerStats.lifetimePlayCount < 30)
		{
			Globals.hasStarterKitCampaign = true;
		}
		else if(TPIAPManager.gem3xIsAvailable && TPIAPManager.coin3xIsAvailable)
		{
			// The discount runs only on the 5th, 15th and 25th of the month, and only while both
			// triple-value products are available. For example, the 15th selects DiscountSet4.
			if(dayOfMonth == 5 || dayOfMonth == 15 || dayOfMonth == 25)
			{
				{
					Globals.hasDiscountCampaign = true;
					if(dayOfMonth == 5)
					{
						Globals.discountCampaignType = DiscountCampaignType.DiscountSet3;
					}
					else if(dayOfMonth == 15)
					{
						Globals.discountCampaignType = DiscountCampaignType.DiscountSet4;
					}
					else
					{
						Globals.discountCampaignType = DiscountCampaignType.DiscountSet5;
					}
				}
			}
		}
		
		Globals.hasAnyCampaign = Globals.hasDiscountCampaign || Globals.hasStarterKitCampaign;
		
		if(Globals.hasAnyCampaign)
		{
			if(isCampaignButtonClicked)
			{
				campaignBlink = true;
			}
			else
			{
				// This method runs in FixedUpdate, where Unity's Time.deltaTime returns the fixed
				// timestep. campaignBlink flips after just over 1 second has accumulated.
				campaignBlinkTimer += Time.deltaTime;
				if(campaignBlinkTimer > 1)
				{
					campaignBlink = !campaignBlink;
					campaignBlinkTimer = 0;
				}
			}
			

			// The first step with a campaign shows the campaign button and header and hides the
			// more-games button. isCampaignButtonActive then blocks repeating this.
			if(!isCampaignButtonActive)
			{
				if(!btnMainCampaignObj.activeSelf)
				{
					btnMainCampaignObj.SetActive(true);
				}
				
				if(!lblMainCampaignHeaderObj.activeSelf)
				{
					lblMainCampaignHeaderObj.SetActive(true);
				}
				
				btnMainMoreGamesObj.SetActive(false);
				isCampaignButtonActive = true;
			}
			
			// Keeps the daily-offer panel active exactly when campaignBlink is false. Comparing
			// first avoids calling SetActive every step; after a click, blink stays true and the
			// panel stays hidden.
			if(panelMainCampaignDailyOfferObj.activeSelf == campaignBlink)
			{
				panelMainCampaignDailyOfferObj.SetActive(!campaignBlink);
			}
			
			// When both campaigns could apply, the starter-kit text wins, matching the precedence
			// above. Only the discount shows a countdown.
			if(Globals.hasStarterKitCampaign)
			{
				lblMainCampaignHeader.text = campaignStarterKitStr;
			}
			else if(Globals.hasDiscountCampaign)
			{
				lblMainCampaignHeader.text = campaignBonus25Str;
				
				if(!lblMainCampaignTimerObj.activeSelf)
				{
					lblMainCampaignTimerObj.SetActive(true);
				}
				
				// Time left until 23:59:59.999 today. At 20:30:00 this is 03:29:59.999, and
				// Substring(0,8) of its hh:mm:ss.fffffff text gives "03:29:59".
				TimeSpan ts = new DateTime(localDate.Year, localDate.Month, localDate.Day, 23, 59, 59, 999) - localDate;
				lblMainCampaignTimer.text = ts.ToString().Substring(0,8);
			}
		}
		else
		{
			// Reverses the swap done above once the campaign ends. The more-games button returns
			// and each campaign widget is hidden if it is still active.
			if(isCampaignButtonActive)
			{
				btnMainMoreGamesObj.SetActive(true);
				
				if(btnMainCampaignObj.activeSelf)
				{
					btnMainCampaignObj.SetActive(false);
				}
				
				if(panelMainCampaignDailyOfferObj.activeSelf)
				{
					panelMainCampaignDailyOfferObj.SetActive(false);
				}
				
				if(lblMainCampaignHeaderObj.activeSelf)
				{
					lblMainCampaignHeaderObj.SetActive(false);
				}
				
				if(lblMainCampaignTimerObj.activeSelf)
				{
					lblMainCampaignTimerObj.SetActive(false);
				}
				
				isCampaignButtonActive = false;
			}
		}
	}
	
	public void OnMainCampaignClicked()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready)
		{
			return;
		}
		
		// Stops the blinking for the rest of this component's life, as described at the field.
		isCampaignButtonClicked = true;
		
		if(Globals.hasStarterKitCampaign)
		{
			// The buy label gets the localized buy text with the store price in parentheses before
			// the starter-kit panel slides in.
			lblStarterKitBuy.text = LanguageHelper.GetMessageBoxBuyText() + " (" + TPIAPManager.starterkitPrice + ")";
			DeactivateMainMenu(0f);
			ActivateStarterKitMenu(0f);
		}
		else if(Globals.hasDiscountCampaign)
		{
			// During a discount campaign, the button opens the garage store instead of a panel
			// here.
			menuGarageManager.OnGarageStoreClicked();
		}
	}
	
	void Update ()
	{
		CalculateShaders ();
		
		float realTime = Time.realtimeSinceStartup;
		// Real-time delta since the previous frame. It drives every fade and timer in this method
		// except the game-service check, which uses Time.deltaTime.
		float deltaTimeRealTime = realTime - lastRealTime;
		
		// Buttons unlock once the timer exceeds 0.75 seconds plus the global delay. For example,
		// ActivateMainMenu(0) leaves handlers returning early for the first 0.75 seconds.
		MenuGlobals.menuAnimationTimer += deltaTimeRealTime;
		if(MenuGlobals.menuAnimationTimer > 0.75f + MenuGlobals.menuButtonGlobalDelay){
			MenuGlobals.menuButtonMode = MenuButtonMode.Ready;
		}else{
			MenuGlobals.menuButtonMode = MenuButtonMode.Animating;
		}

		Color transColor = transparentBackgroundScript.color;
		if(isTransparentBackgroundActive){
			// Alpha moves toward its target by the frame delta, clamped at 0.8 or 0. For example,
			// 0.75 plus a delta of 0.1 gives 0.8.
			transColor.a = (transColor.a + deltaTimeRealTime) < 0.8f ? (transColor.a + deltaTimeRealTime) : 0.8f;
		}else{
			transColor.a = (transColor.a - deltaTimeRealTime) > 0.0f ? (transColor.a - deltaTimeRealTime) : 0.0f;
		}
		
		// Below 0.001 the overlay counts as invisible, so the panel is deactivated rather than
		// drawn transparent. The color is written only while it remains visible.
		if(transColor.a <= 0.001f)
		{
			if(panelTransparency.activeSelf)
			{
				panelTransparency.SetActive(false);
			}
		}
		else
		{
			if(!panelTransparency.activeSelf)
			{
				panelTransparency.SetActive(true);
			}
			transparentBackgroundScript.color = transColor;
		}
		
		if(isTransparentBackground2FadingOut)
		{
			Color transColor2 = transparentBackgroundScript2.color;
			transColor2.a = (transColor2.a - deltaTimeRealTime) > 0.0f ? (transColor2.a - deltaTimeRealTime) : 0.0f;
			if(transColor2.a <= 0.001f)
			{
				panelTransparency2.SetActive(false);
				isTransparentBackground2FadingOut = false;
				transColor2.a = 0.8f;
			}
			transparentBackgroundScript2.color = transColor2;
		}

		// Every 2 real seconds, any panel whose MenuGlobals flag has been cleared but whose object
		// is still active is deactivated. The Deactivate methods reset this timer, so a closing
		// panel has 2 seconds to finish its move-out before it is hidden.
		MenuGlobals.menuGarbageCollectorTimer += deltaTimeRealTime;
		if(MenuGlobals.menuGarbageCollectorTimer > 2f) {
			if(!MenuGlobals.isPanelStoreActive && panelIAPObj.activeSelf){
				panelIAPObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelCalibrationsActive && panelCalibrationObj.activeSelf){
				panelCalibrationObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelControlsActive && panelControlsObj.activeSelf){
				panelControlsObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelInitialControlsActive && panelInitialControlsObj.activeSelf){
				panelInitialControlsObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelGooglePlayPopupActive && panelGooglePlayPopupObj.activeSelf){
				panelGooglePlayPopupObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelRateUsPopupActive && panelRateUsPopupObj.activeSelf){
				panelRateUsPopupObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelLevelAwardActive && panelLevelAwardObj.activeSelf){
				panelLevelAwardObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelRankAwardActive && panelRankAwardObj.activeSelf){
				panelRankAwardObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelSettingsActive && panelSettingsObj.activeSelf){
				panelSettingsObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelStarterKitActive && panelStarterKitObj.activeSelf){
				panelStarterKitObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelInfoActive && panelInfoObj.activeSelf){
				panelInfoObj.SetActive(false);
			}
			if(!MenuGlobals.isPanelPopupMenuActive && panelPopupMenuObj.activeSelf){
				panelPopupMenuObj.SetActive(false);
			}
			
			MenuGlobals.menuGarbageCollectorTimer = 0f;
		}
		
		// Escape closes the topmost thing in a fixed priority order: an open message box, then
		// each overlay panel, then the garage or difficulty screen. Only on the bare main menu
		// does it open the quit dialog.
		if(Input.GetKeyDown (KeyCode.Escape)) { 
			if(messageBoxManager.IsActive())
			{
				// A message box that does not allow closing, such as the purchase wait box,
				// swallows Escape.
				if(messageBoxManager.CanBeClosed())
				{
					messageBoxManager.OnMessageBoxCloseClicked();
				}
			}
			else if(MenuGlobals.isPanelStoreActive){
				menuGarageManager.OnGarageStoreCloseClicked ();
			}else if(MenuGlobals.isPanelCalibrationsActive){
				menuControlsManager.OnCalibrationCloseClicked ();
			}else if(MenuGlobals.isPanelControlsActive){
				OnControlsCloseClicked ();
			}else if(MenuGlobals.isPanelInitialControlsActive){
				menuDifficultyManager.OnInitialControlsCloseClicked ();
			}else if(MenuGlobals.isPanelGooglePlayPopupActive){
				menuSocialManager.OnGooglePlayPopupLaterClicked ();
			}else if(MenuGlobals.isPanelRateUsPopupActive){
				menuSocialManager.OnRateUsPopupLaterClicked ();
			}else if(MenuGlobals.isPanelLevelAwardActive){
				missionGUIManager.OnLevelAwardCloseClicked ();
			}else if(MenuGlobals.isPanelRankAwardActive){
				missionGUIManager.OnRankAwardCloseClicked ();
			}else if(MenuGlobals.isPanelSettingsActive){
				OnSettingsCloseClicked ();
			}else if(MenuGlobals.isPanelStarterKitActive){
				OnStarterKitCloseClicked ();
			}else if(MenuGlobals.isPanelInfoActive){
				OnInfoCloseClicked ();
			}else if(MenuGlobals.isPanelPopupMenuActive){
				menuGarageManager.OnGarageMissionsCloseClicked ();
			}else if(MenuGlobals.menuState == MenuState.GarageMenu){
				OnGarageBackClicked();
			}else if(MenuGlobals.menuState == MenuState.DifficultyMenu){
				menuGarageManager.OnDifficultyBackClicked();
			}
			else{
				bool isCached = false;
				// Reports to the quit dialog whether an interstitial is cached. This is reported
				// only while ads are not permanently removed.
				if(!Globals.playerStats.hasPermanentRemoveAds && TPAdmobManager.HasCachedInsterstitial()) {
						isCached = true;
				}
				messageBoxManager.MoveIn(MessageBoxType.Quit, LanguageHelper.GetQuitMessageText(), LanguageHelper.GetQuitText(), true, true, isCached);
			}
		}
		
		gpSignInCheckTimer += Time.deltaTime;
		// Game-service availability is polled about once per second. On any change, both sign-in
		// buttons are hidden, leaderboard and achievements are disabled, and the new state is
		// stored.
		if(gpSignInCheckTimer > 1f) {
			bool newGPSingIn = TPGameServicesManager.IsGameServiceAvailable();
			if(newGPSingIn != oldGPSingIn) {
				btnMainGPSignIn.SetActive(false);
				btnMainGPSignOut.SetActive(false);
				btnMainLeaderboard.isEnabled = false;
				btnMainAchievements.isEnabled = false;
				oldGPSingIn = newGPSingIn;
			}
			gpSignInCheckTimer = 0f;
		}
		UpdateAirplanes ();
		UpdatePlaneSelection ();
		// Taken after all updates, so the next frame's delta includes this frame's own processing
		// time.
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	private void CalculateShaders()
	{
		// Starts false and becomes true only if some plane passes the 0.2-unit test below.
		planeSelectionAvailable = false;
		
		// Subtracting cameraXOffset undoes CameraPositionAt. A camera placed for plane i therefore
		// measures a distance of 0 to that plane's x of i * planeDistance.
		float offsettedCameraMainX = Camera.main.transform.position.x-MenuGlobals.cameraXOffset;
		for(int i=0; i<airplaneMaterials.Count; i++){
			float distance = Mathf.Abs(offsettedCameraMainX - (i*MenuGlobals.planeDistance));
			if(distance < 0.2f){
				planeSelectionAvailable = true;
				// Shader names are compared so the shader and trail objects change only on a
				// transition, not every frame. The focused plane gets the opaque shader with its
				// trails shown.
				if(airplaneMaterials[i].shader.name != diffuseShader.name) {
					airplaneMaterials[i].shader = diffuseShader;
					airplanes[i].Find("Trail1").gameObject.SetActive(true);
					airplanes[i].Find("Trail2").gameObject.SetActive(true);
				}
			}else{
				if(airplaneMaterials[i].shader.name != alphaShader.name) {
					airplaneMaterials[i].shader = alphaShader;
					airplanes[i].Find("Trail1").gameObject.SetActive(false);
					airplanes[i].Find("Trail2").gameObject.SetActive(false);
				}
				
				// Alpha falls off linearly with distance. At half a plane spacing, 1 - 0.5 * 1.5
				// gives 0.25, and from two thirds of a spacing onward the plane is fully
				// transparent.
				float toAlpha = Mathf.Clamp(1.0f - (distance / (MenuGlobals.planeDistance))*1.50f, 0f, 1f);
				airplaneMaterials[i].SetColor("_Color", new Color(1f,1f,1f,toAlpha));
			}
		}
	}
	
	private void AwakeAirplanes ()
	{
		//airplanelar..
		for (int i=0; i<airplaneManager.airplaneList.Count; i++){
			// Plane i is placed at x = i * planeDistance and y = 7. That height matches the "out"
			// end of the slide tween, so the planes start raised.
			GameObject plane = (GameObject)Instantiate (airplaneManager.airplaneList[i], new Vector3(i*MenuGlobals.planeDistance, 7, 0), Quaternion.Euler (new Vector3 (10.3f, 153, 344)));
			plane.transform.localScale = new Vector3 (10, 10, 10);
			
			MonoBehaviour[] monoBehaviourArray = plane.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour monoBehaviour in monoBehaviourArray)
			{
                // Only components whose type derives from AirplanePrefs stay enabled. The gameplay
                // scripts of the showroom copy are turned off.
                if(!monoBehaviour.GetType().IsSubclassOf(typeof(AirplanePrefs))){
					monoBehaviour.enabled = false;
				}
			}

			plane.AddComponent<MenuAirplaneHandler>();
			
			int count = plane.transform.childCount;
			for(int j = 0; j < count; j++) {
				Transform child = plane.transform.GetChild(j);
				// Every child except the listed propeller and fire objects is hidden on the
				// display copy.
				if(child.name != "Propeller" && child.name != "Propeller2" && child.name != "Fire1" && child.name != "Fire2" && child.name != "p40_prop001"){
					child.gameObject.SetActive(false);
				}
			}
			plane.GetComponent<Rigidbody>().GetComponent<Collider>().enabled = false;
			// This is the renderer's shared material, so the shader and color changes made here
			// and in CalculateShaders apply to the material asset itself, not a per-instance copy.
			Material planeMaterial = plane.GetComponent<Renderer>().sharedMaterial; 
			planeMaterial.shader = alphaShader;
			
			airplaneMaterials.Add(planeMaterial);
			airplanes.Add(plane.transform);
		}
		// UpdatePlaneSelection uses this count to keep the selected index inside the row.
		MenuGlobals.planeCount = airplaneManager.airplaneList.Count;
	}
	
	void AwakeButtons ()
	{	
		panelMainBottom = GameObject.Find ("panelMainBottom").GetComponent<MenuItemTweener> ();
		panelMainBottomLeft = GameObject.Find ("panelMainBottomLeft").GetComponent<MenuItemTweener> ();
		panelMainBottomRight = GameObject.Find ("panelMainBottomRight").GetComponent<MenuItemTweener> ();
		panelMainLeft = GameObject.Find ("panelMainLeft").GetComponent<MenuItemTweener> ();
		imgMainLogo = GameObject.Find ("imgMainLogo").GetComponent<MenuPopupTweener> ();
		panelHighScore = GameObject.Find ("panelHighScore").GetComponent<MenuItemTweener> ();
		lblHighScoreValue = GameObject.Find ("lblHighScoreValue").GetComponent<UILabel> ();
		btnMainLeaderboard = GameObject.Find ("btnMainLeaderboard").GetComponent<UIButton> ();
		// Leaderboard and achievements buttons start disabled and hidden. The game-service check
		// in Update also keeps them disabled.
		btnMainLeaderboard.isEnabled = false;
		btnMainLeaderboard.gameObject.SetActive(false);
		btnMainAchievements = GameObject.Find ("btnMainAchievements").GetComponent<UIButton> ();
		
		GameObject.Find ("btnMainInfo").GetComponent<UIButton> ().gameObject.SetActive(false);
		GameObject.Find ("btnGarageStore").GetComponent<UIButton> ().gameObject.SetActive(false);
		
		btnMainAchievements.isEnabled = false;
		btnMainAchievements.gameObject.SetActive(false);
		
		btnMainGPSignIn = GameObject.Find ("btnMainGPSignIn");
		btnMainGPSignOut = GameObject.Find ("btnMainGPSignOut");
		btnMainGPSignOut.SetActive(false);
		oldGPSingIn = false;
		
		
		sldSettingsMusic = GameObject.Find ("sldSettingsMusic");
		sldSettingsSound = GameObject.Find ("sldSettingsSound");
		sldSettingsMusicScript = sldSettingsMusic.GetComponent<UISlider>();
		sldSettingsSoundScript = sldSettingsSound.GetComponent<UISlider>();
		btnSettingsMusicOff = GameObject.Find ("btnSettingsMusicOff");
		btnSettingsMusicOn = GameObject.Find ("btnSettingsMusicOn");
		btnSettingsSoundOff = GameObject.Find ("btnSettingsSoundOff");
		btnSettingsSoundOn = GameObject.Find ("btnSettingsSoundOn");
		
		// The slider values and mute buttons start from the AudioManager's current state. Each
		// slider is hidden while its channel is muted.
		sldSettingsMusicScript.value = audioManager.MusicVolume;
		sldSettingsSoundScript.value = audioManager.SfxVolume;
		btnSettingsMusicOn.SetActive(!audioManager.MusicMute);
		btnSettingsMusicOff.SetActive(audioManager.MusicMute);
		sldSettingsMusic.SetActive(!audioManager.MusicMute);
		btnSettingsSoundOn.SetActive(!audioManager.SfxMute);
		btnSettingsSoundOff.SetActive(audioManager.SfxMute);
		sldSettingsSound.SetActive(!audioManager.SfxMute);
		
		imgSettingsGraphicsHigh = GameObject.Find ("imgSettingsGraphicsHigh");
		imgSettingsGraphicsMedium = GameObject.Find ("imgSettingsGraphicsMedium");
		imgSettingsGraphicsLow = GameObject.Find ("imgSettingsGraphicsLow");
		cbSettingsGraphicsPopupList = GameObject.Find ("cbSettingsGraphics").GetComponent<UIPopupList>();
		
		// Exactly one quality image is shown, for the current level. The popup value is set from
		// the enum name, so its option strings must match GraphicsQuality names.
		imgSettingsGraphicsHigh.SetActive(Globals.graphicsQuality == GraphicsQuality.High);
		imgSettingsGraphicsMedium.SetActive(Globals.graphicsQuality == GraphicsQuality.Medium);
		imgSettingsGraphicsLow.SetActive(Globals.graphicsQuality == GraphicsQuality.Low);
		cbSettingsGraphicsPopupList.value = Globals.graphicsQuality.ToString();
		
		btnSettingsEnglish = GameObject.Find ("btnSettingsEnglish");
		btnSettingsTurkish = GameObject.Find ("btnSettingsTurkish");
		UpdateSettingsLanguageButtons();
		
		btnMainGPSignIn.SetActive(false);
		btnMainGPSignOut.SetActive(false);

		// Overwrites the text of the first UILabel on the English button's Label child with a
		// fixed string.
		btnSettingsEnglish.transform.Find("Label").gameObject.GetComponents<UILabel>()[0].text = "中文";
	}
	
	void AwakePanels ()
	{
		// These are the tweeners of the same panel objects that Awake found, used by the Activate
		// and Deactivate methods below.
		panelSettings = GameObject.Find ("panelSettings").GetComponent<MenuPopupTweener>();
		panelStarterKit = GameObject.Find ("panelStarterKit").GetComponent<MenuPopupTweener>();
		panelInfo = GameObject.Find ("panelInfo").GetComponent<MenuPopupTweener>();
	}
	
	private void UpdateSettingsLanguageButtons()
	{
		// The English button is shown and the Turkish one hidden regardless of the current
		// language.
		btnSettingsTurkish.SetActive(false);
		btnSettingsEnglish.SetActive(true);

	}
	
	public void ActivateTransparentBackground ()
	{
		isTransparentBackgroundActive = true;
	}
	
	public void DeactivateTransparentBackground ()
	{
		isTransparentBackgroundActive = false;
	}
	
	public void ActivateMainMenu (float delay)
	{
		// Resetting the timer locks the buttons for 0.75 seconds plus the delay. The cached
		// campaign texts are also refreshed, so they follow the current language.
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		MenuGlobals.menuState = MenuState.MainMenu;
		UpdateCampaignStrings();
		
		panelMainBottom.MoveIn(false);
		panelMainBottomLeft.MoveIn(false);
		panelMainBottomRight.MoveIn(false);
		imgMainLogo.MoveIn (false);
	}
	
	private void DeactivateMainMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		
		panelMainBottom.MoveOut(false);
		panelMainBottomLeft.MoveOut(false);
		panelMainBottomRight.MoveOut(false);
		imgMainLogo.MoveOut (false);
	}
	
	private void ActivateSettingsMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		// The flag is set and the object activated before MoveIn, because the 2-second sweep in
		// Update may have deactivated this panel earlier.
		MenuGlobals.isPanelSettingsActive = true;
		
		panelSettings.gameObject.SetActive(true);
		panelSettings.MoveIn(false);
		panelMainLeft.MoveIn(false);
	}
	
	private void DeactivateSettingsMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		// Clearing the flag lets the Update sweep hide the panel. Resetting the sweep timer gives
		// the move-out a full 2 seconds first.
		MenuGlobals.isPanelSettingsActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		
		panelSettings.MoveOut(false);
		panelMainLeft.MoveOut(false);
	}
	
	private void ActivateStarterKitMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		// Same pattern as the settings panel: the flag is set and the object activated before the
		// tween.
		MenuGlobals.isPanelStarterKitActive = true;
		
		panelStarterKit.gameObject.SetActive(true);
		panelStarterKit.MoveIn(false);
	}
	
	private void DeactivateStarterKitMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		// Same pattern as the settings panel: the flag is cleared and the sweep timer reset.
		MenuGlobals.isPanelStarterKitActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		
		panelStarterKit.MoveOut(false);
	}
	
	private void ActivateInfoMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		// Same pattern as the settings panel: the flag is set and the object activated before the
		// tween.
		MenuGlobals.isPanelInfoActive = true;
		
		panelInfo.gameObject.SetActive(true);
		panelInfo.MoveIn(false);
	}
	
	private void DeactivateInfoMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		// Same pattern as the settings panel: the flag is cleared and the sweep timer reset.
		MenuGlobals.isPanelInfoActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		
		panelInfo.MoveOut(false);
	}
	
	public void OnMainGarageClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The high-score panel appears only for scores above 10. The format inserts group
		// separators, so 12345 shows as "12,345".
		if(Globals.playerStats.localMaxScore > 10) {
			lblHighScoreValue.text = string.Format ("{0:#,###0}", Globals.playerStats.localMaxScore);
			MenuGlobals.menuButtonGlobalDelay = 0.6f;
			panelHighScore.MoveIn (false);
		}
		
		DeactivateMainMenu (0f);
		// The garage starts with the move-out time as its delay, so it enters after the main menu
		// has left.
		menuGarageManager.ActivateGarageMenu (MenuGlobals.menuButtonMoveOutTime);
		
		// The banner is hidden now and again after 3 seconds by HideBannerLater.
		TPAdmobManager.HideBanner();
		StartCoroutine(HideBannerLater());
	}
	
	IEnumerator HideBannerLater()
	{
		// Three seconds later the banner is hidden a second time, unless the player has returned
		// to the main menu by then.
		yield return new WaitForSeconds(3);
		
		if(MenuGlobals.menuState != MenuState.MainMenu) {
			TPAdmobManager.HideBanner();
		}
	}
	
	public void OnMainSettingsClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The sliders are resynced from AudioManager each time settings open.
		sldSettingsMusicScript.value = audioManager.MusicVolume;
		sldSettingsSoundScript.value = audioManager.SfxVolume;
		DeactivateMainMenu (0f);
		ActivateSettingsMenu ( 0f);
	}
	
	public void OnMainMoreGamesClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The current lifetime play count is stored and saved before the external store page
		// opens.
		Globals.playerActions.lastPlayCountWhenMoreAppsClicked = Globals.playerStats.lifetimePlayCount;
		SaveManager.SavePlayerActions();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	
	public void OnMainQuadelorClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Application.OpenURL("market://details?id=com.example.trafficracer");
	}
	
	public void OnMainLeaderboardClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		TPGameServicesManager.ShowLeaderboards();
	}
	
	public void OnMainAchievementsClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		TPGameServicesManager.ShowAchievements();
	}
	
	public void OnMainInfoClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		DeactivateSettingsMenu (0f);
		ActivateInfoMenu( MenuGlobals.menuButtonMoveOutTime);
	}
	
	public void OnMainStatsClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
	}
	
	public void OnMainGPSignInClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		// The player's choice to connect at start is saved before authentication begins. Sign-out
		// clears and saves the same flag.
		Globals.playerActions.tryToConnectGPGSAtStart = true;
		SaveManager.SavePlayerActions ();
		TPGameServicesManager.AuthenticateGooglePlay();
	}
	
	public void OnMainGPSignOutClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.playerActions.tryToConnectGPGSAtStart = false;
		SaveManager.SavePlayerActions ();
		TPGameServicesManager.SignOutGooglePlay();
	}
	
	public void OnGarageBackClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The high-score panel leaves only if it was shown on entry, which uses the same score
		// test as OnMainGarageClicked.
		if(Globals.playerStats.localMaxScore > 10) {
			MenuGlobals.menuButtonGlobalDelay = 0.3f;
			panelHighScore.MoveOut (false);
		}
		
		// The plane selection and game data are saved before leaving the garage, so a swipe-chosen
		// plane persists.
		SaveManager.SaveSelectedPlaneIndex ();
		SaveManager.SaveAllGameData ();
		menuGarageManager.DeactivateGarageMenu (0f);
		ActivateMainMenu (MenuGlobals.menuButtonMoveOutTime);
		
		TPAdmobManager.ShowTopBanner(true);
	}
	
	public void OnControlsCloseClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// Controls settings are saved before the controls menu closes and the main menu returns.
		SaveManager.SaveSettings();
		SaveManager.SaveAllGameData ();
		menuControlsManager.DeactivateControlsMenu (0f);
		ActivateMainMenu (0f);
	}
	
	public void OnSettingsCloseClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// Settings and language are saved before the overlay fades and the main menu returns.
		SaveManager.SaveSettings();
		SaveManager.SaveLanguage();
		SaveManager.SaveAllGameData ();
		
		DeactivateTransparentBackground ();
		DeactivateSettingsMenu (0f);
		ActivateMainMenu (0f);
	}
	
	public void OnSettingsMusicOffClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The "Off" button is the one visible while muted, as set up in AwakeButtons. Clicking it
		// unmutes music and shows the volume slider again.
		btnSettingsMusicOn.SetActive(true);
		btnSettingsMusicOff.SetActive(false);
		audioManager.MusicMute = false;
		sldSettingsMusic.SetActive(true);
	}
	
	public void OnSettingsMusicOnClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The "On" button is visible while unmuted. Clicking it mutes music and hides the volume
		// slider.
		btnSettingsMusicOn.SetActive(false);
		btnSettingsMusicOff.SetActive(true);
		audioManager.MusicMute = true;
		sldSettingsMusic.SetActive(false);
	}
	
	public void OnSettingsSoundOffClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// Same pattern as music: clicking the visible "Off" button unmutes effects and shows their
		// slider.
		btnSettingsSoundOn.SetActive(true);
		btnSettingsSoundOff.SetActive(false);
		audioManager.SfxMute = false;
		sldSettingsSound.SetActive(true);
	}
	
	public void OnSettingsSoundOnClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// Clicking the visible "On" button mutes effects and hides their slider.
		btnSettingsSoundOn.SetActive(false);
		btnSettingsSoundOff.SetActive(true);
		audioManager.SfxMute = true;
		sldSettingsSound.SetActive(false);
	}
	
	public void OnSettingsMusicSliderChange ()
	{
		// No ready check here, so the volume follows the slider live, even during animations.
		audioManager.MusicVolume = sldSettingsMusicScript.value;
	}
	
	public void OnSettingsSoundSliderChange ()
	{
		audioManager.SfxVolume = sldSettingsSoundScript.value;
	}

	public void OnSettingsGraphicsClicked() {
		graphicsClickedByUser = true;
	}
	
	public void OnSettingsGraphicsValueChanged ()
	{
		if(graphicsClickedByUser)
		{
			GraphicsQuality newQuality = GraphicsQuality.Low;
			
			// Any popup value other than "Medium" or "High" maps to Low.
			if(cbSettingsGraphicsPopupList.value == "Medium")
			{	
				newQuality = GraphicsQuality.Medium;
			}
			else if(cbSettingsGraphicsPopupList.value == "High")
			{
				newQuality = GraphicsQuality.High;
			}
			
			// Images are updated and Globals.AdjustGraphicsQuality is called only on an actual
			// change. The user-click flag is cleared either way.
			if(Globals.graphicsQuality != newQuality)
			{
				Globals.graphicsQuality = newQuality;

				imgSettingsGraphicsHigh.SetActive(Globals.graphicsQuality == GraphicsQuality.High);
				imgSettingsGraphicsMedium.SetActive(Globals.graphicsQuality == GraphicsQuality.Medium);
				imgSettingsGraphicsLow.SetActive(Globals.graphicsQuality == GraphicsQuality.Low);
				
				Globals.AdjustGraphicsQuality();
			}

			graphicsClickedByUser = false;
		}

	}
	
	public void OnSettingsEnglishClicked ()
	{
	}
	
	public void OnSettingsTurkishClicked ()
	{
	}
	
	public void OnSettingsControlsClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// The controls menu starts with the move-out delay, so it enters after the settings panel
		// has left.
		DeactivateSettingsMenu (0f);
		menuControlsManager.ActivateControlsMenu (MenuGlobals.menuButtonMoveOutTime);
	}
	
	public void OnInfoVisitWebClicked ()
	{
		Application.OpenURL("http://www.studio.example");
	}
	
	public void OnInfoVisitFacebookClicked ()
	{
		Application.OpenURL("http://www.facebook.com/examplegame");
	}
	
	public void OnInfoVisitTwitterClicked ()
	{
		Application.OpenURL("http://www.twitter.com/examplegame");
	}
	
	public void OnInfoCloseClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		DeactivateInfoMenu (0f);
		// Closing the info panel returns straight to the main menu.
		ActivateMainMenu (0f);
	}
	
	public void OnStarterKitBuyClicked ()
	{
		// Starts the store purchase and opens a wait message box with no OK button and closing
		// disabled. OnPurchaseNonconsumableSuccess later enables both.
		TPIAPManager.PurchaseNonconsumableProduct(TPIAPManager.starterkitStr);
		messageBoxManager.MoveIn(MessageBoxType.Info, LanguageHelper.GetPleaseWaitText(), LanguageHelper.GetMessageBoxOKText(), false, false, false);
	}
	
	public void OnStarterKitCloseClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		// Saves settings, language and game data, then fades the overlay and returns to the main
		// menu.
		SaveManager.SaveSettings();
		SaveManager.SaveLanguage();
		SaveManager.SaveAllGameData ();
		
		DeactivateTransparentBackground ();
		DeactivateStarterKitMenu (0f);
		ActivateMainMenu (0f);
	}
	
	/// <summary>
	/// Same steps as OnStarterKitCloseClicked but without the ready check. Purchase callbacks can
	/// therefore close the panel while an animation is still running.
	/// </summary>
	public void ForceCloseStarterKitMenu()
	{
		SaveManager.SaveSettings();
		SaveManager.SaveLanguage();
		SaveManager.SaveAllGameData ();
		
		DeactivateTransparentBackground ();
		DeactivateStarterKitMenu (0f);
		ActivateMainMenu (0f);
	}
	
	
	private void UpdateAirplanes ()
	{
		// Acts only on a change of menu state. Entering the main menu raises the planes, and going
		// from main menu to garage lowers them.
		if(oldMenuState != MenuGlobals.menuState) 
		{
			if(MenuGlobals.menuState == MenuState.MainMenu){
				MoveAirplanesOut();
			}else if(MenuGlobals.menuState == MenuState.GarageMenu && oldMenuState == MenuState.MainMenu){
				MoveAirplanesIn();
			}
			
			oldMenuState = MenuGlobals.menuState;
		}
	}
	
	
	// A swipe on the garage's plane tab selects the next (left) or previous (right) plane and moves
	// the camera to it; CalculateShaders allows Play once the camera has arrived.
	private void UpdatePlaneSelection ()
	{
		SwipeDetector.SwipeDirection swipe = swipeDetector.lastSwipe;
		// The swipe is consumed every frame, even when it is rejected below. A swipe made outside
		// the garage plane tab is therefore never applied later.
		swipeDetector.lastSwipe = SwipeDetector.SwipeDirection.None;
		// A left swipe selects index + 1 and a right swipe index - 1. A move past either end of
		// the row, or no swipe at all, returns early.
		int index = Globals.selectedPlane.index + (swipe == SwipeDetector.SwipeDirection.Left ? 1 : (swipe == SwipeDetector.SwipeDirection.Right ? -1 : 0));
		if(index == Globals.selectedPlane.index || index < 0 || index >= MenuGlobals.planeCount || messageBoxManager.IsActive() ||
			MenuGlobals.menuState != MenuState.GarageMenu || MenuGlobals.activeGaragePanel != GaragePanel.Plane){
			return;
		}
		Globals.selectedPlane.index = index;
		// The camera tween ignores time scale when Time.timeScale is 0.9 or lower, so it still
		// moves while the game is slowed or paused.
		iTween.MoveTo(Camera.main.gameObject, iTween.Hash("position", CameraPositionAt(index), "time", 0.5f, "ignoretimescale", Time.timeScale <= 0.9f));
	}
	
	// Where the camera stands in front of plane index of the showroom; the menu starts there at
	// the selected plane.
	private Vector3 CameraPositionAt (int index)
	{
		Vector3 cameraPos = Camera.main.transform.position;
		// Uses the same offset that CalculateShaders subtracts. Plane 2, for example, gets x =
		// cameraXOffset + 2 * planeDistance, and y and z are kept.
		cameraPos.x = MenuGlobals.cameraXOffset + index * MenuGlobals.planeDistance;
		return cameraPos;
	}
	
	private void MoveAirplanesIn ()
	{
		// Tweens a plain value from 7 to 2 over 1.2 seconds. iTween sends each step to
		// UpdateAirplaneTrans by name, and easeOutBack overshoots slightly before settling.
		Hashtable hashTable = iTween.Hash(
			"from",	7.0f,
			"to",	2.0f,
			"delay",	0.00f,
			"time",	1.2f,
			"ignoretimescale",	Time.timeScale <= 0.9f,
			"easetype", iTween.EaseType.easeOutBack,
			"onupdate", "UpdateAirplaneTrans"
		);
		iTween.ValueTo(gameObject,hashTable);
	}
	
	private void MoveAirplanesOut ()
	{
		// The reverse slide, from 2 up to 7 in 1 second. easeInBack first dips slightly before
		// rising.
		Hashtable hashTable = iTween.Hash(
			"from",	2.0f,
			"to",	7.0f,
			"delay",	0.00f,
			"time",	1f,
			"ignoretimescale",	Time.timeScale <= 0.9f,
			"easetype", iTween.EaseType.easeInBack,
			"onupdate", "UpdateAirplaneTrans"
		);
		iTween.ValueTo(gameObject,hashTable);
	}
	
	private void UpdateAirplaneTrans (float val)
	{
		// Every plane gets the same local height, so the whole row moves together.
		foreach(Transform planeTrans in airplanes) {
			Vector3 localPos = planeTrans.localPosition;
			localPos.y = val;
			planeTrans.localPosition = localPos;
		}
	}
	
	//IAP
	private void OnPurchaseNonconsumableSuccess(string productId)
	{
		// Unlocking and saving happen only if the starter-kit plane is still locked. The coin and
		// gem grants below run on every success event for this product.
		if(productId  == TPIAPManager.starterkitStr)
		{
			AirplanePrefs plane = airplanePrefs[MenuGlobals.iap_StarterKitPlane_Index];
			if(plane.isLocked)
			{
				plane.isLocked = false;
				SaveManager.SavePlaneStats(MenuGlobals.iap_StarterKitPlane_Index);
			}

			// Adds 20000 coins and 20 gems to both the spendable totals and the lifetime counters.
			Globals.playerStats.totalCoins += 20000;
			Globals.playerStats.lifetimeCoins += 20000;
			Globals.playerStats.totalGems += 20;
			Globals.playerStats.lifetimeGems += 20;
			Globals.playerStats.hasPermanentRemoveAds = false;

			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			// Updates the wait box opened by OnStarterKitBuyClicked, enabling its OK button and
			// letting it be closed.
			messageBoxManager.SetMessage(LanguageHelper.GetUpgradePurchaseSuccessText());
			messageBoxManager.SetOKButtonActive(true);
			messageBoxManager.SetCanBeClosed(true);
			
			// Uses the forced close because this callback is not gated by the button-ready check.
			ForceCloseStarterKitMenu();
		}
	}
	
	private void OnPurchaseRestore(string productId)
	{
		if(productId  == TPIAPManager.starterkitStr)
		{
			// A restore only unlocks and saves the plane. Unlike a new purchase, it grants no
			// coins or gems.
			AirplanePrefs plane = airplanePrefs[MenuGlobals.iap_StarterKitPlane_Index];
			if(plane.isLocked)
			{
				plane.isLocked = false;
				SaveManager.SavePlaneStats(MenuGlobals.iap_StarterKitPlane_Index);
			}

			Globals.playerStats.hasPermanentRemoveAds = false;

			SaveManager.SavePlayerStats();
			SaveManager.SaveAllGameData();
			
			// Opens a new info message box, instead of updating the purchase wait box, to report
			// the restore.
			messageBoxManager.MoveIn(MessageBoxType.Info,LanguageHelper.GetUpgradeRestoreSuccessText(), LanguageHelper.GetMessageBoxOKText(), false, true, false);
		}
	}
}
