// Stand-in for the Unity engine's small static services: Time, Screen, Debug, Application, Handheld, Random.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Debug
	{
		public static void Log(object message) => Host.write(message == null ? "Null" : message.ToString());
	}

	public static class Application
	{
		/// <summary>Loads the scene at the end of the current frame (Host.loadScene).</summary>
		public static void LoadLevel(string name) => Engine.pendingScene = name;
		public static void OpenURL(string url) => Host.write("OpenURL " + url);
	}

	public static class Handheld
	{
		public static void Vibrate() => Host.write("Vibrate");
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) => rng = new System.Random(seed);
		/// <summary>Int: max exclusive (min when max &lt;= min). Float: min..max inclusive.</summary>
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
