// Stand-in for Unity's PlayerPrefs (engine): typed key/value store persisted to a text file at FilePath (set by the host).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;
		static bool dirty;

		// The prefs file; setting it loads the file (if any). One line per key: key TAB type(i/f/s) TAB value.
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values.Clear();
				dirty = false;
				if (filePath != null && File.Exists(filePath))
				{
					foreach (string line in File.ReadAllLines(filePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
						{
							continue;
						}
						string key = Unescape(parts[0]);
						string text = Unescape(parts[2]);
						if (parts[1] == "i")
						{
							values[key] = int.Parse(text, CultureInfo.InvariantCulture);
						}
						else if (parts[1] == "f")
						{
							values[key] = float.Parse(text, CultureInfo.InvariantCulture);
						}
						else
						{
							values[key] = text;
						}
					}
				}
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			dirty = true;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value;
			dirty = true;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value ?? "";
			dirty = true;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			dirty = true;
		}

		public static void DeleteAll()
		{
			values.Clear();
			dirty = true;
		}

		public static void Save()
		{
			dirty = false;
			if (filePath == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(filePath, sb.ToString());
		}

		// Written at the end of each frame in which something changed.
		internal static void FlushIfDirty()
		{
			if (dirty)
			{
				Save();
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}
}
