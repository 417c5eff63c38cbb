/// <summary>
/// Two axes for strafing: X_Axis and Z_Axis.
/// </summary>
public enum StrafeAxis
{
    X_Axis, Z_Axis
}
