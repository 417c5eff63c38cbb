/*
 * Handles the menu's social prompts: signing in to Google Play Games and the rate-us popup. Start
 * subscribes to the sign-in result events and may start a sign-in. If it did not start one, it may
 * show the rate-us popup. Each popup button handler closes its popup the same way and saves the
 * player's choice. The sign-in results are recorded in player actions, which decides whether the
 * next menu start tries to connect again.
 */
using UnityEngine;

public class MenuSocialManager : MonoBehaviour {
	
	private UIPanel panelTransparency2;
	/// <summary>
	/// Set once a sign-in attempt starts in Start. It then stops the rate-us popup from also
	/// opening in the same menu start.
	/// </summary>
	private bool hasGooglePlayPopupShown = false;
	/// <summary>
	/// Minimum number of plays since the popup was last shown before it is offered again.
	/// </summary>
	private int rateUsPopupShowFrequency = 25;
	
	private MenuPopupTweener panelGooglePlayPopup;
	private MenuPopupTweener panelRateUsPopup;
	private EventDisplayer eventDisplayer;
	private MenuManager menuManager;
	
	void Awake() {
		menuManager = GameObject.Find("Menu Manager").GetComponent<MenuManager>();
		eventDisplayer = GameObject.Find("Menu Manager").GetComponent<EventDisplayer>();
		
		// The popups are found before being deactivated, because GameObject.Find cannot locate
		// inactive objects.
		panelTransparency2 = GameObject.Find("panelTransparency2").GetComponent<UIPanel>();
		
		panelGooglePlayPopup = GameObject.Find("panelGooglePlayPopup").GetComponent<MenuPopupTweener>();		
		panelGooglePlayPopup.gameObject.SetActive(false);
		
		panelRateUsPopup = GameObject.Find("panelRateUsPopup").GetComponent<MenuPopupTweener>();	
		panelRateUsPopup.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Unsubscribes from the static events so they do not call into this object after it is
	/// destroyed.
	/// </summary>
	void OnDestroy() {
		TPGameServicesManager.authSuccess -= OnGPGSAuthSuccess;
		TPGameServicesManager.authFail -= OnGPGSAuthFail;
	}
		
	void Start () {
		
		// Clearing all events before subscribing stops the handlers from being attached a second
		// time when the menu loads again.
		TPGameServicesManager.ClearAllEvents ();

		TPGameServicesManager.authSuccess += OnGPGSAuthSuccess;
		TPGameServicesManager.authFail += OnGPGSAuthFail;
		
		if (!TPGameServicesManager.IsGameServiceAvailable() && Globals.playerActions.tryToConnectGPGSAtStart) {
			// A player who has played before gets a silent sign-in. A first-time player gets the
			// interactive one.
			if (Globals.playerStats.lifetimePlayCount > 0) {
				TPGameServicesManager.AuthenticateGooglePlaySilently();
			} else {
				TPGameServicesManager.AuthenticateGooglePlay();
			}
			hasGooglePlayPopupShown = true;
		}
		
		MenuGlobals.hasRateUsPopupShown = false;
		// Uses >=: with 50 lifetime plays and the popup last shown at 25, the difference of 25 is
		// enough to show it.
		if (!hasGooglePlayPopupShown && 
			!Globals.playerActions.everRatedUs && 
			!Globals.playerActions.rateUsPopupDontShowClicked && 
			Globals.playerStats.lifetimePlayCount - Globals.playerActions.lastPlayCountWhenRateUsPopup >= rateUsPopupShowFrequency) {
			MenuGlobals.hasRateUsPopupShown = true;
			ShowRateUsPopup();
		}
	}
	
	private void BringTransparentPanelFront() {
		panelTransparency2.gameObject.SetActive(true);
	}
	
	private void SendTransparentPanelBack() {
		panelTransparency2.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clicks during a menu animation are ignored. The popup is closed before the interactive
	/// sign-in starts, and the result comes back through the subscribed events.
	/// </summary>
	public void OnGooglePlayPopupSignInClicked() {
		if (MenuGlobals.menuButtonMode == MenuButtonMode.Animating) return;
		
		MenuGlobals.menuAnimationTimer = 0;
		menuManager.DeactivateTransparentBackground();
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelGooglePlayPopupActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		panelGooglePlayPopup.MoveOut(false);
		
		TPGameServicesManager.AuthenticateGooglePlay();
	}
	
	public void OnGooglePlayPopupLaterClicked() {
		if (MenuGlobals.menuButtonMode == MenuButtonMode.Animating) return;
		
		MenuGlobals.menuAnimationTimer = 0;
		menuManager.DeactivateTransparentBackground();
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelGooglePlayPopupActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		panelGooglePlayPopup.MoveOut(false);
	}
	
	private void ShowRateUsPopup() {
		panelRateUsPopup.gameObject.SetActive(true);
		menuManager.ActivateTransparentBackground();
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelRateUsPopupActive = true;
		panelRateUsPopup.MoveIn(false);
		
		// Saving the current play count here means the popup needs 25 more plays before it can
		// show again, whichever button the player then presses.
		Globals.playerActions.lastPlayCountWhenRateUsPopup = Globals.playerStats.lifetimePlayCount;
		SaveManager.SavePlayerActions();
	}
	
	public void OnRateUsPopupLaterClicked() {
		if (MenuGlobals.menuButtonMode == MenuButtonMode.Animating) return;
		
		MenuGlobals.menuAnimationTimer = 0;
		menuManager.DeactivateTransparentBackground();
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelRateUsPopupActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		panelRateUsPopup.MoveOut(false);
		
		SaveManager.SavePlayerActions();
	}
	
	public void OnRateUsPopupNeverClicked() {
		if (MenuGlobals.menuButtonMode == MenuButtonMode.Animating) return;
		
		MenuGlobals.menuAnimationTimer = 0;
		menuManager.DeactivateTransparentBackground();
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelRateUsPopupActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		panelRateUsPopup.MoveOut(false);
		
		// After this flag is set, the Start condition never shows the rate-us popup again.
		Globals.playerActions.rateUsPopupDontShowClicked = true;
		SaveManager.SavePlayerActions();
	}
	
	public void OnRateUsPopupRateClicked() {
		if (MenuGlobals.menuButtonMode == MenuButtonMode.Animating) return;
		
		MenuGlobals.menuAnimationTimer = 0;
		menuManager.DeactivateTransparentBackground();
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelRateUsPopupActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		panelRateUsPopup.MoveOut(false);
		
		// The rating flag is saved before the store page opens, so the popup is suppressed from
		// then on.
		Globals.playerActions.everRatedUs = true;
		SaveManager.SavePlayerActions();
		
		Application.OpenURL("market://details?id=" + "com.quadelor.wingsonfiregame");
	}
	
	/// <summary>
	/// After a failed sign-in, the next menu start will not try to connect on its own.
	/// </summary>
	private void OnGPGSAuthFail()
	{
		Globals.playerActions.tryToConnectGPGSAtStart = false;
		SaveManager.SavePlayerActions();
	}

	/// <summary>
	/// A successful sign-in turns automatic connection at menu start back on.
	/// </summary>
	private void OnGPGSAuthSuccess()
	{
		Globals.playerActions.tryToConnectGPGSAtStart = true;
		SaveManager.SavePlayerActions();
	}
}
