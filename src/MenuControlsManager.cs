using UnityEngine;

/// <summary>
/// The controls panel, opened from the settings (MenuManager saves Globals.controlSettings when it
/// closes). Its calibration popup takes the device's resting tilt as the zero of the tilt controls.
/// </summary>
public class MenuControlsManager : MonoBehaviour
{
	private MenuPopupTweener panelControls;
	private MenuPopupTweener panelCalibration;
	
	void Awake ()
	{
		// The panels are still active here, so Find sees them; Start hides them.
		panelControls = GameObject.Find ("panelControls").GetComponent<MenuPopupTweener>();
		panelCalibration = GameObject.Find ("panelCalibration").GetComponent<MenuPopupTweener>();
	}
	
	void Start ()
	{
		panelControls.gameObject.SetActive(false);
		panelCalibration.gameObject.SetActive(false);
	}
	
	public void ActivateControlsMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		MenuGlobals.isPanelControlsActive = true;
		
		panelControls.gameObject.SetActive(true);
		panelControls.MoveIn(false);
	}
	
	public void DeactivateControlsMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		MenuGlobals.isPanelControlsActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		
		panelControls.MoveOut(false);
	}
	
	/// <summary>
	/// Opens the calibration popup over the controls panel.
	/// </summary>
	public void OnControlsCalibrateClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelCalibrationsActive = true;
		
		panelCalibration.gameObject.SetActive(true);
		panelCalibration.MoveIn(false);
	}
	
	/// <summary>
	/// The device is held as the player will fly: its tilt now becomes the zero of both tilt axes,
	/// limited to -0.7..0.7 as the first-start calibration is. Saved at once, then the popup closes.
	/// </summary>
	public void OnCalibrationCalibrateClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Vector3 acceleration = Input.acceleration;
		Globals.controlSettings.calibrationOffsetX = Mathf.Clamp(acceleration.x, -0.7f, 0.7f);
		Globals.controlSettings.calibrationOffsetY = Mathf.Clamp(acceleration.y, -0.7f, 0.7f);
		SaveManager.SaveSettings();
		SaveManager.SaveAllGameData();
		
		CloseCalibration ();
	}
	
	public void OnCalibrationCloseClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		CloseCalibration ();
	}
	
	private void CloseCalibration ()
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = 0f;
		MenuGlobals.isPanelCalibrationsActive = false;
		MenuGlobals.menuGarbageCollectorTimer = 0;
		
		panelCalibration.MoveOut(false);
	}
}
