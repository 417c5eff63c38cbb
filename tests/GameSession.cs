using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game as the README's start command makes it, driven in-process: a fresh
/// process's static state, the host's scene builders and a prefs file of its own.
/// </summary>
public class GameSession
{
	public readonly string prefsPath;
	readonly Host host = new Host();

	public GameSession(string prefsPath = null)
	{
		this.prefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), "planegame-" + Guid.NewGuid() + ".prefs");
		Engine.Reset();
		Type[] plugins = { typeof(TPIAPManager), typeof(TPVideoManager), typeof(TPAdmobManager), typeof(TPGameServicesManager) };
		foreach (Type type in typeof(Globals).Assembly.GetTypes().Concat(plugins))
		{
			if (type.IsGenericTypeDefinition)
			{
				continue;
			}
			// The compiler leaves out initializers to default values, so every static field is
			// cleared first; .NET runs a type initializer only once through reflection, so it is
			// called again from IL.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
		PlayerPrefs.FilePath = this.prefsPath;
		Host.Boot();
	}

	/// <summary>
	/// Runs host commands, one a line, and returns what they printed.
	/// </summary>
	public string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
		{
			host.Execute(line, output);
		}
		return output.ToString();
	}

	/// <summary>
	/// The text of the active label of that name, as `show` prints it.
	/// </summary>
	public string Label(string name)
	{
		string prefix = name + ": ";
		return Run("show").Split('\n').Select(l => l.TrimEnd('\r')).LastOrDefault(l => l.StartsWith(prefix))?.Substring(prefix.Length);
	}
}
