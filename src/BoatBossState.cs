/// <summary>
/// States named for the boat boss; Incoming is 0, so it is the default.
/// </summary>
public enum BoatBossState
{
    Incoming, Strafing, Dying
}
