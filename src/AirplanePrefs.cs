using UnityEngine;

/// <summary>
/// A plane's shop data, set in the inspector of each plane prefab: whether it is locked or sold
/// only in the store, its stats as bought so far (start) and fully upgraded (max), its armor as
/// worn down in flight, and its name.
/// </summary>
public class AirplanePrefs : MonoBehaviour
{
	public string planeName;

	public bool isLocked = true;
	public bool isIAP;

	public int startHitPoint;
	public int maxHitPoint;

	public int startArmor;
	public int maxArmor;
	public int currentArmor;

	public int startFuel;
	public int maxFuel;

	public int startManeuver;
	public int maxManeuver;

	public int startDamage;
	public int maxDamage;

	public int initialSpeed;
}
