/*
 * Moves game state between live objects and PlayerPrefs: each value becomes invariant-culture
 * text, goes through StringEncryptor and is stored under its own key. Whole objects go through
 * SaveFields and LoadFields, which read and write public instance fields by reflection, so field
 * names are part of the keys. Planes and missions are fetched from components on the "Main
 * Manager" object at each call. A load keeps the current value when its key is absent, so defaults
 * must already be in place. The save methods only set keys, and PlayerPrefs.Save in
 * SaveAllGameData writes them out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps the game's progress and settings in PlayerPrefs. Every value is stored as text encoded
/// through StringEncryptor (the control settings with the control key), one key per value.
/// SaveAllGameData writes PlayerPrefs out; LoadAll reads everything back at start.
/// </summary>
public static class SaveManager
{
	public static void SavePlayerStats()
	{
		SaveFields("PlayerStats", Globals.playerStats, false);
	}

	public static void SavePlayerActions()
	{
		SaveFields("PlayerActions", Globals.playerActions, false);
	}

	public static void SaveTutorialManager()
	{
		SaveFields("TutorialManager", Globals.tutorialManager, false);
	}

	public static void SaveSettings()
	{
		// These keys must be loaded with the control flag set too, as LoadAll does, or decryption
		// uses the wrong key.
		SaveFields("ControlSettings", Globals.controlSettings, true);
		SetValue("Settings.graphicsQuality", Globals.graphicsQuality, false);
		SetValue("Settings.musicMute", Globals.musicMute, false);
		SetValue("Settings.sfxMute", Globals.sfxMute, false);
		SetValue("Settings.musicVolume", Globals.musicVolume, false);
		SetValue("Settings.sfxVolume", Globals.sfxVolume, false);
	}

	public static void SaveLanguage()
	{
		SetValue("Settings.language", LanguageHelper.language, false);
	}

	public static void SaveSelectedPlaneIndex()
	{
		SetValue("SelectedPlaneIndex", Globals.selectedPlane.index, false);
	}

	/// <summary>
	/// Saves what the garage changes on a plane: its lock and its upgraded stats.
	/// </summary>
	public static void SavePlaneStats(int planeIndex)
	{
		// planeIndex must be a valid index into the plane list; for plane 2 the keys look like
		// "Plane2.startArmor", matching the ones LoadAll builds.
		AirplanePrefs prefs = GetAirplanePrefs()[planeIndex];
		string key = "Plane" + planeIndex + ".";
		SetValue(key + "isLocked", prefs.isLocked, false);
		SetValue(key + "startHitPoint", prefs.startHitPoint, false);
		SetValue(key + "startArmor", prefs.startArmor, false);
		SetValue(key + "currentArmor", prefs.currentArmor, false);
		SetValue(key + "startFuel", prefs.startFuel, false);
		SetValue(key + "startManeuver", prefs.startManeuver, false);
		SetValue(key + "startDamage", prefs.startDamage, false);
	}

	/// <summary>
	/// Saves the active mission ids, every mission's progress and the daily mission.
	/// </summary>
	public static void SaveActiveMissions()
	{
		MissionManager missionManager = GetMissionManager();

		// Ids are joined with commas, so a list of 3 and 7 is stored as "3,7".
		SetValue("ActiveMissions", string.Join(",", missionManager.activeMissionList), false);

		List<string> progress = new List<string>();
		foreach (Mission mission in missionManager.missionList)
		{
			// A mission at count 5 that is completed is stored as "5:1". Entries carry no id, so
			// missionList must keep the same order between save and load.
			progress.Add(mission.currentCount + ":" + (mission.isCompleted ? 1 : 0));
		}
		SetValue("Missions", string.Join(",", progress), false);

		SaveFields("DailyMission", missionManager.dailyMission, false);
	}

	/// <summary>
	/// Puts the saved active ids in place of the defaults, and loads mission progress and the
	/// daily mission. Without a save the defaults stay.
	/// </summary>
	public static void LoadActiveMissions()
	{
		MissionManager missionManager = GetMissionManager();

		if (PlayerPrefs.HasKey("ActiveMissions"))
		{
			missionManager.activeMissionList.Clear();
			// The saved ids replace the default list entirely rather than being merged into it.
			foreach (string id in GetString("ActiveMissions", false).Split(','))
			{
				missionManager.activeMissionList.Add(int.Parse(id));
			}
		}

		if (PlayerPrefs.HasKey("Missions"))
		{
			string[] progress = GetString("Missions", false).Split(',');
			// The loop stops at the shorter of the saved entries and the mission list, so extra
			// saved entries are ignored and extra missions keep their values.
			for (int i = 0; i < progress.Length && i < missionManager.missionList.Count; i++)
			{
				string[] values = progress[i].Split(':');
				missionManager.missionList[i].currentCount = int.Parse(values[0]);
				// Any flag other than "1" reads as not completed.
				missionManager.missionList[i].isCompleted = values[1] == "1";
			}
		}

		LoadFields("DailyMission", missionManager.dailyMission, false);
	}

	public static void SaveAllGameData()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads everything but the missions (MissionManager loads those itself) back into Globals
	/// and the planes. Values never saved keep their start values.
	/// </summary>
	public static void LoadAll()
	{
		LoadFields("PlayerStats", Globals.playerStats, false);
		LoadFields("PlayerActions", Globals.playerActions, false);
		LoadFields("TutorialManager", Globals.tutorialManager, false);

		LoadFields("ControlSettings", Globals.controlSettings, true);
		// Each setting passes its current value as the default, so a key that was never saved
		// leaves the setting unchanged.
		Globals.graphicsQuality = (GraphicsQuality)GetValue("Settings.graphicsQuality", typeof(GraphicsQuality), Globals.graphicsQuality, false);
		Globals.musicMute = (bool)GetValue("Settings.musicMute", typeof(bool), Globals.musicMute, false);
		Globals.sfxMute = (bool)GetValue("Settings.sfxMute", typeof(bool), Globals.sfxMute, false);
		Globals.musicVolume = (float)GetValue("Settings.musicVolume", typeof(float), Globals.musicVolume, false);
		Globals.sfxVolume = (float)GetValue("Settings.sfxVolume", typeof(float), Globals.sfxVolume, false);
		LanguageHelper.language = (string)GetValue("Settings.language", typeof(string), LanguageHelper.language, false);

		Globals.selectedPlane.index = (int)GetValue("SelectedPlaneIndex", typeof(int), Globals.selectedPlane.index, false);

		List<AirplanePrefs> airplanePrefs = GetAirplanePrefs();
		// Keys are rebuilt from the list position, so the plane order must match the order used
		// when saving.
		for (int i = 0; i < airplanePrefs.Count; i++)
		{
			AirplanePrefs prefs = airplanePrefs[i];
			string key = "Plane" + i + ".";
			prefs.isLocked = (bool)GetValue(key + "isLocked", typeof(bool), prefs.isLocked, false);
			prefs.startHitPoint = (int)GetValue(key + "startHitPoint", typeof(int), prefs.startHitPoint, false);
			prefs.startArmor = (int)GetValue(key + "startArmor", typeof(int), prefs.startArmor, false);
			prefs.currentArmor = (int)GetValue(key + "currentArmor", typeof(int), prefs.currentArmor, false);
			prefs.startFuel = (int)GetValue(key + "startFuel", typeof(int), prefs.startFuel, false);
			prefs.startManeuver = (int)GetValue(key + "startManeuver", typeof(int), prefs.startManeuver, false);
			prefs.startDamage = (int)GetValue(key + "startDamage", typeof(int), prefs.startDamage, false);
		}
	}

	static List<AirplanePrefs> GetAirplanePrefs()
	{
		// GameObject.Find returns null when no active object has this name, and the GetComponent
		// call then throws.
		return GameObject.Find("Main Manager").GetComponent<AirplaneManager>().airplanePrefs;
	}

	static MissionManager GetMissionManager()
	{
		return GameObject.Find("Main Manager").GetComponent<MissionManager>();
	}

	// Each public field of obj is kept under "prefix.fieldName".
	static void SaveFields(string prefix, object obj, bool control)
	{
		// Only public instance fields are stored, not properties or private fields. Each key holds
		// the field name, so the order of the fields does not matter.
		foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			SetValue(prefix + "." + field.Name, field.GetValue(obj), control);
		}
	}

	static void LoadFields(string prefix, object obj, bool control)
	{
		foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// The field's current value is the fallback, and GetValue converts the text to the
			// field's own type.
			field.SetValue(obj, GetValue(prefix + "." + field.Name, field.FieldType, field.GetValue(obj), control));
		}
	}

	static void SetValue(string key, object value, bool control)
	{
		string text;
		if (value is DateTime)
		{
			// ToBinary keeps both the ticks and the DateTime kind in one long, which GetValue
			// turns back with FromBinary.
			text = ((DateTime)value).ToBinary().ToString(CultureInfo.InvariantCulture);
		}
		else
		{
			// The invariant culture writes 0.5f as "0.5" even on devices whose locale uses a
			// decimal comma. Bools become "True" or "False", and enums become their names.
			text = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, control ? StringEncryptor.EncryptStrControl(text) : StringEncryptor.EncryptStr(text));
	}

	static string GetString(string key, bool control)
	{
		// Callers check HasKey first, because PlayerPrefs gives an empty string for a missing key.
		string stored = PlayerPrefs.GetString(key);
		return control ? StringEncryptor.DecryptStrControl(stored) : StringEncryptor.DecryptStr(stored);
	}

	static object GetValue(string key, Type type, object defaultValue, bool control)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}

		string text = GetString(key, control);
		if (type == typeof(DateTime))
		{
			return DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
		}
		if (type.IsEnum)
		{
			// Enum values are read back by the names that Convert.ToString wrote.
			return Enum.Parse(type, text);
		}
		// ChangeType parses "True" into a bool and "0.5" into a float; for string fields the text
		// comes back unchanged.
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
