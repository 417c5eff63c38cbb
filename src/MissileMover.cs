using UnityEngine;

/// <summary>
/// A boss helicopter missile from the missile pool. BossHelicopter sets it up at launch; it flies
/// straight ahead and goes back to the pool (y = 100000, off) after destroyTime seconds. The plane
/// meets it through its own collider (ColliderHandler and the missile's ObjectProperties).
/// </summary>
public class MissileMover : MonoBehaviour
{
	[HideInInspector] public bool hasSound;
	[HideInInspector] public float destroyTime = 2.0f;
	[HideInInspector] public float speed = 5.0f;

	private float elapsedTime;
	private Transform planeObjTrans;
	private AudioManager audioManager;

	void OnEnable()
	{
		elapsedTime = 0.0f;
	}

	void Update()
	{
		if (null == planeObjTrans)
		{
			GameObject planeObj = GameObject.FindGameObjectWithTag("Plane" + Globals.selectedPlane.index);
			if (null == planeObj)
			{
				return;
			}
			planeObjTrans = planeObj.transform;
			audioManager = GameObject.Find("Audio Manager").GetComponent(typeof(AudioManager)) as AudioManager;
		}

		transform.position += transform.forward * speed * Time.deltaTime;

		// Only one missile of a pair has the sound, so a pair whooshes once as it passes the plane
		// (50 is a squared distance, about 7 units).
		if (hasSound && Utility.DistSquare(transform.position, planeObjTrans.position) < 50.0f)
		{
			audioManager.FlyByPlay();
		}

		elapsedTime += Time.deltaTime;
		if (elapsedTime >= destroyTime)
		{
			transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			transform.rotation = Quaternion.identity;
			gameObject.SetActive(false);
		}
	}
}
