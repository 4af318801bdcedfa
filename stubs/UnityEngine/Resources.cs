// Stand-in for the Unity engine's Resources: assets the host registered, then files under Host.resourcesDir (.txt, .png).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (Host.resources.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
			string dir = Path.Combine(Host.resourcesDir, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
				.Select(f => fromFile(f, type)).FirstOrDefault(o => o != null);
		}

		public static Object[] LoadAll(string path, Type type)
		{
			string prefix = path.TrimEnd('/') + "/";
			var list = Host.resources.Where(p => p.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(p.Value)).Select(p => p.Value).ToList();
			string dir = Path.Combine(Host.resourcesDir, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					Object o = fromFile(f, type);
					if (o != null) list.Add(o);
				}
			return list.ToArray();
		}

		/// <summary>.txt → TextAsset; .png → Texture2D sized from the PNG header (bytes 16-23). Loaded once per file.</summary>
		static Object fromFile(string file, Type type)
		{
			if (!cache.TryGetValue(file, out Object o))
			{
				// Only .txt and .png files give an asset in this stub. Unity also turns other file
				// types into assets, such as .bytes into a TextAsset.
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (ext == ".txt") o = new TextAsset(File.ReadAllText(file));
				else if (ext == ".png")
				{
					byte[] h = new byte[24];
					using (FileStream s = File.OpenRead(file)) s.ReadExactly(h, 0, 24);
					o = new Texture2D(h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19], h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23]);
				}
				else return null;
				o._name = Path.GetFileNameWithoutExtension(file);
				cache[file] = o;
			}
			return type.IsInstanceOfType(o) ? o : null;
		}
	}
}
