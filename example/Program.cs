// The host's part: loads a scene and plays host lines (wait, tap/down/move/up TARGET, touch, signin, screen, pref KEY N) from SCRIPT or stdin.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void registerScenes()
	{
		Host.registerScene("DefenseScene", DefenseScene.build);
		Host.registerScene("MainMenu", MainMenu.build);
		Host.registerScene("Help", MainMenu.buildHelp);
	}

	/// <summary>dotnet run --project example -- SCENE [SCRIPT] [mapData=FILE waveData=FILE bgName=.. stageName=.. difficulty=N]</summary>
	static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: Example SCENE [SCRIPT] [key=value ...]");
			return 2;
		}
		registerScenes();
		foreach (string[] kv in args.Skip(1).Where(a => a.Contains('=')).Select(a => a.Split('=', 2)))
			DefenseScene.options[kv[0]] = kv[1];
		string script = args.Skip(1).FirstOrDefault(a => !a.Contains('='));
		Host.loadScene(args[0]);
		TextReader input = script != null ? File.OpenText(script) : Console.In;
		for (string line; (line = input.ReadLine()) != null;)
		{
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			switch (w[0])
			{
				case "wait": Host.run(float.Parse(w[1])); break;
				case "screen": Host.dump().ForEach(Console.WriteLine); status(); break;
				// Only what playing earns (skill charges, upgrade points and levels); purchases stay unpaid.
				case "pref": if (w[1].StartsWith("item_") || w[1].StartsWith("upgrade")) PlayerPrefs.SetInt(w[1], int.Parse(w[2])); else Console.WriteLine("pref: not a skill charge or upgrade"); break;
				case "tap": if (pointer(target(w), true)) pointer(target(w), false); break;
				case "down": case "move": pointer(target(w), true); break;
				case "up": pointer(target(w), false); break;
				case "signin": ((FacebookManager)UnityEngine.Object.FindObjectOfType(typeof(FacebookManager))).signIn(); break;
				// Two fingers at X1 Y1 and X2 Y2 (screen pixels) for a frame; "touch" alone lifts them.
				case "touch": Host.setTouches(w.Length == 5 ? new[] { new Vector2(float.Parse(w[1]), float.Parse(w[2])), new Vector2(float.Parse(w[3]), float.Parse(w[4])) } : new Vector2[0]); Host.step(1f / 30f); break;
				default: Console.WriteLine("unknown line: " + line); break;
			}
		}
		return 0;
	}

	static void status()
	{
		StageManager s = StageManager.instance;
		if (s != null)
			Console.WriteLine("life " + s.life + ", mana " + s.money + ", score " + s.gameScore.getData + ", gold " + s.stageGold + ", runner gold " + s.goldRunnerGold + ", crystal " + s.dragonCrystal + ", enemies " + EnemyManager.instance.enemies.Count);
	}

	static string target(string[] w) => string.Join(" ", w.Skip(1));

	/// <summary>Puts the pointer on the target (X Y screen pixels, or an object's centre) and runs one frame.</summary>
	public static bool pointer(string name, bool pressed)
	{
		Vector3 p;
		string[] w = name.Split(' ');
		if (w.Length == 2 && float.TryParse(w[0], out float x) && float.TryParse(w[1], out float y))
			p = new Vector3(x, y, 0f);
		else
		{
			GameObject g = GameObject.Find(name);
			if (g == null)
			{
				Console.WriteLine("no object " + name);
				return false;
			}
			p = Camera.main.WorldToScreenPoint(g.transform.position);
		}
		Host.setPointer(p, pressed);
		Host.step(1f / 30f);
		return true;
	}
}
