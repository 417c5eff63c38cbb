/// <summary>
/// Only one mode for the target score display: OutScreen.
/// </summary>
public enum TargetScoreGUIMode
{
    OutScreen
}
