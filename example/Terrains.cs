using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The terrain tiles of the game scene for TerrainManager's lists: square tiles 2 * HALF wide, tagged
/// with their TerrainType. As the code lays them (yaw 90 when heading +z), a tile runs forward
/// along its local -x from its pivot and sideways along its local +z, so its mesh box is local
/// x -2 HALF..0, z 0..2 HALF. Each holds "Items" markers (ItemHandler, HandicapHandler); a turn tile
/// holds a wall tagged "TerrainCollider" across its far side, which a plane that did not turn
/// flies into; the tile's layer is T4MObj, and the wall's TerrainCenterPositioner centres it
/// sideways.
/// </summary>
public static class Terrains
{
	const float HALF = 200f;

	public static void Make(TerrainManager terrainManager)
	{
		foreach (string type in new[] { "Forest", "Desert", "Water" })
		{
			for (int i = 1; i <= 4; i++)
			{
				terrainManager.goStraightTerrains.Add(Straight(type + i, type));
			}
			terrainManager.turnLeftTerrains.Add(Turn(type + "Left", type));
			terrainManager.turnRightTerrains.Add(Turn(type + "Right", type));
		}
		foreach (TerrainType type in new[] { TerrainType.ForestToWater, TerrainType.WaterToForest, TerrainType.DesertToWater, TerrainType.WaterToDesert })
		{
			GameObject tile = Tile(type.ToString(), type.ToString());
			Marker(tile, "Coin123456789", HALF);
			terrainManager.goStraightTerrains.Add(tile);
		}
	}

	static GameObject Straight(string name, string tag)
	{
		GameObject tile = Tile(name, tag);
		Marker(tile, "Coin123456789", 0.5f * HALF);
		Marker(tile, "Fuel5", HALF);
		Marker(tile, "Gem5", 1.5f * HALF);
		Marker(tile, "PowerUp456", 1.5f * HALF);
		Marker(tile, "Handicap123456789", 1.5f * HALF);
		Marker(tile, "Handicap123456789", 1.8f * HALF);
		return tile;
	}

	static GameObject Turn(string name, string tag)
	{
		GameObject tile = Tile(name, tag);
		Marker(tile, "Coin456", 0.4f * HALF);
		GameObject wall = Prefabs.Child(tile, "Wall", new Vector3(-2f * HALF + 5f, 40f, 0f));
		wall.tag = "TerrainCollider";
		wall.AddComponent<TerrainCenterPositioner>();
		wall.AddComponent<BoxCollider>().size = new Vector3(10f, 80f, 2f * HALF);
		return tile;
	}

	// Parked out of the way until LandscapeManager lays it.
	static GameObject Tile(string name, string tag)
	{
		GameObject tile = new GameObject(name);
		tile.tag = tag;
		tile.layer = LayerMask.NameToLayer("T4MObj");
		tile.transform.position = new Vector3(0f, 10000f, 0f);
		tile.AddComponent<Renderer>().localBounds = new Bounds(new Vector3(-HALF, 0f, HALF), new Vector3(2f * HALF, 2f, 2f * HALF));
		Prefabs.Child(tile, "Items", Vector3.zero);
		return tile;
	}

	// A marker `distance` into the tile; TerrainManager sets its height and centres it sideways.
	static void Marker(GameObject tile, string name, float distance)
	{
		Prefabs.Child(tile.transform.Find("Items").gameObject, name, new Vector3(-distance, 0f, 0f));
	}
}
