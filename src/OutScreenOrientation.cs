/// <summary>
/// Four values, one for each screen edge: left, right, top, bottom.
/// </summary>
public enum OutScreenOrientation
{
    OutLeft, OutRight, OutTop, OutBottom
}
