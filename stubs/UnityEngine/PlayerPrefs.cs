// Stand-in for Unity's PlayerPrefs: integer values kept in a text file at Engine.PlayerPrefsPath, one
// "key<TAB>value" a line. The file is read on the first access of a run; Save writes it.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(Engine.PlayerPrefsPath))
					{
						foreach (string line in File.ReadAllLines(Engine.PlayerPrefsPath))
						{
							int tab = line.LastIndexOf('\t');
							int v;
							if (tab > 0 && int.TryParse(line.Substring(tab + 1), out v))
							{
								values[line.Substring(0, tab)] = v;
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Reset()
		{
			values = null;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values)
			{
				lines.Add(kv.Key + "\t" + kv.Value);
			}
			File.WriteAllLines(Engine.PlayerPrefsPath, lines);
		}
	}
}
