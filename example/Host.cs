using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The command interpreter of the host: one command a line, as DESIGN.md lists them.
/// Execute returns false once the host should stop (quit, or the game called Application.Quit).
/// </summary>
public class Host
{
	/// <summary>
	/// Registers the scene builders, loads mainScene and runs the frame that builds it.
	/// </summary>
	public static void Boot()
	{
		Scenes.Register();
		Engine.LoadScene("mainScene");
		Engine.Frame();
	}

	public bool Execute(string line, TextWriter output)
	{
		line = line.Trim();
		if (line.Length == 0)
		{
			return !Engine.QuitRequested;
		}
		output.WriteLine("> " + line);
		string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "wait":
				Engine.Run(ParseFloat(parts[1]));
				break;
			case "click":
				Click(parts[1], output);
				Engine.Frame();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
				Engine.Frame();
				break;
			case "touch":
				Input.SetTouch(new Vector2(ParseFloat(parts[1]), ParseFloat(parts[2])));
				break;
			case "release":
				Input.ReleaseTouch();
				break;
			case "tilt":
				Input.acceleration = new Vector3(ParseFloat(parts[1]), ParseFloat(parts[2]), 0f);
				break;
			case "set":
				Set(parts[1], parts[2], output);
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + parts[0]);
				break;
		}
		return !Engine.QuitRequested;
	}

	static float ParseFloat(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A tap on the button wired to the method: the first component of an active object that has
	/// it, else of any object.
	/// </summary>
	static void Click(string method, TextWriter output)
	{
		if (IsButtonDisabled(method))
		{
			output.WriteLine("button disabled: " + method);
			return;
		}
		GameObject[] objects = Engine.AllObjects.ToArray();
		foreach (bool activeOnly in new[] { true, false })
		{
			foreach (GameObject go in objects)
			{
				if (activeOnly && !go.activeInHierarchy)
				{
					continue;
				}
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				{
					MethodInfo info = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
					if (info != null)
					{
						try
						{
							info.Invoke(mb, null);
						}
						catch (TargetInvocationException e)
						{
							output.WriteLine(e.InnerException);
						}
						return;
					}
				}
			}
		}
		output.WriteLine("no handler: " + method);
	}

	/// <summary>
	/// A tap on a disabled button does nothing. The button wired to OnXClicked is the shown btnX
	/// (or btnX without "Garage": OnGaragePlaneBuyClicked is btnPlaneBuy).
	/// </summary>
	static bool IsButtonDisabled(string method)
	{
		string x = method.Substring(2).Replace("Clicked", "");
		foreach (GameObject go in Engine.AllObjects.ToArray())
		{
			if (go.activeInHierarchy && (go.name == "btn" + x || go.name == "btn" + x.Replace("Garage", "")))
			{
				UIButton[] buttons = Existing<UIButton>(go);
				return buttons.Length > 0 && !buttons[0].isEnabled;
			}
		}
		return false;
	}

	/// <summary>
	/// A finger moving the slider (a number) or picking the drop-down item (a text) of that name;
	/// the change handler it is wired to is then a `click`.
	/// </summary>
	static void Set(string name, string value, TextWriter output)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			output.WriteLine("not shown: " + name);
			return;
		}
		float number;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
		{
			go.GetComponent<UISlider>().value = number;
		}
		else
		{
			go.GetComponent<UIPopupList>().value = value;
		}
	}

	/// <summary>
	/// The components of that type the object has: asking a placeholder would make one.
	/// </summary>
	static T[] Existing<T>(GameObject go) where T : Component
	{
		bool placeholder = go.isPlaceholder;
		go.isPlaceholder = false;
		T[] components = go.GetComponents<T>();
		go.isPlaceholder = placeholder;
		return components;
	}

	/// <summary>
	/// What the screen shows: every label on an active object, as "name: text", and every bar
	/// (slider), as "name: value" (0 to 1).
	/// </summary>
	static void Show(TextWriter output)
	{
		foreach (GameObject go in Engine.AllObjects.ToArray())
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			foreach (UILabel label in Existing<UILabel>(go))
			{
				output.WriteLine(go.name + ": " + label.text);
			}
			foreach (UISlider slider in Existing<UISlider>(go))
			{
				output.WriteLine(go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
			}
		}
	}
}
