/// <summary>
/// One step of a terrain scenario: which terrain list (straight, left or right turn) and the index
/// of the tile in that list. ScenarioManager compares items by reference.
/// </summary>
public class ScenarioItem
{
	public TerrainDirection direction;
	public int index;

	public ScenarioItem(TerrainDirection direction, int index)
	{
		this.direction = direction;
		this.index = index;
	}
}
