/// <summary>
/// None is 0, so an unset field of this type reads as no move.
/// </summary>
public enum HorizontalMoveDirection
{
    None, Left, Right
}
