/// <summary>
/// Seven terrain kinds: three plain ones and four transitions involving water.
/// </summary>
public enum TerrainType
{
    Forest, Desert, Water, ForestToWater, DesertToWater, WaterToForest, WaterToDesert
}
