// Stand-in for Unity's Input (engine): touch, mouse, keys and acceleration as the host sets them (SetTouch, ReleaseTouch, PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only position and phase are kept; Unity's Touch also carries fingerId, deltaPosition,
	/// tapCount and other fields, which this stub lacks.
	/// </summary>
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);

		static bool hostDown;
		static bool hostBegan;
		static Vector2 hostPosition;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		static bool fingerDown;
		static Vector2 lastPosition;
		static Touch[] current = new Touch[0];
		static Vector3 mousePos;
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		// ---- host ----

		// A finger down (or moved) at screen pixel position; also mouse button 0.
		public static void SetTouch(Vector2 screenPos)
		{
			if (!hostDown)
			{
				hostBegan = true;
			}
			hostDown = true;
			hostPosition = screenPos;
		}

		public static void ReleaseTouch()
		{
			hostDown = false;
		}

		// Key down for the next frame.
		public static void PressKey(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			if (hostBegan || (hostDown && !fingerDown))
			{
				hostBegan = false;
				fingerDown = true;
				current = new Touch[] { MakeTouch(TouchPhase.Began, hostPosition) };
				lastPosition = hostPosition;
			}
			else if (fingerDown && hostDown)
			{
				current = new Touch[] { MakeTouch(hostPosition == lastPosition ? TouchPhase.Stationary : TouchPhase.Moved, hostPosition) };
				lastPosition = hostPosition;
			}
			else if (fingerDown)
			{
				fingerDown = false;
				current = new Touch[] { MakeTouch(TouchPhase.Ended, lastPosition) };
			}
			else
			{
				current = new Touch[0];
			}
			mousePos = new Vector3(lastPosition.x, lastPosition.y, 0f);

			keysDown = new HashSet<KeyCode>(pressed);
			pressed.Clear();
		}

		static Touch MakeTouch(TouchPhase phase, Vector2 position)
		{
			Touch t = new Touch();
			t.phase = phase;
			t.position = position;
			return t;
		}

		internal static void Reset()
		{
			acceleration = new Vector3(0f, 0f, -1f);
			hostDown = false;
			hostBegan = false;
			hostPosition = Vector2.zero;
			pressed.Clear();
			fingerDown = false;
			lastPosition = Vector2.zero;
			current = new Touch[0];
			mousePos = Vector3.zero;
			keysDown = new HashSet<KeyCode>();
		}

		// ---- game ----

		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
		}

		public static int touchCount
		{
			get { return current.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		public static Vector3 mousePosition
		{
			get { return mousePos; }
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 can ever be down here, and only while the host finger is down; Unity
			// reports buttons 1 and 2 from the real mouse as well.
			return button == 0 && fingerDown;
		}

		// No joysticks are attached.
		public static string[] GetJoystickNames()
		{
			return new string[0];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}
}
