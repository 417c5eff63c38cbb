/// <summary>
/// Three states in declared order; MovingMid is 0, the default for new fields.
/// </summary>
public enum BossRewardState
{
    MovingMid, InMid, MovingEnd
}
