/// <summary>
/// Three modes for the score display: None, Double and Half.
/// </summary>
public enum ScoreGUIMode
{
    None, Double, Half
}
