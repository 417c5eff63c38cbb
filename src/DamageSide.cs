/// <summary>
/// A two-valued side in declared order: Left is 0, Right is 1.
/// </summary>
public enum DamageSide
{
    Left, Right
}
