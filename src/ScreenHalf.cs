/// <summary>
/// The two halves of the screen: left and right.
/// </summary>
public enum ScreenHalf
{
    ScreenLeft, ScreenRight
}
