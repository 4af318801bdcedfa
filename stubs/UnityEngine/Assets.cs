// Stand-in for the Unity engine's plain assets and audio: TextAsset, ScriptableObject, AudioClip, AudioSource (no sound, just state).
using System;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>No sound on these machines.</summary>
		public void Play() { }
		public void PlayDelayed(float delay) => Play();
	}
}
