/// <summary>
/// Per steering axis in InGameInputManager: Touch reads the joystick, Tilt the accelerometer.
/// </summary>
public enum ControllerMode
{
    Touch, Tilt
}
