/*
 * Watches the distance from this object to the selected plane. When the plane's current speed
 * would close that gap in under 1.3 seconds, it plays a warning sound once per activation. Beyond
 * 100 units it blinks every child renderer named "Exclamation", and within 100 units it hides
 * them. The plane lookup retries each frame until the tagged object exists.
 */
using System.Collections.Generic;
using UnityEngine;
public class KamikazeHandler : MonoBehaviour
{
	private bool initialized = false;
	private Transform planeObjTrans;
	private Transform kamikazeTrans;
	private PlaneMover planeMover;
	private AudioManager audioManager;
	private bool audioPlayed = false;

	private List<Renderer> exclamations = new List<Renderer>();
	private float blinkTimer = 0.0f;
	private bool blink = false;

	private void Start()
	{
		kamikazeTrans = transform;

		int childCount = kamikazeTrans.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Transform child = kamikazeTrans.GetChild(i);
			if (child.gameObject.name == "Exclamation")
			{
				exclamations.Add(child.GetComponent<Renderer>());
			}
		}
	}

	private void Update()
	{
		if (!IsPlaneAvailable())
		{
			return;
		}
		if (!initialized)
		{
			Initialize();
		}

		float distance = Vector3.Distance(planeObjTrans.position, kamikazeTrans.position);
		if (!audioPlayed)
		{
			// Distance over speed is the time to contact: 130 units at speed 100 gives 1.3, which
			// is not below the limit, so no sound yet.
			if ((distance / planeMover.speed) < 1.3f)
			{
				if (audioManager != null)
				{
					audioManager.KamikazePlay();
					audioPlayed = true;
				}
			}
		}

		if (distance > 100.0f)
		{
			blinkTimer += Time.deltaTime;
			// Toggling every 0.2 s gives a 0.4 s on-off cycle.
			if (blinkTimer > 0.2f)
			{
				blink = !blink;
				blinkTimer = 0.0f;
			}
		}
		else
		{
			blink = false;
		}

		foreach (Renderer exclamation in exclamations)
		{
			exclamation.enabled = blink;
		}
	}

	private void OnDisable()
	{
		// Makes the next Update after re-enabling run Initialize again, so a reused object warns
		// and blinks afresh.
		initialized = false;
	}

	private void Initialize()
	{
		initialized = true;
		audioPlayed = false;
		blinkTimer = 0.0f;
		blink = false;
		if (null == audioManager)
		{
			audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
		}
	}

	private bool IsPlaneAvailable()
	{
		if (planeObjTrans == null)
		{
			// The tag is built from the plane index, for example index 2 looks for "Plane2".
			GameObject selectedPlaneObj = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);
			if (null == selectedPlaneObj)
			{
				return false;
			}
			planeMover = selectedPlaneObj.GetComponent(typeof(PlaneMover)) as PlaneMover;
			planeObjTrans = selectedPlaneObj.transform;
			return true;
		}
		return true;
	}
}
