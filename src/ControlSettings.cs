/// <summary>
/// Holds serializable input preferences; GetSensitivityCoeff maps sensitivity inversely, so 0.5
/// gives 0.4 + 0.25 = 0.65, 1 gives 0.4 and 0 gives 0.9.
/// </summary>
[System.Serializable]
public class ControlSettings 
{
	public ControllerMode verticalControllerMode = ControllerMode.Touch;
	public ControllerMode horizontalControllerMode = ControllerMode.Touch;
	public ScreenHalf joystickLocation = ScreenHalf.ScreenRight;
	public float sensitivity = 0.5f;
	public bool verticalInvert = false;
	public float calibrationOffsetX = 0f;
	public float calibrationOffsetY = 0f;
	public bool useMouse = false;

	public float GetSensitivityCoeff()
	{
		return 0.4f + (1f - sensitivity)/2f;
	}

}
