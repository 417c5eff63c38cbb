using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of the things that can hurt the plane or be shot: obstacles (rocks, kamikaze attackers,
/// turrets), the bosses, the plane's bullets, the helicopter's missiles and the turret shells. Like
/// ItemPoolManager, pooled objects are parked at y = 100000, switched off and kept across scenes;
/// an object counts as free while its y is above 90000.
/// </summary>
public class HandicapPoolManager : MonoBehaviour, IPoolManager
{
	// Scene: each obstacle prefab (with ObjectProperties: difficultyLevel, damageOnCollision,
	// handicapType) and how many copies to pool.
	public List<ObjectCountPair> handicapPrefabList;
	// Scene: the boss prefabs (BossHelicopter, BossBoat), one copy each, sent in this order.
	public List<GameObject> bossPrefabList;
	// Scene: the plane's bullet (tag "AirplaneAmmo", trigger collider).
	public GameObject planeAmmoPrefab;
	// Scene: the helicopter's missile (MissileMover, collider, ObjectProperties with damage).
	public GameObject missileAmmoPrefab;
	// Scene: the turret shell (collider, ObjectProperties with damage).
	public GameObject turretAmmoPrefab;

	[HideInInspector] public List<GameObject> handicapPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> bossPool = new List<GameObject>();
	[HideInInspector] public int bossPoolIndex = 0;
	[HideInInspector] public List<GameObject> planeAmmoPool = new List<GameObject>();
	[HideInInspector] public int planeAmmoPoolIndex = 0;
	[HideInInspector] public List<GameObject> missileAmmoPool = new List<GameObject>();
	[HideInInspector] public int missileAmmoPoolIndex = 0;
	[HideInInspector] public List<GameObject> turretAmmoPool = new List<GameObject>();
	[HideInInspector] public int turretAmmoPoolIndex = 0;

	/// <summary>
	/// Bullets: two every 0.2 s, each gone after about 1.6 s, so 20 are enough. Missiles: a pair
	/// per firing, each living 2 s. Shells: two boat turrets keep up to 16 each in flight.
	/// </summary>
	public void InitializePool()
	{
		foreach (ObjectCountPair pair in handicapPrefabList)
		{
			AddToPool(pair.ObjectPrefab, pair.ObjectCount, handicapPool);
		}
		foreach (GameObject bossPrefab in bossPrefabList)
		{
			AddToPool(bossPrefab, 1, bossPool);
		}
		AddToPool(planeAmmoPrefab, 20, planeAmmoPool);
		AddToPool(missileAmmoPrefab, 10, missileAmmoPool);
		AddToPool(turretAmmoPrefab, 40, turretAmmoPool);
	}

	void AddToPool(GameObject prefab, int count, List<GameObject> pool)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject go = (GameObject)Instantiate(prefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			pool.Add(go);
		}
	}

	public void ResetPool()
	{
		Park(handicapPool);
		Park(bossPool);
		Park(planeAmmoPool);
		Park(missileAmmoPool);
		Park(turretAmmoPool);
		bossPoolIndex = 0;
		planeAmmoPoolIndex = 0;
		missileAmmoPoolIndex = 0;
		turretAmmoPoolIndex = 0;
	}

	void Park(List<GameObject> pool)
	{
		foreach (GameObject go in pool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
	}
}
