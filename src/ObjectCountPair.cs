/*
 * Serializable pairing of a prefab with a count, usable in Unity component fields.
 */
using UnityEngine;

[System.Serializable]
public class ObjectCountPair
{
    public GameObject ObjectPrefab;
    public int ObjectCount;
}
