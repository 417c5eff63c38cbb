/// <summary>
/// Four terrain directions; a ScenarioItem uses one to pick its terrain list.
/// </summary>
public enum TerrainDirection
{
    Straight, Left, Right, Both
}
