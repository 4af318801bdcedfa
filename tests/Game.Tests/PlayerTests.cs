using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayerTests
{
	readonly ITestOutputHelper o;
	public PlayerTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void explore()
	{
		Play.load("DefenseScene");
		foreach (string s in new[] { "LifeUp", "Frog", "Meteor", "TrapBomb", "Hammer", "Buff", "TimedBomb", "Teleport" })
			PlayerPrefs.SetInt("item_Skill" + s, 1);
		Application.LoadLevel("DefenseScene");
		Play.wait(14f);
		Host.dump().ForEach(o.WriteLine);
		foreach (Enemy e in EnemyManager.instance.enemies) o.WriteLine(e.name + " " + e.hp + " " + e.transform.position);
		Host.log.ForEach(l => o.WriteLine("LOG " + l));
	}
}
