/*
 * Static menu state shared by the menu scripts: menu and button modes, the active garage panel,
 * camera and plane layout values, button tween timing, and one flag per menu panel. The tweeners
 * read the delay, move times and off-screen shift when each animation starts, so changing them
 * affects only later tweens. ResetMenuGarbageCollector zeroes the timer and clears all twelve
 * panel flags.
 */
using UnityEngine;

public class MenuGlobals
{
	public static MenuState menuState;
	public static MenuButtonMode menuButtonMode = MenuButtonMode.Animating;

	public static GaragePanel activeGaragePanel;
	
	public static float cameraXOffset = 1.35f;
	public static float planeDistance = 8.0f;
	
	public static int planeCount;
		
	public static int iap_StarterKitPlane_Index = 3;
	public static int iap_Plane1_Index = 6;
	public static int iap_Plane2_Index = 11;
	public static int iap_Plane3_Index = 14;
	
	/// <summary>
	/// Added in front of each item's own animationDelay by both tweeners, so a non-zero value
	/// delays a whole group of buttons together.
	/// </summary>
	public static float menuButtonGlobalDelay;
	public static float menuButtonMoveOutTime = 0.7f;
	public static float menuButtonMoveInTime = 0.7f;
	/// <summary>
	/// Off-screen target in UIAnchor relative-offset units used by MenuItemTweener; 0.85 sends an
	/// OutLeft item to x = -0.85.
	/// </summary>
	public static float menuButtonOutScreenShift = 0.85f;
	public static float menuAnimationTimer;
	
	public static bool hasRateUsPopupShown;
	
	public static float menuGarbageCollectorTimer;
	
	public static bool isPanelStoreActive;
	public static bool isPanelCalibrationsActive;
	public static bool isPanelControlsActive;
	public static bool isPanelInitialControlsActive;
	public static bool isPanelGooglePlayPopupActive;
	public static bool isPanelRateUsPopupActive;
	public static bool isPanelLevelAwardActive;
	public static bool isPanelRankAwardActive;
	public static bool isPanelSettingsActive;
	public static bool isPanelStarterKitActive;
	public static bool isPanelInfoActive;
	public static bool isPanelPopupMenuActive;
	
	public static void ResetMenuGarbageCollector()
	{
		menuGarbageCollectorTimer = 0.0f;
		
		isPanelStoreActive = false;
		isPanelCalibrationsActive = false;
		isPanelControlsActive = false;
		isPanelInitialControlsActive = false;
		isPanelGooglePlayPopupActive = false;
		isPanelRateUsPopupActive = false;
		isPanelLevelAwardActive = false;
		isPanelRankAwardActive = false;
		isPanelSettingsActive = false;
		isPanelStarterKitActive = false;
		isPanelInfoActive = false;
		isPanelPopupMenuActive = false;
	}
}
