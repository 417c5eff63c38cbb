/*
 * Walks up the parents to the first object on layer "T4MObj" and sets this object's local z to
 * half that object's renderer bounds depth. It changes nothing if no such parent exists.
 */
using UnityEngine;

public class TerrainCenterPositioner : MonoBehaviour {
	
    void Start()
    {
        for (Transform trans = transform.parent; trans != null; trans = trans.parent)
        {
            if (LayerMask.LayerToName(trans.gameObject.layer) == "T4MObj")
            {
                Vector3 localPos = transform.localPosition;
                localPos.z = trans.gameObject.GetComponent<Renderer>().bounds.extents.z;
                transform.localPosition = localPos;
                break;
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
	}
}
