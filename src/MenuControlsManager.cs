using UnityEngine;

/// <summary>
/// The controls panel, opened from the settings: tilt or touch for each axis, sensitivity, up/down
/// inversion and the joystick side, all kept in Globals.controlSettings (MenuManager saves them
/// when the panel closes). Its calibration popup takes the device's resting tilt as the zero of
/// the tilt controls.
/// </summary>
public class MenuControlsManager : MonoBehaviour
{
	private MenuPopupTweener panelControls;
	private MenuPopupTweener panelCalibration;
	
	private GameObject imgControlsHorizontalTouch;
	private GameObject imgControlsHorizontalTilt;
	private GameObject imgControlsVerticalTouch;
	private GameObject imgControlsVerticalTilt;
	private GameObject imgControlsJoystickLeft;
	private GameObject imgControlsJoystickRight;
	private GameObject imgControlsInvert;
	private UISlider sldControlsSensitivity;
	
	void Awake ()
	{
		// The panels are still active here, so Find sees them; Start hides them.
		panelControls = GameObject.Find ("panelControls").GetComponent<MenuPopupTweener>();
		panelCalibration = GameObject.Find ("panelCalibration").GetComponent<MenuPopupTweener>();
		
		imgControlsHorizontalTouch = GameObject.Find ("imgControlsHorizontalTouch");
		imgControlsHorizontalTilt = GameObject.Find ("imgControlsHorizontalTilt");
		imgControlsVerticalTouch = GameObject.Find ("imgControlsVerticalTouch");
		imgControlsVerticalTilt = GameObject.Find ("imgControlsVerticalTilt");
		imgControlsJoystickLeft = GameObject.Find ("imgControlsJoystickLeft");
		imgControlsJoystickRight = GameObject.Find ("imgControlsJoystickRight");
		imgControlsInvert = GameObject.Find ("imgControlsInvert");
		sldControlsSensitivity = GameObject.Find ("sldControlsSensitivity").GetComponent<UISlider>();
	}
	
	void Start ()
	{
		UpdateControlsButtons ();
		panelControls.gameObject.SetActive(false);
		panelCalibration.gameObject.SetActive(false);
	}
	
	public void ActivateControlsMenu (float delay)
	{
		MenuGlobals.menuAnimationTimer = 0f;
		MenuGlobals.menuButtonGlobalDelay = delay;
		MenuGlobals.isPanelControlsActive = true;
		
		UpdateControlsButtons ();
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
	
	private void UpdateControlsButtons ()
	{
		ControlSettings controls = Globals.controlSettings;
		imgControlsHorizontalTouch.SetActive(controls.horizontalControllerMode == ControllerMode.Touch);
		imgControlsHorizontalTilt.SetActive(controls.horizontalControllerMode == ControllerMode.Tilt);
		imgControlsVerticalTouch.SetActive(controls.verticalControllerMode == ControllerMode.Touch);
		imgControlsVerticalTilt.SetActive(controls.verticalControllerMode == ControllerMode.Tilt);
		imgControlsJoystickLeft.SetActive(controls.joystickLocation == ScreenHalf.ScreenLeft);
		imgControlsJoystickRight.SetActive(controls.joystickLocation == ScreenHalf.ScreenRight);
		imgControlsInvert.SetActive(controls.verticalInvert);
		sldControlsSensitivity.value = controls.sensitivity;
	}
	
	public void OnControlsHorizontalTouchClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.horizontalControllerMode = ControllerMode.Touch;
		UpdateControlsButtons ();
	}
	
	public void OnControlsHorizontalTiltClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.horizontalControllerMode = ControllerMode.Tilt;
		UpdateControlsButtons ();
	}
	
	public void OnControlsVerticalTouchClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.verticalControllerMode = ControllerMode.Touch;
		UpdateControlsButtons ();
	}
	
	public void OnControlsVerticalTiltClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.verticalControllerMode = ControllerMode.Tilt;
		UpdateControlsButtons ();
	}
	
	public void OnControlsJoystickLeftClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.joystickLocation = ScreenHalf.ScreenLeft;
		UpdateControlsButtons ();
	}
	
	public void OnControlsJoystickRightClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.joystickLocation = ScreenHalf.ScreenRight;
		UpdateControlsButtons ();
	}
	
	public void OnControlsInvertClicked ()
	{
		if(MenuGlobals.menuButtonMode != MenuButtonMode.Ready){
			return;
		}
		
		Globals.controlSettings.verticalInvert = !Globals.controlSettings.verticalInvert;
		UpdateControlsButtons ();
	}
	
	public void OnControlsSensitivitySliderChange ()
	{
		Globals.controlSettings.sensitivity = sldControlsSensitivity.value;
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
