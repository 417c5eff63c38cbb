/*
 * Runs one modal message box whose dimmed background and inner panel fade in and out together,
 * timed in real seconds. Awake finds the scene objects by name and hides them. MoveIn fills in the
 * text, chooses which buttons show and raises the visibility flag. Update then ramps the
 * background alpha toward a cap, copies it onto the panel, and turns both objects off once the
 * alpha is near zero. The OK and Close handlers act on the current box type, reset the shared menu
 * timers and clear the flag so the box fades out.
 */
using UnityEngine;

public class MessageBoxManager : MonoBehaviour
{
	// Message Box
	GameObject panelMessageBox;
	UIPanel panelMessageBoxScript;
	GameObject btnMessageBoxClose;
	GameObject btnMessageBoxOK;
	UILabel lblMessageBoxMessage;
	UILabel lblMessageBoxButton;
	MessageBoxType messageBoxType;
	GameObject panelTransparencyMessageBoxObj;
	UISprite transparentBackgroundScript;
	bool isTransparentBackgroundActive;

	// Free Games Message Box
	GameObject panelMessageBoxFreeGame;
	bool showFreeGamePanel;
					
	private bool canBeClosed = true;

	float lastRealTime;
	PopupIAPManager popupIAPManager;
	
	void Awake()
	{
		// Seeding the timestamp here keeps the first Update delta small. realtimeSinceStartup is
		// not scaled by Time.timeScale, so the fade still runs while the game is paused.
		lastRealTime = Time.realtimeSinceStartup;
		popupIAPManager = GetComponent<PopupIAPManager>();
		
		panelTransparencyMessageBoxObj = GameObject.Find("panelTransparencyMessageBox");
		transparentBackgroundScript = GameObject.Find("transparentBackgroundMessageBox").GetComponent<UISprite>();
		panelMessageBox = GameObject.Find("panelMessageBox");
		panelMessageBoxScript = GameObject.Find("panelMessageBoxInner").GetComponent<UIPanel>();
		btnMessageBoxClose = GameObject.Find("btnMessageBoxClose");
		btnMessageBoxOK = GameObject.Find("btnMessageBoxOK");
		lblMessageBoxMessage = GameObject.Find("lblMessageBoxMessage").GetComponent<UILabel>();
		lblMessageBoxButton = GameObject.Find("lblMessageBoxButton").GetComponent<UILabel>();

		// All lookups come before any SetActive(false), because GameObject.Find only returns
		// active objects.
		panelMessageBoxFreeGame = GameObject.Find("panelMessageBoxFreeGame");
		panelMessageBoxFreeGame.SetActive(false);

		panelTransparencyMessageBoxObj.SetActive(false);
		panelMessageBox.SetActive(false);
		messageBoxType = MessageBoxType.Info;
		Color t = transparentBackgroundScript.color;
		t.a = 0.0f;
		transparentBackgroundScript.color = t;
		panelMessageBoxScript.alpha = 0.0f;
	}

	void Update()
	{
		float deltaTime = Time.realtimeSinceStartup - lastRealTime;
		Color t = transparentBackgroundScript.color;
		// Tutorial boxes dim less. Their background tops out at 0.8 instead of 0.9.
		float maxAlpha = (messageBoxType == MessageBoxType.Tutorial) ? 0.8f : 0.9f;
		if (isTransparentBackgroundActive) {
			// At 1.75 alpha per second, a fade from 0 to the 0.9 cap takes about 0.51 s, and to
			// 0.8 about 0.46 s.
			t.a = Mathf.Min(maxAlpha, t.a + deltaTime * 1.75f);
		} else {
			t.a = Mathf.Max(0.0f, t.a - deltaTime * 1.75f);
		}

		// Below this threshold the box counts as fully faded out, so both objects are switched off
		// rather than drawn at a near-zero alpha.
		if (t.a <= 0.001f) {
			if (panelTransparencyMessageBoxObj.activeSelf) {
				panelTransparencyMessageBoxObj.SetActive(false);
			}
			if (panelMessageBox.activeSelf) {
				panelMessageBox.SetActive(false);
			}
		} else {
			if (!panelTransparencyMessageBoxObj.activeSelf) {
				panelTransparencyMessageBoxObj.SetActive(true);
			}
			if (!panelMessageBox.activeSelf) {
				panelMessageBox.SetActive(true);
			}

			transparentBackgroundScript.color = t;
			panelMessageBoxScript.alpha = t.a;
		}

		lastRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// This stays true from MoveIn until OK or Close, even while the box is still fading in.
	/// </summary>
	public bool IsActive() {
		return isTransparentBackgroundActive;
	}

	public bool CanBeClosed()
	{
		return canBeClosed;
	}


	public void SetMessage(string text)
	{
		lblMessageBoxMessage.text = text;
	}
									   
	public void SetOKButtonActive(bool active)
	{
		btnMessageBoxOK.SetActive(active);
	}
	
	public void SetCloseButtonActive(bool active)
	{
		btnMessageBoxClose.SetActive(active);
	}
	
	public void SetOKButtonText(string text)
	{
		lblMessageBoxButton.text = text;
	}
	
	public void SetCanBeClosed(bool canClose)
	{
		this.canBeClosed = canClose;
	}
	
	public void SetMessageBoxType(MessageBoxType mbType)
	{
		this.messageBoxType = mbType;
	}

	/// <summary>
	/// If canClose is false, both buttons are hidden whatever hasCloseButton says. The text and
	/// type are stored now, and Update does the visible fade-in on later frames.
	/// </summary>
	public void MoveIn(MessageBoxType mbType, string message, string lblButton, bool hasCloseButton, bool canClose, bool hasFreeGameButton = false)
	{
		messageBoxType = mbType;
		canBeClosed = canClose;

		MenuGlobals.menuButtonGlobalDelay = 0.0f;
		MenuGlobals.menuAnimationTimer = 0.0f;
		
		lblMessageBoxMessage.text = message;
		lblMessageBoxButton.text = lblButton;
		
		if (canBeClosed) {
			btnMessageBoxClose.SetActive(hasCloseButton);
			btnMessageBoxOK.SetActive(true);
		} else {
			btnMessageBoxClose.SetActive(false);
			btnMessageBoxOK.SetActive(false);
		}
		
		isTransparentBackgroundActive = true;
		if (messageBoxType == MessageBoxType.Tutorial) {
			Globals.isShowingTutorial = true;
		}

		showFreeGamePanel = hasFreeGameButton;
		// only applicable to Free Games
		if (hasFreeGameButton) {
			panelMessageBoxFreeGame.SetActive(true);		
		}
	}

	public void OnMessageBoxOKClicked()
	{
		if (showFreeGamePanel) {
			panelMessageBoxFreeGame.SetActive(false);	
		}

		if (messageBoxType == MessageBoxType.Quit) {
			Application.Quit();
		} else if (messageBoxType == MessageBoxType.CalibrateAndGo) {
			Globals.controlSettings.verticalControllerMode = ControllerMode.Tilt;
			Globals.controlSettings.horizontalControllerMode = ControllerMode.Tilt;
			// The offset is the mean of the collected y calibration samples, clamped to ±0.7. For
			// example, a sum of 2.4 over 3 samples gives 0.8, which is stored as 0.7.
			Globals.controlSettings.calibrationOffsetY = Mathf.Max(-0.7f, Mathf.Min(0.7f, Globals.yCalibrationForInitialControl / Globals.yCalibrationCountForInitialControl));
			Globals.playerActions.everShownInitialControls = true;
			SaveManager.SaveSettings();
			SaveManager.SavePlayerActions();
			SaveManager.SaveAllGameData();
			
			Utility.StartGame();
		} else if (messageBoxType == MessageBoxType.PopupIAPRequest) {
			popupIAPManager.OnPopupSellRequestClicked();
			// This early return skips the timer reset and leaves the flag set, so the box stays up
			// and what happens next is left to PopupIAPManager.
			return;
			
		} else if (messageBoxType == MessageBoxType.PopupIAPResult) {
			popupIAPManager.OnPopupSellResultClicked();
		} else if (messageBoxType == MessageBoxType.Tutorial) {
			Globals.isShowingTutorial = false;
		}
		
		MenuGlobals.menuButtonGlobalDelay = 0.0f;
		MenuGlobals.menuAnimationTimer = 0.0f;
		
		isTransparentBackgroundActive = false;
	}

	public void OnMessageBoxCloseClicked()
	{
		if (showFreeGamePanel) {
			panelMessageBoxFreeGame.SetActive(false);	
		}

		// Close on an IAP result box runs the same handler as OK. For Quit and CalibrateAndGo
		// boxes, Close only dismisses.
		if (messageBoxType == MessageBoxType.PopupIAPResult) {
			popupIAPManager.OnPopupSellResultClicked();
		} else if (messageBoxType == MessageBoxType.Tutorial) {
			Globals.isShowingTutorial = false;
		}

		MenuGlobals.menuButtonGlobalDelay = 0.0f;
		MenuGlobals.menuAnimationTimer = 0.0f;
		isTransparentBackgroundActive = false;
	}

	public void OnMessageBoxFreeGameClicked()
	{
		panelMessageBoxFreeGame.SetActive(false);
		// The interstitial is shown only when one is cached; otherwise the free-game panel is just
		// hidden. This handler leaves the main box's fade state unchanged.
		if (TPAdmobManager.HasCachedInsterstitial()) {
			TPAdmobManager.ShowInterstitial();
		}
	}
}
