/*
 * Builds fixed-size pools of pickup and backdrop objects up front and recycles them instead of
 * creating them during play. InitializePool instantiates every instance at a parking spot 100000
 * units up, deactivates it, makes it survive scene loads and appends it to its group's list.
 * ResetPool later returns all existing instances to that parked, inactive, unrotated state and
 * sets the cursor fields back to zero. The lists stay empty until InitializePool runs, so
 * ResetPool has nothing to act on before then.
 */
using System.Collections.Generic;
using UnityEngine;
public class ItemPoolManager : MonoBehaviour, IPoolManager
{

	public GameObject fuelPrefab;
	/// <summary>
	/// Cursor for fuelPool, like the other PoolIndex fields; this class only ever sets these to
	/// zero, in InitializePool and ResetPool.
	/// </summary>
	[HideInInspector] public int fuelPoolIndex = 0;
	public GameObject coinPrefab;
	[HideInInspector] public int coinPoolIndex = 0;
	public GameObject gemPrefab;
	[HideInInspector] public int gemPoolIndex = 0;
	/// <summary>
	/// Each prefab in these two lists yields two consecutive pool entries, and neither list has a
	/// cursor field.
	/// </summary>
	public List<GameObject> powerUpPrefabList;
	public List<GameObject> powerDownPrefabList;

	public GameObject backYellowPrefab;
	[HideInInspector] public int backYellowPoolIndex = 0;
	public GameObject backRedPrefab;
	[HideInInspector] public int backRedPoolIndex = 0;
	public GameObject backGreenPrefab;
	[HideInInspector] public int backGreenPoolIndex = 0;

	/// <summary>
	/// The lists start empty and InitializePool appends without clearing, so a second call adds a
	/// full extra set to every pool.
	/// </summary>
	[HideInInspector] public List<GameObject> fuelPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> coinPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> gemPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> powerUpPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> powerDownPool = new List<GameObject>();

	[HideInInspector] public List<GameObject> backYellowPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> backRedPool = new List<GameObject>();
	[HideInInspector] public List<GameObject> backGreenPool = new List<GameObject>();

	public void InitializePool()
	{
		// Counts are hard-coded per group: 11 fuel, 191 coins, 3 gems, then 8, 3 and 3 backdrop
		// objects; only the power pools grow with their prefab lists.
		for (int i = 0; i < 11; i++)
		{
			// Creating at the parking height and deactivating right away keeps the new object out
			// of view; DontDestroyOnLoad lets it outlive the scene that built it.
			GameObject go = (GameObject)Instantiate(fuelPrefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			fuelPool.Add(go);
		}
		fuelPoolIndex = 0;

		for (int i = 0; i < 191; i++)
		{
			GameObject go = (GameObject)Instantiate(coinPrefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			coinPool.Add(go);
		}
		coinPoolIndex = 0;

		for (int i = 0; i < 3; i++)
		{
			GameObject go = (GameObject)Instantiate(gemPrefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			gemPool.Add(go);
		}
		gemPoolIndex = 0;

		// The nested loops keep prefab order with two copies each: prefabs A, B, C produce A, A,
		// B, B, C, C.
		for (int i = 0; i < powerUpPrefabList.Count; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				GameObject go = (GameObject)Instantiate(powerUpPrefabList[i], new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
				go.SetActive(false);
				DontDestroyOnLoad(go);
				powerUpPool.Add(go);
			}
		}

		for (int i = 0; i < powerDownPrefabList.Count; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				GameObject go = (GameObject)Instantiate(powerDownPrefabList[i], new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
				go.SetActive(false);
				DontDestroyOnLoad(go);
				powerDownPool.Add(go);
			}
		}

		for (int i = 0; i < 8; i++)
		{
			GameObject go = (GameObject)Instantiate(backYellowPrefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			backYellowPool.Add(go);
		}
		backYellowPoolIndex = 0;

		for (int i = 0; i < 3; i++)
		{
			GameObject go = (GameObject)Instantiate(backRedPrefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			backRedPool.Add(go);
		}
		backRedPoolIndex = 0;

		for (int i = 0; i < 3; i++)
		{
			GameObject go = (GameObject)Instantiate(backGreenPrefab, new Vector3(0.0f, 100000.0f, 0.0f), Quaternion.identity);
			go.SetActive(false);
			DontDestroyOnLoad(go);
			backGreenPool.Add(go);
		}
		backGreenPoolIndex = 0;
	}

	/// <summary>
	/// Creates nothing and only touches instances already in the lists, so before InitializePool it
	/// just sets the cursors to zero.
	/// </summary>
	public void ResetPool()
	{
		foreach (GameObject go in fuelPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		fuelPoolIndex = 0;

		foreach (GameObject go in coinPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		coinPoolIndex = 0;

		foreach (GameObject go in gemPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		gemPoolIndex = 0;

		// Power-up and power-down objects are parked like the others, but there is no cursor to
		// rewind for them.
		foreach (GameObject go in powerUpPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		foreach (GameObject go in powerDownPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}

		foreach (GameObject go in backYellowPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		backYellowPoolIndex = 0;
		foreach (GameObject go in backRedPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		backRedPoolIndex = 0;
		foreach (GameObject go in backGreenPool)
		{
			go.transform.position = new Vector3(0.0f, 100000.0f, 0.0f);
			go.transform.rotation = Quaternion.identity;
			go.SetActive(false);
		}
		backGreenPoolIndex = 0;
	}
}
