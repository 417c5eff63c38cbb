// Stand-in for Unity's PlayerPrefs (engine): string key/value store persisted to a text file at FilePath (set by the host).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string filePath;
		static bool dirty;

		// The prefs file; setting it loads the file (if any). One line per key: key TAB value.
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
						if (parts.Length != 2)
						{
							continue;
						}
						values[Unescape(parts[0])] = Unescape(parts[1]);
					}
				}
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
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

		public static void Save()
		{
			dirty = false;
			if (filePath == null)
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values)
			{
				sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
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
