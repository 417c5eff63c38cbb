// Stand-in for the plugins' native callback object: a device plugin answers a little later on the main thread; this holds those answers and delivers them.
using System.Collections.Generic;
using UnityEngine;

public class TPPluginCallbacks : MonoBehaviour
{
	private static TPPluginCallbacks instance;

	private List<float> times = new List<float>();
	private List<System.Action> actions = new List<System.Action>();

	/// <summary>Runs the action after the given real-time seconds.</summary>
	public static void Later(float seconds, System.Action action)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("TPPluginCallbacks");
			Object.DontDestroyOnLoad(go);
			instance = go.AddComponent<TPPluginCallbacks>();
		}
		instance.times.Add(seconds);
		instance.actions.Add(action);
	}

	void Update()
	{
		for (int i = 0; i < times.Count; i++)
		{
			times[i] -= Time.unscaledDeltaTime;
		}
		for (int i = 0; i < times.Count; i++)
		{
			if (times[i] <= 0f)
			{
				System.Action action = actions[i];
				times.RemoveAt(i);
				actions.RemoveAt(i);
				i--;
				action();
			}
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
