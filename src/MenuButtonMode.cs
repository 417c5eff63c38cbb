/// <summary>
/// Click handlers in the controls panel do nothing unless MenuGlobals.menuButtonMode is Ready.
/// </summary>
public enum MenuButtonMode
{
    Ready, Animating
}
