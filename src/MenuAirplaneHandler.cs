using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Added by MenuManager to each showroom plane, whose own scripts are disabled there. It keeps the
/// propellers (the children MenuManager leaves active) turning.
/// </summary>
public class MenuAirplaneHandler : MonoBehaviour
{
	public float propellerSpeed = 1000f;
	
	private Transform[] propellers;
	private Vector3 propellerRotateVec = new Vector3(0f, 0f, 1f);
	
	void Start ()
	{
		List<Transform> found = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.name == "Propeller" || child.name == "Propeller2" || child.name == "p40_prop001")
			{
				found.Add(child);
			}
		}
		propellers = found.ToArray();
	}
	
	void Update ()
	{
		// Real time, so they keep turning whatever the time scale.
		float rotateAmount = Time.unscaledDeltaTime * propellerSpeed;
		foreach (Transform propeller in propellers)
		{
			propeller.Rotate(propellerRotateVec, rotateAmount);
		}
	}
}
