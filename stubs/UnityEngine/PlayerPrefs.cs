// Stand-in for the Unity engine's PlayerPrefs: kept in the file Host.prefsPath ("key <tab> value" lines), read lazily, written on Save.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only int values are kept in this stub; Unity's PlayerPrefs also stores floats and
		/// strings.
		/// </summary>
		static Dictionary<string, int> values;
		static string loadedFrom;

		static Dictionary<string, int> data
		{
			get
			{
				if (values != null && loadedFrom == Host.prefsPath) return values;
				values = new Dictionary<string, int>();
				loadedFrom = Host.prefsPath;
				if (File.Exists(loadedFrom))
					foreach (string[] p in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')))
						if (p.Length == 2 && int.TryParse(p[1], out int v)) values[p[0]] = v;
				return values;
			}
		}
		internal static void reset() => values = null;

		public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => data[key] = value;
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.prefsPath)));
			File.WriteAllLines(Host.prefsPath, data.Select(p => p.Key + "\t" + p.Value));
		}
	}
}
