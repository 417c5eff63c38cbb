/*
 * Prepares the terrain objects in three inspector lists when the component wakes. Each terrain is
 * turned 90 degrees about the vertical axis. Every child of its "Items" child is then set to a
 * local height of 10, with local z equal to the terrain renderer's half-depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainManager : MonoBehaviour
{
    public List<GameObject> goStraightTerrains = new List<GameObject>();
    public List<GameObject> turnLeftTerrains = new List<GameObject>();
    public List<GameObject> turnRightTerrains = new List<GameObject>();

    void Awake()
    {
        InitTerrains(goStraightTerrains);
        InitTerrains(turnLeftTerrains);
        InitTerrains(turnRightTerrains);
    }

    void InitTerrains(List<GameObject> terrainList)
    {
        foreach (GameObject terrain in terrainList)
        {
            Transform terrainTrans = terrain.transform;
            terrainTrans.rotation = Quaternion.Euler(0, 90, 0);
            Transform itemsTrans = terrainTrans.Find("Items");
            if (itemsTrans != null)
            {
                for (int i = 0; i < itemsTrans.childCount; i++)
                {
                    Transform obstacleTrans = itemsTrans.GetChild(i);
                    // The bounds are read after the rotation above, so extents.z is the rotated
                    // terrain's world-space half-depth; every item on a terrain gets the same z.
                    obstacleTrans.localPosition = new Vector3(obstacleTrans.localPosition.x, 10f, terrain.GetComponent<Renderer>().bounds.extents.z);
                }
            }
        }
    }
}
