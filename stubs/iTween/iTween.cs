// Stand-in for the iTween tween library: a component on the target that tweens a value or position over frames and sends onstart/onupdate/oncomplete by SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeInOutSine,
		easeOutQuint,
		easeInBack,
		easeOutBack,
		easeOutBounce,
		easeOutExpo
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	public string type;
	private bool isRunning;

	private Hashtable args;
	private float time;
	private float delay;
	private bool ignoreTimeScale;
	private bool isLocal;
	private EaseType easeType;
	private LoopType loopType;
	private object from;
	private object to;
	private float runningTime;
	private bool reverse;
	private bool isDone;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		// An odd argument count silently drops the last item here, whereas iTween logs an error
		// and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hashTable[args[i]] = args[i + 1];
		}
		return hashTable;
	}

	/// <summary>Tweens "from" to "to" (float, Vector2 or Vector3) and sends each value to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value");
	}

	/// <summary>Moves the target's (local, with "islocal") position to "position".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	private static void Launch(GameObject target, Hashtable args, string type)
	{
		// Whole and double numbers are taken as floats, as iTween does.
		Hashtable cleanArgs = new Hashtable();
		foreach (DictionaryEntry entry in args)
		{
			object val = entry.Value;
			if (val is int || val is double)
			{
				val = System.Convert.ToSingle(val);
			}
			cleanArgs[entry.Key] = val;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(type, cleanArgs);
	}

	private void Setup(string tweenType, Hashtable tweenArgs)
	{
		type = tweenType;
		args = tweenArgs;
		time = args.Contains("time") ? (float)args["time"] : 1f;
		delay = args.Contains("delay") ? (float)args["delay"] : 0f;
		ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		isLocal = args.Contains("islocal") && (bool)args["islocal"];
		easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		if (type == "value")
		{
			from = args["from"];
			to = args["to"];
		}
	}

	void Update()
	{
		if (isDone)
		{
			return;
		}
		float deltaTime = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!isRunning)
		{
			if (delay > 0f)
			{
				delay -= deltaTime;
				if (delay > 0f)
				{
					return;
				}
			}
			TweenStart();
		}
		if (runningTime < time)
		{
			Apply();
			runningTime += deltaTime;
		}
		else
		{
			TweenComplete();
		}
	}

	private void TweenStart()
	{
		isRunning = true;
		if (type == "move")
		{
			// A newer move on the same object replaces a running one.
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other != this && other.type == type && other.isRunning)
				{
					other.Dispose();
				}
			}
			from = isLocal ? transform.localPosition : transform.position;
			to = (Vector3)args["position"];
		}
		CallBack("onstart", null);
	}

	private void TweenComplete()
	{
		runningTime = time;
		Apply();
		if (loopType == LoopType.none)
		{
			Dispose();
		}
		else
		{
			reverse = !reverse;
			runningTime = 0f;
		}
		CallBack("oncomplete", null);
	}

	private void Dispose()
	{
		isRunning = false;
		isDone = true;
		Destroy(this);
	}

	/// <summary>Puts the tween at its current point and sends onupdate.</summary>
	private void Apply()
	{
		float percentage = time > 0f ? runningTime / time : 1f;
		if (reverse)
		{
			percentage = 1f - percentage;
		}
		float e = Ease(easeType, percentage);
		object updateValue = null;
		if (type == "value")
		{
			if (from is float)
			{
				float f = (float)from;
				updateValue = f + ((float)to - f) * e;
			}
			else if (from is Vector2)
			{
				Vector2 v = (Vector2)from;
				updateValue = v + ((Vector2)to - v) * e;
			}
			else
			{
				Vector3 v = (Vector3)from;
				updateValue = v + ((Vector3)to - v) * e;
			}
		}
		else
		{
			Vector3 v = (Vector3)from;
			Vector3 position = v + ((Vector3)to - v) * e;
			if (isLocal)
			{
				transform.localPosition = position;
			}
			else
			{
				transform.position = position;
			}
		}
		CallBack("onupdate", updateValue);
	}

	private void CallBack(string key, object param)
	{
		// Only key and key + "target" are read. iTween also sends args[key + "params"] with its
		// messages; this stub passes a parameter only as a value tween's onupdate value.
		if (!args.Contains(key))
		{
			return;
		}
		GameObject receiver = args.Contains(key + "target") ? (GameObject)args[key + "target"] : gameObject;
		if (param == null)
		{
			receiver.SendMessage((string)args[key], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage((string)args[key], param, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>The eased share of the way from start (0) to end (1) at time share t.</summary>
	private static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeInOutSine:
			return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
		case EaseType.easeOutQuint:
			t -= 1f;
			return t * t * t * t * t + 1f;
		case EaseType.easeInBack:
			return t * t * ((s + 1f) * t - s);
		case EaseType.easeOutBack:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeOutBounce:
			if (t < 1f / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		case EaseType.easeOutExpo:
			return -Mathf.Pow(2f, -10f * t) + 1f;
		default:
			return t;
		}
	}
}
