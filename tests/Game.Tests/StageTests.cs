/*
 * Tests load DefenseScene through the Play helper, drive it by advancing game time, tapping scene
 * objects and building towers, and then assert on state read from the CellManager and StageManager
 * singletons and on Host.log. Some tests replace the stage's waves with an inline script, written
 * with "|" where the loader expects tabs. Each test starts from a fresh scene load, and the
 * helpers below resolve the singletons anew on every access.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageTests
{
	static CellManager cm => Singleton<CellManager>.instance;
	static StageManager sm => Singleton<StageManager>.instance;
	/// <summary>
	/// The grid is indexed row first, so cell(9, 0) reads cells[0, 9]; scene names such as Cell_0_3
	/// follow the same x-then-y order as this helper.
	/// </summary>
	static Cell cell(int x, int y) => cm.cells[y, x];

	/// <summary>DefenseScene with this wave script ("|" for tab) and the other options.</summary>
	static void load(string waves, params string[] options) =>
		Play.load("DefenseScene", options.Append(Play.waves(waves.Replace("|", "\t"))).ToArray());

	/// <summary>
	/// Advances game time in 0.5 s steps until done holds or the budget runs out, then checks once
	/// more, so a condition met on the final step still counts; 60 seconds allows at most 120
	/// waits.
	/// </summary>
	static bool waitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
			Play.wait(0.5f);
		return done();
	}

	[Fact]
	public void playStage()
	{
		Play.load("DefenseScene");
		Assert.Equal(2, cm.spawnPoints.Count);
		Assert.Equal(cell(0, 3), Assert.Single(cm.endPoint));
		Assert.True(Play.shown("Cell_0_3 (80, 320) heartPoint"));
		Assert.Equal(623f / 28f, Play.find<NewSprite>("BG").scaleX, 3);
		Assert.Equal(60f, sm.money);
		Assert.True(Play.shown("waveText (480, 620) WAVE 1/4"));
		// After 9 s the countdown reads 1 and nothing has spawned; one more second brings the
		// first enemy onto spawn cell (9, 0).
		Play.wait(9f);
		Assert.True(Play.shown("Next wave in 1"));
		Assert.Empty(Singleton<EnemyManager>.instance.enemies);
		Play.wait(1f);
		Enemy first = Assert.Single(Singleton<EnemyManager>.instance.enemies, e => e.currentCell == cell(9, 0));
		Vector3 start = first.transform.position;
		Play.wait(1f);
		// Within a second the enemy has moved more than 40 units toward lower x, the direction of
		// the heart at column 0.
		Assert.True(first.transform.position.x < start.x - 40f);
		Assert.True(waitFor(() => Play.shown("WAVE 2/4"), 60f));
		// Eleven enemies of wave 1 reached the heart, taking life from 20 to 9.
		Assert.Equal(20 - 11, sm.life);
		Assert.True(waitFor(() => sm.isEnded, 90f));
		Assert.Equal(0, sm.life);
		Assert.True(Play.find<SummaryLose>("SummaryLose").gameObject.activeSelf);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
		// Sets the private static bgTextureHeight back to null and registers a bgSize resource
		// with an extra trailing newline before reloading, so the scene must still give the same
		// background scale and spawn points.
		typeof(CellManager).GetField("bgTextureHeight", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.registerResource("bgSize", new TextAsset(((TextAsset)Resources.Load("bgSize")).text + "\n"));
		Application.LoadLevel("DefenseScene");
		Play.wait(0.1f);
		Assert.Equal(623f / 28f, Play.find<NewSprite>("BG").scaleX, 3);
		Assert.Equal(2, cm.spawnPoints.Count);
	}

	[Fact]
	public void buildAndUpgradeTower()
	{
		Play.load("DefenseScene");
		Play.tap("Cell_2_2");
		Assert.True(Play.shown("FireItem(Clone) (258, 489)"));
		Assert.True(Play.shown("EarthItem(Clone) (258, 329)"));
		// The first tap on an item only previews its price; the second tap buys it, taking money
		// from 60 to 50.
		Play.tap("FireItem(Clone)");
		Assert.True(Play.shown("price (258, 489) 10"));
		Assert.Equal(60f, sm.money);
		Play.tap("FireItem(Clone)");
		Assert.Equal(50f, sm.money);
		TowerBase tower = cell(2, 2).towerBase;
		Assert.Equal(Element.FIRE, tower.element);
		Assert.True(Play.shown("FireTower(Clone) (258, 409) FireTower"));
		Assert.False(Play.shown("FireItem(Clone)"));
		Play.wait(2f);
		Play.tap("Cell_2_2");
		// A cell that already holds a Fire tower does not offer the Ice item.
		Assert.False(Play.shown("IceItem(Clone)"));
		// Upgrading works the same two-tap way: the first tap shows LV 2 and the second pays,
		// taking money from 50 to 40.
		Play.tap("FireItem(Clone)");
		Assert.True(Play.shown("upgradeText") && Play.shown("LV 2"));
		Play.tap("FireItem(Clone)");
		Play.wait(2f);
		Assert.Equal(2, tower.level);
		Assert.Equal(40f, sm.money);
		Assert.True(Play.shown("1 (258, 409) rank"));
		Play.tap("Cell_1_2");
		Assert.True(Play.shown("IceItem(Clone)"));
		// A tap at screen point (20, 630), away from the menu, clears the selection and closes the
		// chooser.
		Play.tap("20 630");
		Assert.Null(sm.selected);
		Assert.False(Play.shown("IceItem(Clone)"));
	}

	[Fact]
	public void towerKillPaysManaScoreAndPopup()
	{
		Play.load("DefenseScene");
		Play.build("Cell_2_2", "Fire");
		Assert.True(waitFor(() => Play.shown("+3 gold"), 40f));
		Assert.True(sm.money > 50f);
		Assert.Equal(16, sm.gameScore.getData);
	}

	[Theory]
	[InlineData("Fire", false)]
	[InlineData("Force", true)]
	public void invisibleEnemyNeedsForceTower(string tower, bool hit)
	{
		// One Ghost wave. A Fire tower never damages it, so it costs one life and scores 0. A
		// Force tower kills it, so life stays 20 and the score is 8.
		load("!60|0|1\n1|0|Ghost|1|NON_ELEMENT|1|1|15|5|0\n");
		Play.build("Cell_2_2", tower);
		Play.wait(30f);
		Assert.Equal(hit ? 20 : 19, sm.life);
		Assert.Equal(hit ? 8 : 0, sm.gameScore.getData);
	}

	[Fact]
	public void pathsRouteAroundTowersAndRefuseTheLastWayOut()
	{
		Play.load("DefenseScene");
		Assert.Equal(cell(8, 0), cm.getNextCell(cell(9, 0)));
		Assert.Null(cm.getNextCell(cell(0, 0)));
		Assert.Equal(cell(3, 2), cm.getNextCell(cell(4, 2)));
		Assert.Equal(cell(4, 2), cm.getNextCell(cell(5, 2)));
		Play.build("Cell_2_2", "Ice");
		Assert.Equal(cell(4, 3), cm.getNextCell(cell(4, 2)));
		Assert.Equal(cell(4, 2), cm.getNextCell(cell(4, 1)));
		// prepareTryPath answers whether building on the cell leaves a way out; (4, 2) passes and
		// (2, 3) below does not.
		Assert.True(cm.prepareTryPath(cell(4, 2)));
		Play.build("Cell_4_2", "Ice");
		Assert.Equal(CellType.NONE, cell(4, 2).type);
		Assert.Equal(cell(5, 3), cm.getNextCell(cell(5, 2)));
		Assert.Equal(cell(3, 1), cm.getNextCell(cell(4, 1)));
		Assert.Equal(30f, sm.money);
		Assert.False(cm.prepareTryPath(cell(2, 3)));
		// A refused build logs the reason, leaves the cell a PATH, charges nothing and keeps the
		// old route.
		Play.build("Cell_2_3", "Wood");
		Assert.Contains("Build refused: it would block every path", Host.log);
		Assert.Null(cell(2, 3).tower);
		Assert.Equal(CellType.PATH, cell(2, 3).type);
		Assert.Equal(30f, sm.money);
		Assert.Equal(cell(1, 3), cm.getNextCell(cell(2, 3)));
	}

	[Fact]
	public void waveScriptKeepsChosenDifficultyAndLastWaveWins()
	{
		// The first two header fields set the starting money and stageGold. Two lines share wave 1
		// at spawn point 0, and only the later ICE line is kept, so wave 1 holds ICE then WOOD.
		load("# test\n!30|50|2\n1|0|Slime|1|FIRE|1|1|1|1|0\n1|0|Slime|1|ICE|1|1|4|2|0\n1|1|Slime|1|WOOD|1|1|6|3|1\n2|1|Slime|1|GOLD|1|1|15|1|0\n", "difficulty=2");
		Assert.Equal(30f, sm.money);
		Assert.Equal(50, sm.stageGold);
		Assert.Equal(2.6f, sm.getDifficultyMultiplier(), 3);
		Assert.Equal(2, cm.waveData.Count);
		Assert.Equal(new[] { Element.ICE, Element.WOOD }, cm.waveData[0].spawnPointData.SelectMany(p => p.enemyData).Select(e => e.element));
		Play.wait(10.5f);
		Assert.Equal(26f, Singleton<EnemyManager>.instance.enemies[0].maxHp);
		Assert.True(waitFor(() => sm.isEnded, 120f));
		Assert.Equal(1, sm.winStatus);
		Assert.Equal(20 - 1 - 2 - 1, sm.life);
		Assert.True(Play.find<SummaryWin>("SummaryWin").gameObject.activeSelf);
		Assert.Contains("Stage cleared", Host.log);
	}

	[Fact]
	public void bonusGoldRunnerAndDragonJoinAWave()
	{
		// 125 waves of Slimes, with every even-numbered wave carrying 2 in the last field. The
		// loader adds exactly two other enemies at spawn point 0, a level-6 GoldRunner miniboss
		// and a Dragon boss. The Dragon's wave gets no Slime boss.
		load("!40|7\n" + string.Concat(Enumerable.Range(1, 125).Select(w => w + "|0|Slime|3|FIRE|1|1|15|1|" + (w % 2 == 0 ? 2 : 0) + "\n")));
		Assert.Equal(1f, sm.stageDifficultyMultiplier);
		Assert.Equal(125, cm.waveData.Count);
		var bonus = cm.waveData.SelectMany((w, i) => w.spawnPointData[0].enemyData.Where(e => e.enemyName != "Slime").Select(e => (wave: i + 1, e))).ToList();
		Assert.Equal(2, bonus.Count);
		var runner = Assert.Single(bonus, b => b.e.enemyName == "GoldRunner").e;
		Assert.Equal(EnemyClass.MINIBOSS, runner.enemyClass);
		Assert.Equal(6, runner.level);
		var dragon = Assert.Single(bonus, b => b.e.enemyName == "Dragon");
		Assert.Equal(EnemyClass.BOSS, dragon.e.enemyClass);
		Assert.DoesNotContain(cm.waveData[dragon.wave - 1].spawnPointData[0].enemyData, e => e.enemyName == "Slime" && e.enemyClass == EnemyClass.BOSS);
	}

	[Fact]
	public void elementWheelAndDamage()
	{
		Play.load("DefenseScene");
		Enemy e = slime(0f), burning = slime(0f), resisting = slime(1f);
		Play.wait(0.03f);
		// Against this ICE slime, 10 FIRE damage removes 15 hp and 10 WOOD removes 5. With defense
		// 0.5, 10 FORCE removes 5, or the full 10 when the last argument is true.
		e.applyDamage(10f, Element.FIRE, false);
		Assert.Equal(65f, e.hp);
		e.applyDamage(10f, Element.WOOD, false);
		Assert.Equal(60f, e.hp);
		e.defense = 0.5f;
		Play.wait(0.03f);
		e.applyDamage(10f, Element.FORCE, false);
		Assert.Equal(55f, e.hp);
		e.applyDamage(10f, Element.FORCE, true);
		Assert.Equal(45f, e.hp);
		e.applyDamage(100f, Element.FORCE, true);
		Assert.True(e.destroyed);
		// The kill pays the 4 passed to setData in slime().
		Assert.Equal(60f + 4f, sm.money);

		// Takes the ammo prefab of the first chooser item's tower and uses it as FireAmmo.
		GameObject fireAmmo = Play.find<TowerChooser>("TowerChooser").chooser[0].GetComponent<TowerChooserItem>().towerPrefab.GetComponent<TowerBase>().ammoPrefab;
		foreach (Enemy target in new[] { burning, resisting })
		{
			FireAmmo shot = fireAmmo.requestFromPool().GetComponent<FireAmmo>();
			shot.burnChance = 1f;
			shot.burnDamagePerSec = 10f;
			shot.burnDuration = 5f;
			// The shots deal no direct hit damage and always burn, so any hp lost comes from
			// burning; after 1 s the slime with resistance 0 drops below 75, while the one with
			// resistance 1 stays at 80.
			shot.damage = 0f;
			shot.transform.position = target.transform.position;
			shot.GetComponent<AmmoMovementBase>().target = target.gameObject;
		}
		Play.wait(1f);
		Assert.True(burning.hp < 75f);
		Assert.Equal(80f, resisting.hp);
	}

	/// <summary>A level-10 ICE slime (80 hp at EASY, 4 mana) at the first spawn point.</summary>
	static Enemy slime(float resistance)
	{
		// The enemy comes from the prefab's pool and is placed on spawn cell (9, 0) by setData.
		Enemy e = ((GameObject)Resources.Load("prefab/Enemy/Slime")).requestFromPool().GetComponent<Enemy>();
		e.resistance = resistance;
		e.setData(cell(9, 0), Element.ICE, 10, 4, cell(9, 0).transform.position, EnemyClass.NORMAL, 1);
		return e;
	}
}
