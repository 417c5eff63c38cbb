/// <summary>
/// Three states of the shield display: ready, moving in and moving out.
/// </summary>
public enum ShieldGUIMode
{
    Ready, MovingIn, MovingOut
}
