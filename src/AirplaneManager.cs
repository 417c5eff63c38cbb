using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the plane prefabs (set in the inspector, 15 of them) and, at the same index, the
/// AirplanePrefs of each.
/// </summary>
public class AirplaneManager : MonoBehaviour
{
	public List<GameObject> airplaneList = new List<GameObject>();

	[HideInInspector]
	public List<AirplanePrefs> airplanePrefs = new List<AirplanePrefs>();

	void Awake()
	{
		foreach (GameObject airplane in airplaneList)
		{
			airplanePrefs.Add(airplane.GetComponent<AirplanePrefs>());
		}
	}
}
