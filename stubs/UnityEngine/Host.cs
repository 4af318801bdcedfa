// Stand-in for what the Unity editor/player does as host: scenes, frames, assets, pointer, screen and a text "rendering" dump.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public static List<string> log = new List<string>();
		public static string resourcesDir = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? findResources();
		public static string prefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(Path.GetTempPath(), "game-playerprefs.txt");
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string findResources()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src", "Resources");
			return Path.Combine(Directory.GetCurrentDirectory(), "src", "Resources");
		}

		static GameObject _prefabRoot;
		/// <summary>Inactive holder for prefabs: they never update and are not found in the scene; survives scene loads.</summary>
		public static GameObject prefabRoot
		{
			get
			{
				if (_prefabRoot == null) { _prefabRoot = new GameObject("prefabs"); _prefabRoot.SetActive(false); _prefabRoot.keepOnLoad = true; }
				return _prefabRoot;
			}
		}

		public static void registerScene(string name, Action build) => scenes[name] = build;
		public static void registerResource(string path, Object asset) => resources[path] = asset;

		/// <summary>Clears every object not kept with DontDestroyOnLoad and runs the scene's builder; Awake/OnEnable follow the build.</summary>
		public static void loadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.Log("Scene " + name + " is not part of this build"); return; }
			foreach (GameObject g in Engine.objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) Engine.destroyNow(g, true);
			bool was = Engine.immediate;
			Engine.immediate = false;
			try { build(); }
			finally { Engine.immediate = true; Engine.flushWakes(); Engine.immediate = was; }
		}

		public static void step(float dt) => Engine.step(dt);
		public static void run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds * 30));
			for (int i = 0; i < n; i++) Engine.step(1f / 30f);
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) and forgets scenes, resources, log, pointer and time.</summary>
		public static void reset()
		{
			foreach (GameObject g in Engine.objects.ToArray()) Engine.destroyNow(g, false);
			Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.destroyQueue.Clear(); Engine.wakeQueue.Clear(); Engine.routines.Clear();
			Engine.pendingScene = null; Engine.immediate = false;
			Physics.colliders.Clear(); Physics.pairs.Clear(); Camera.all.Clear();
			scenes.Clear(); resources.Clear(); Resources.cache.Clear(); log.Clear();
			Input.reset(); PlayerPrefs.reset(); FB.loggedIn = false;
			Time.time = 0; Engine.clock = 0; Time.deltaTime = 0; _prefabRoot = null;
			setScreen(960, 640);
		}

		public static void setScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void setPointer(Vector3 screenPos, bool pressed) => Input.setPointer(screenPos, pressed);
		public static void setTouches(params Vector2[] positions) => Input.touches = positions;

		/// <summary>Each live object with an enabled Renderer: "name (sx, sy) TEXT" (screen position; sprite name, font text or texture name).</summary>
		public static List<string> dump()
		{
			var lines = new List<string>();
			Camera cam = Camera.main;
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				Renderer r = g.GetComponent<Renderer>();
				if (r == null || !r.enabled) continue;
				Vector3 p = cam != null ? cam.WorldToScreenPoint(g.transform.position) : g.transform.position;
				string text = g.GetComponent<exSprite>()?.spriteName ?? g.GetComponent<exSpriteFont>()?.text ?? r.mainTextureName ?? "";
				lines.Add((g.name + " (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ") " + text).TrimEnd());
			}
			return lines;
		}

		internal static void write(string line, bool error = false)
		{
			log.Add(line);
			(error ? Console.Error : Console.Out).WriteLine(line);
		}
	}
}
