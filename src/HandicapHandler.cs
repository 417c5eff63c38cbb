using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts obstacles from the handicap pool (rocks, kamikaze attackers, turrets) on each new terrain
/// tile. A tile asks for them with children of its "Items" object named "Handicap" followed by the
/// grid cells allowed, e.g. "Handicap456" (the same 3x3 grid as ItemHandler's markers). Only
/// obstacles whose difficultyLevel the run has reached are used. Like ItemHandler, three slot lists
/// are used as a ring, so the obstacles of a tile go back to the pool two tiles later.
/// </summary>
public class HandicapHandler : MonoBehaviour
{
	private float elevationDist = 5.3f;
	private float strafeDist = 9.2f;
	private Vector3 upDir = new Vector3(0f, 1f, 0f);

	private int currentListIndex = 0;
	private List<List<Transform>> handicapList = new List<List<Transform>>();

	private LandscapeManager landscapeManager;
	private HandicapPoolManager handicapPoolManager;

	void Start()
	{
		landscapeManager = GetComponent(typeof(LandscapeManager)) as LandscapeManager;
		handicapPoolManager = GameObject.Find("Main Manager").GetComponent(typeof(HandicapPoolManager)) as HandicapPoolManager;
		handicapList.Add(new List<Transform>());
		handicapList.Add(new List<Transform>());
		handicapList.Add(new List<Transform>());
	}

	/// <summary>
	/// Called by LandscapeManager after it placed a new tile (lastTerrain).
	/// </summary>
	public void PutHandicaps()
	{
		int nextListIndex = (currentListIndex + 1) % handicapList.Count;
		foreach (Transform handicapTrans in handicapList[nextListIndex])
		{
			handicapTrans.gameObject.SetActive(false);
			handicapTrans.position = new Vector3(0f, 100000f, 0f);
			handicapTrans.rotation = Quaternion.identity;
		}
		handicapList[nextListIndex].Clear();

		Transform itemsTrans = landscapeManager.lastTerrain.transform.Find("Items");
		if (itemsTrans != null)
		{
			for (int i = 0; i < itemsTrans.childCount; i++)
			{
				Transform child = itemsTrans.GetChild(i);
				if (!child.name.StartsWith("Handicap"))
				{
					continue;
				}
				GameObject handicap = TakeHandicap();
				if (handicap == null)
				{
					continue;
				}
				Transform handicapTrans = handicap.transform;
				handicapTrans.position = SelectRandomPosition(child.name.Substring(8), child.position);
				// Faces the oncoming plane.
				handicapTrans.rotation = Quaternion.LookRotation(-landscapeManager.lastTerrainEnterDirection);
				handicap.SetActive(true);
				handicapList[currentListIndex].Add(handicapTrans);
			}
		}

		currentListIndex = nextListIndex;
	}

	/// <summary>
	/// A free obstacle the run's difficulty allows, searched from a random place in the pool; null
	/// when there is none.
	/// </summary>
	private GameObject TakeHandicap()
	{
		List<GameObject> pool = handicapPoolManager.handicapPool;
		int start = Random.Range(0, pool.Count);
		for (int i = 0; i < pool.Count; i++)
		{
			GameObject handicap = pool[(start + i) % pool.Count];
			if (handicap.transform.position.y > 90000f && handicap.GetComponent<ObjectProperties>().difficultyLevel <= Globals.gameStats.difficulty)
			{
				return handicap;
			}
		}
		return null;
	}

	/// <summary>
	/// Cells 1-3 are the bottom row, 4-6 the middle and 7-9 the top, left to right. An empty
	/// suffix gives the marker position.
	/// </summary>
	private Vector3 SelectRandomPosition(string indices, Vector3 position)
	{
		if (indices.Length == 0)
		{
			return position;
		}
		int cell = int.Parse(indices.Substring(Random.Range(0, indices.Length), 1)) - 1;
		Vector3 rightDir = landscapeManager.lastTerrainRightDirection;
		return position + ((cell % 3) - 1) * strafeDist * rightDir + ((cell / 3) - 1) * elevationDist * upDir;
	}
}
