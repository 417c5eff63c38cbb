/// <summary>
/// Three video ad locations: Menu, GameOver and Resurrection.
/// </summary>
public enum VideoAdLocation
{
    Menu, GameOver, Resurrection
}
