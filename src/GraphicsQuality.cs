/// <summary>
/// Globals.AdjustGraphicsQuality casts it to Unity's quality level: Low 0, Medium 1, High 2.
/// </summary>
public enum GraphicsQuality
{
    Low, Medium, High
}
