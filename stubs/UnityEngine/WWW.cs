// Stand-in for the Unity engine's WWW (a real HTTP GET on a background task) and the coroutine yield types.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;
		public WWW(string url) { task = Task.Run(() => client.GetStringAsync(url)); }
		internal void finish() { try { task.Wait(); } catch (AggregateException) { } }
		public string text => task.Status == TaskStatus.RanToCompletion ? task.Result : "";
		public string error => !task.IsCompleted || task.Status == TaskStatus.RanToCompletion ? null : task.Exception?.GetBaseException().Message ?? "canceled";
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal bool done;
	}
}
