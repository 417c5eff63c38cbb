/// <summary>
/// Nine shield modes; NoShield is first, so it is the default value.
/// </summary>
public enum ShieldMode
{
    NoShield, Magnet, Invulnerable, DoubleScore, AutoPilot, Skull, Drunk, HalfScore, Repel
}
