using UnityEngine;

/// <summary>
/// Turns the in-game input into horizontalTilt and verticalTilt (-1..1, steering) and
/// screenFireTouched (boss fights), per Globals.controlSettings. Touch: the JoystickController on
/// this object turns the drag of the first finger into the joystick axes, a quarter of the screen
/// height for full deflection; a finger on the joystick half of the screen (joystickLocation)
/// shows the on-screen joystick, a finger on the other half fires. An axis set to Tilt reads the
/// accelerometer instead; with no touch axis every finger fires. Mouse: the cursor's place on the
/// screen steers and the button fires. Works like MenuInputManager.
/// </summary>
public class InGameInputManager : MonoBehaviour
{
	[HideInInspector] public float horizontalTilt;
	[HideInInspector] public float verticalTilt;
	[HideInInspector] public bool screenFireTouched;
	[HideInInspector] public bool screenJoystickTouched;
	// Screen pixels, for the joystick widgets of InGameMenuManager; z is -1 to draw in front.
	[HideInInspector] public Vector3 screenJoystickStartPoint = new Vector3(0, 0, 0);
	[HideInInspector] public Vector3 screenJoystickLimitedPoint = new Vector3(0, 0, 0);

	private float joystickSize = 0.25f;
	private JoystickController joystickController;

	void Start()
	{
		joystickController = GetComponent<JoystickController>();
	}

	void Update()
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		ControlSettings settings = Globals.controlSettings;

		if (settings.useMouse)
		{
			horizontalTilt = 2f * (Mathf.Clamp(Input.mousePosition.x, 0, screenWidth) / screenWidth) - 1f;
			verticalTilt = 2f * (Mathf.Clamp(Input.mousePosition.y, 0, screenHeight) / screenHeight) - 1f;
			screenFireTouched = Input.GetMouseButton(0);
			screenJoystickTouched = false;
			if (settings.verticalInvert)
			{
				verticalTilt = -verticalTilt;
			}
			return;
		}

		bool usesJoystick = settings.horizontalControllerMode == ControllerMode.Touch || settings.verticalControllerMode == ControllerMode.Touch;
		bool joystickFingerFound = false;
		screenFireTouched = false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				continue;
			}
			bool onRightHalf = touch.position.x > screenWidth / 2f;
			bool onJoystickHalf = usesJoystick && onRightHalf == (settings.joystickLocation == ScreenHalf.ScreenRight);
			if (!onJoystickHalf)
			{
				screenFireTouched = true;
			}
			else if (!joystickFingerFound)
			{
				// The first finger on the joystick half shows the joystick where it lands.
				joystickFingerFound = true;
				if (!screenJoystickTouched || touch.phase == TouchPhase.Began)
				{
					screenJoystickTouched = true;
					screenJoystickStartPoint = touch.position;
				}
			}
		}

		if (!joystickFingerFound)
		{
			screenJoystickTouched = false;
		}
		float horizontalAxis = joystickController.horizontalAxis;
		float verticalAxis = joystickController.verticalAxis;

		float sensitivityCoeff = settings.GetSensitivityCoeff();
		float invSensitivityCoeff = 1f / sensitivityCoeff;
		float invJoystickSize = 1f / joystickSize;

		screenJoystickLimitedPoint = screenJoystickStartPoint;
		screenJoystickLimitedPoint.z = -1;
		screenJoystickStartPoint.z = -1;

		if (settings.horizontalControllerMode == ControllerMode.Tilt)
		{
			horizontalTilt = Mathf.Clamp((Input.acceleration.x - settings.calibrationOffsetX) * 3, -sensitivityCoeff, sensitivityCoeff) * invSensitivityCoeff;
		}
		else
		{
			float joystickDeviationX = Mathf.Clamp(horizontalAxis, -joystickSize, joystickSize);
			horizontalTilt = invJoystickSize * joystickDeviationX;
			screenJoystickLimitedPoint.x = screenJoystickStartPoint.x + joystickDeviationX * screenHeight;
		}

		if (settings.verticalControllerMode == ControllerMode.Tilt)
		{
			verticalTilt = Mathf.Clamp((Input.acceleration.y - settings.calibrationOffsetY) * 3, -sensitivityCoeff, sensitivityCoeff) * invSensitivityCoeff;
		}
		else
		{
			float joystickDeviationY = Mathf.Clamp(verticalAxis, -joystickSize, joystickSize);
			verticalTilt = invJoystickSize * joystickDeviationY;
			screenJoystickLimitedPoint.y = screenJoystickStartPoint.y + joystickDeviationY * screenHeight;
		}

		if (settings.verticalInvert)
		{
			verticalTilt = -verticalTilt;
		}
	}
}
