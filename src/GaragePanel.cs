/// <summary>
/// Four values in declared order; None is 0, the default for fields.
/// </summary>
public enum GaragePanel
{
    None, Plane, Shop, FreeCoins
}
