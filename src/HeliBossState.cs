/// <summary>
/// Four states named for the helicopter boss, values 0 to 3; Incoming is default.
/// </summary>
public enum HeliBossState
{
    Incoming, Strafing, Firing, Dying
}
