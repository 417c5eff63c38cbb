using UnityEngine;

/// <summary>
/// Starts the game in mainScene: keeps itself and the Audio Manager for the whole session, loads
/// the saved game, builds the object pools and goes on to the menu through the loading scene.
/// </summary>
public class MainManager : MonoBehaviour
{
	public static bool isJoystickConnected;

	private IPoolManager itemPoolManager;
	private IPoolManager handicapPoolManager;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Done in Start, so every component on this object and the Audio Manager have woken up first.
	void Start()
	{
		DontDestroyOnLoad(GameObject.Find("Audio Manager"));

		SaveManager.LoadAll();
		Globals.AdjustGraphicsQuality();

		itemPoolManager = GetComponent(typeof(ItemPoolManager)) as IPoolManager;
		handicapPoolManager = GetComponent(typeof(HandicapPoolManager)) as IPoolManager;
		itemPoolManager.InitializePool();
		handicapPoolManager.InitializePool();

		Utility.LoadScene("menuScene", true);
	}

	void Update()
	{
		isJoystickConnected = false;
		foreach (string joystickName in Input.GetJoystickNames())
		{
			if (joystickName != string.Empty)
			{
				isJoystickConnected = true;
			}
		}
	}

	/// <summary>
	/// Puts every pooled object back, before the game or the menu scene loads.
	/// </summary>
	public void ResetPools()
	{
		itemPoolManager.ResetPool();
		handicapPoolManager.ResetPool();
	}
}
