// Test helpers: load a scene through the example's builders, run frames, tap as the host does.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A fresh engine, save file and seed, then SCENE built by the example; options are what stage select would hand over.</summary>
	public static void load(string scene, params string[] options)
	{
		Host.reset();
		Host.prefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
		UnityEngine.Random.InitState(1);
		DefenseScene.options.Clear();
		foreach (string o in options)
		{
			string[] kv = o.Split('=', 2);
			DefenseScene.options[kv[0]] = kv[1];
		}
		Program.registerScenes();
		Host.loadScene(scene);
		Host.run(1f / 30f);
	}

	/// <summary>Press and release on an object's centre or on "X Y" screen pixels, one frame each.</summary>
	public static void tap(string target)
	{
		Assert.True(Program.pointer(target, true), "no object " + target);
		Program.pointer(target, false);
	}

	/// <summary>Taps the cell, then the chooser's KIND item twice: confirm, build.</summary>
	public static void build(string cell, string kind)
	{
		tap(cell);
		tap(kind + "Item(Clone)");
		tap(kind + "Item(Clone)");
	}

	/// <summary>A wave script in a temp file, as the waveData option.</summary>
	public static string waves(string script)
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllText(path, script);
		return "waveData=" + path;
	}

	public static void wait(float seconds) => Host.run(seconds);

	public static T find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	public static bool shown(string line) => Host.dump().Exists(l => l.Contains(line));
}
