/// <summary>
/// Type of Globals.gameState; Globals.ResetGame sets it back to Playing for every run.
/// </summary>
public enum GameState
{
    Playing, Paused, Countdown, Over
}
