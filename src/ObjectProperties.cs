/*
 * Defines handicap categories and a component holding an object's category, collision damage and
 * difficulty level.
 */
using UnityEngine;

public enum HandicapType
{
    Coin, 
    Obstacle,
    Ok,
    NotOk,
    Terrain,
    Rock,
    Kamikaze
};

public class ObjectProperties : MonoBehaviour
{
    public int difficultyLevel;
    public float damageOnCollision;
    public HandicapType handicapType;
}
