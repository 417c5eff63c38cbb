/*
 * Lays terrain pieces end to end ahead of the plane, keeping two placed at a time. Awake takes the
 * first two scenario items, sets both pieces straight along +Z and fills two descriptors.
 * "Current" describes the nearer piece and "last" the farthest, each with entry and exit points,
 * entry, exit and right directions, and a centre. While the plane is alive and near the last
 * centre, SetNextTerrain copies last into current and parks the oldest piece. It then attaches the
 * next scenario piece at the last exit, turning the exit by 90° for left and right pieces, and has
 * the handicap and item handlers fill it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LandscapeManager : MonoBehaviour
{
	private Transform planeObjTrans;
	/// <summary>
	/// Holds two pieces from Awake on; SetNextTerrain dequeues one and enqueues one, so the piece
	/// parked is always the oldest placed.
	/// </summary>
	private Queue<GameObject> activeTerrains = new Queue<GameObject>();

	public GameObject lastTerrain;
	public TerrainDirection lastTerrainDirection;
	public Vector3 lastTerrainExitPosition;
	public Vector3 lastTerrainExitDirection;
	public Vector3 lastTerrainEnterPosition;
	public Vector3 lastTerrainEnterDirection;
	public Vector3 lastTerrainRightDirection;
	public Vector3 lastTerrainCenter;
	public GameObject currentTerrain;
	public TerrainDirection currentTerrainDirection;
	public Vector3 currentTerrainExitPosition;
	public Vector3 currentTerrainExitDirection;
	public Vector3 currentTerrainEnterPosition;
	public Vector3 currentTerrainEnterDirection;
	public Vector3 currentTerrainRightDirection;
	public Vector3 currentTerrainCenter;

	private HandicapHandler handicapHandler;
	private ItemHandler itemHandler;
	private TerrainManager terrainManager;
	private ScenarioManager scenarioManager;
	private Vector3 upVector = new Vector3(0.0f, 1.0f, 0.0f);
	private Vector3 forwardVector = new Vector3(0.0f, 0.0f, 1.0f);

	private void Awake()
	{
		terrainManager = GameObject.Find("Game Manager").GetComponent(typeof(TerrainManager)) as TerrainManager;
		scenarioManager = GetComponent(typeof(ScenarioManager)) as ScenarioManager;

		// StepToNext is called twice here, so the scenario has already advanced by two items
		// before FixedUpdate adds any piece.
		ScenarioItem item1 = scenarioManager.StepToNext();
		ScenarioItem item2 = scenarioManager.StepToNext();
		GameObject terrain1 = GetTerrainFromScenarioItem(item1);
		GameObject terrain2 = GetTerrainFromScenarioItem(item2);
		// Offsetting x by minus the half-width matches the x = 0 centre recorded below. The second
		// piece starts where the first ends, so a first half-length of 50 puts it at z = 100.
		terrain1.transform.position = new Vector3(-terrain1.GetComponent<Renderer>().bounds.extents.x, 0.0f, 0.0f);
		terrain2.transform.position = new Vector3(-terrain2.GetComponent<Renderer>().bounds.extents.x, 0.0f, 2.0f * terrain1.GetComponent<Renderer>().bounds.extents.z);
		activeTerrains.Enqueue(terrain1);
		activeTerrains.Enqueue(terrain2);

		//Initialize variables
		lastTerrain = terrain2;
		lastTerrainDirection = TerrainDirection.Straight;
		lastTerrainExitPosition = new Vector3(0.0f, 0.0f, (terrain2.transform.position.z + 2.0f * terrain2.GetComponent<Renderer>().bounds.extents.z));
		lastTerrainExitDirection = new Vector3(0.0f, 0.0f, 1.0f);
		lastTerrainEnterPosition = new Vector3(0.0f, 0.0f, (terrain2.transform.position.z));
		lastTerrainEnterDirection = new Vector3(0.0f, 0.0f, 1.0f);
		lastTerrainRightDirection = new Vector3(1.0f, 0.0f, 0.0f);
		lastTerrainCenter = new Vector3(0.0f, 0.0f, (terrain2.transform.position.z + terrain2.GetComponent<Renderer>().bounds.extents.z));
		currentTerrain = terrain1;
		currentTerrainDirection = TerrainDirection.Straight;
		currentTerrainExitPosition = new Vector3(0.0f, 0.0f, (terrain1.transform.position.z + 2.0f * terrain1.GetComponent<Renderer>().bounds.extents.z));
		currentTerrainExitDirection = new Vector3(0.0f, 0.0f, 1.0f);
		currentTerrainEnterPosition = new Vector3(0.0f, 0.0f, (terrain1.transform.position.z));
		currentTerrainEnterDirection = new Vector3(0.0f, 0.0f, 1.0f);
		currentTerrainRightDirection = new Vector3(1.0f, 0.0f, 0.0f);
		currentTerrainCenter = new Vector3(0.0f, 0.0f, (terrain1.transform.position.z + terrain1.GetComponent<Renderer>().bounds.extents.z));
	}

	private void Start()
	{
		planeObjTrans = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index).transform;

		handicapHandler = GetComponent(typeof(HandicapHandler)) as HandicapHandler;
		itemHandler = GetComponent(typeof(ItemHandler)) as ItemHandler;
	}

	private void FixedUpdate()
	{
		// Nothing advances once the plane is dead. Otherwise the next piece is placed when the
		// plane comes within the last piece's half-length of its centre, measured in 3D. Placing
		// moves that centre forward, so each piece triggers only one step.
		if (Globals.selectedPlane.isAlive == false)
		{
			return;
		}

		//Check distance to last terrain
		if (Vector3.Distance(planeObjTrans.position, lastTerrainCenter) < lastTerrain.GetComponent<Renderer>().bounds.extents.z)
		{
			//Find and place the next terrain
			SetNextTerrain();
		}
	}

	/// <summary>
	/// Takes a prebuilt object from the terrain manager's list for the direction, at the item's
	/// index; Both and unknown directions use the straight list. The same index returns the same
	/// object each time, so pieces are reused, not instantiated.
	/// </summary>
	private GameObject GetTerrainFromScenarioItem(ScenarioItem item)
	{
		switch (item.direction)
		{
			case TerrainDirection.Straight:
				return terrainManager.goStraightTerrains[item.index];
			case TerrainDirection.Left:
				return terrainManager.turnLeftTerrains[item.index];
			case TerrainDirection.Right:
				return terrainManager.turnRightTerrains[item.index];
			default:
				return terrainManager.goStraightTerrains[item.index];
		}
	}

	private void SetNextTerrain()
	{
		//Set current terrain variables
		currentTerrain = lastTerrain;
		// The last descriptor is copied into current before being overwritten below, so current
		// then describes the piece that triggered this step.
		currentTerrainDirection = lastTerrainDirection;
		currentTerrainExitDirection = lastTerrainExitDirection;
		currentTerrainEnterDirection = lastTerrainEnterDirection;
		currentTerrainRightDirection = lastTerrainRightDirection;
		currentTerrainExitPosition = lastTerrainExitPosition;
		currentTerrainEnterPosition = lastTerrainEnterPosition;
		currentTerrainCenter = lastTerrainCenter;

		//Move the old terrain out of the way
		GameObject oldTerrain = activeTerrains.Dequeue();
		// The oldest piece is parked 10000 units up with a 90° yaw rather than destroyed, since
		// the terrain lists hand the same objects out again.
		oldTerrain.transform.position = new Vector3(0.0f, 10000.0f, 0.0f);
		oldTerrain.transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);

		//Get next terrain from scenario
		ScenarioItem item = scenarioManager.StepToNext();

		//Position next terrain and set last terrain variables
		switch (item.direction)
		{
			case TerrainDirection.Straight:
				lastTerrainDirection = TerrainDirection.Straight;
				lastTerrain = GetTerrainFromScenarioItem(item);

				// Cross(exit, up) is the horizontal left vector: exit (0,0,1) gives (-1,0,0),
				// opposite the initial right direction (1,0,0). The pivot gets the same half-width
				// offset as in Awake.
				Vector3 leftVectorS = Vector3.Cross(lastTerrainExitDirection, upVector).normalized;
				lastTerrain.transform.position = lastTerrainExitPosition + leftVectorS * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				// Vector3.Angle is unsigned, so only a sideways exit near 90° is ambiguous, and
				// the sign of the cross product's y settles it. Exit (1,0,0) becomes -90 and yaw
				// 180, exit (-1,0,0) gives yaw 0, forward gives yaw 90 and backward gives yaw -90.
				float angleS = Vector3.Angle(forwardVector, lastTerrainExitDirection);
				if(angleS > 89 && angleS < 91)
				{
					if(Vector3.Cross(forwardVector, lastTerrainExitDirection).y > 0)
					{
						angleS = -angleS;
					}
				}
				lastTerrain.transform.rotation = Quaternion.Euler(0.0f, -(angleS)+90.0f, 0.0f);

				lastTerrainEnterPosition = lastTerrainExitPosition;
				// A straight piece moves the exit forward by its full length, 2 × half-length, and
				// its centre lies half a length back from the new exit.
				lastTerrainExitPosition = lastTerrainExitPosition + lastTerrainExitDirection * 2.0f * lastTerrain.GetComponent<Renderer>().bounds.extents.z;
				lastTerrainRightDirection = -leftVectorS;
				lastTerrainEnterDirection = lastTerrainExitDirection;
				lastTerrainCenter = lastTerrainExitPosition - lastTerrainExitDirection * lastTerrain.GetComponent<Renderer>().bounds.extents.z;
				break;

			case TerrainDirection.Left:
				lastTerrainDirection = TerrainDirection.Left;
				lastTerrain = GetTerrainFromScenarioItem(item);

				Vector3 leftVectorL = Vector3.Cross(lastTerrainExitDirection, upVector).normalized;
				lastTerrain.transform.position = lastTerrainExitPosition + leftVectorL * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				float angleL = Vector3.Angle(forwardVector, lastTerrainExitDirection);
				if(angleL > 89 && angleL < 91)
				{
					if(Vector3.Cross(forwardVector, lastTerrainExitDirection).y > 0)
					{
						angleL = -angleL;
					}
				}
				lastTerrain.transform.rotation = Quaternion.Euler(0.0f, -(angleL)+90.0f, 0.0f);

				lastTerrainEnterPosition = lastTerrainExitPosition;
				// A left piece exits sideways. From exit (0,0,200) facing (0,0,1) with both
				// half-extents 50, the new exit is (-50,0,250) facing (-1,0,0) and the centre is
				// (0,0,250). The old exit direction becomes the right direction and is replaced
				// last, because the lines above still need it.
				lastTerrainExitPosition = lastTerrainExitPosition + lastTerrainExitDirection * lastTerrain.GetComponent<Renderer>().bounds.extents.z + leftVectorL * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				lastTerrainRightDirection = lastTerrainExitDirection;
				lastTerrainEnterDirection = lastTerrainExitDirection;
				lastTerrainExitDirection = leftVectorL;
				lastTerrainCenter = lastTerrainExitPosition - lastTerrainExitDirection * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				break;

			case TerrainDirection.Right:
				lastTerrainDirection = TerrainDirection.Right;
				lastTerrain = GetTerrainFromScenarioItem(item);

				Vector3 leftVectorR = Vector3.Cross(lastTerrainExitDirection, upVector).normalized;
				lastTerrain.transform.position = lastTerrainExitPosition + leftVectorR * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				float angleR = Vector3.Angle(forwardVector, lastTerrainExitDirection);
				if(angleR > 89 && angleR < 91)
				{
					if(Vector3.Cross(forwardVector, lastTerrainExitDirection).y > 0)
					{
						angleR = -angleR;
					}
				}
				lastTerrain.transform.rotation = Quaternion.Euler(0.0f, -(angleR)+90.0f, 0.0f);

				lastTerrainEnterPosition = lastTerrainExitPosition;
				// Mirrors the left case: the sideways offset is subtracted and the new exit points
				// right, so the right direction becomes the reversed old exit direction.
				lastTerrainExitPosition = lastTerrainExitPosition + lastTerrainExitDirection * lastTerrain.GetComponent<Renderer>().bounds.extents.z - leftVectorR * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				lastTerrainRightDirection = -lastTerrainExitDirection;
				lastTerrainEnterDirection = lastTerrainExitDirection;
				lastTerrainExitDirection = -leftVectorR;
				lastTerrainCenter = lastTerrainExitPosition - lastTerrainExitDirection * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				break;

			case TerrainDirection.Both:
				// Placed exactly like a straight piece and recorded as Straight; only the terrain
				// lookup sees Both, and it falls back to the straight list.
				lastTerrainDirection = TerrainDirection.Straight;
				lastTerrain = GetTerrainFromScenarioItem(item);

				Vector3 leftVectorB = Vector3.Cross(lastTerrainExitDirection, upVector).normalized;
				lastTerrain.transform.position = lastTerrainExitPosition + leftVectorB * lastTerrain.GetComponent<Renderer>().bounds.extents.x;
				float angleB = Vector3.Angle(forwardVector, lastTerrainExitDirection);
				if(angleB > 89 && angleB < 91)
				{
					if(Vector3.Cross(forwardVector, lastTerrainExitDirection).y > 0)
					{
						angleB = -angleB;
					}
				}
				lastTerrain.transform.rotation = Quaternion.Euler(0.0f, -(angleB)+90.0f, 0.0f);

				lastTerrainEnterPosition = lastTerrainExitPosition;
				lastTerrainExitPosition = lastTerrainExitPosition + lastTerrainExitDirection * 2.0f * lastTerrain.GetComponent<Renderer>().bounds.extents.z;
				lastTerrainRightDirection = -leftVectorB;
				lastTerrainEnterDirection = lastTerrainExitDirection;
				lastTerrainCenter = lastTerrainExitPosition - lastTerrainExitDirection * lastTerrain.GetComponent<Renderer>().bounds.extents.z;
				break;

			default:
				break;
		}

		//Put the new terrain to the active list
		activeTerrains.Enqueue(lastTerrain);

		// Runs only after the queue and all descriptors have been updated for the new piece.
		handicapHandler.PutHandicaps();
		itemHandler.PutItems();
	}
}
