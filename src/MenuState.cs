/// <summary>
/// Three values, one each for the main, garage and difficulty menus.
/// </summary>
public enum MenuState
{
    MainMenu, GarageMenu, DifficultyMenu
}
