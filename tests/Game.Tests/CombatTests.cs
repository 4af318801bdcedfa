// Neighbouring towers combine and enemy abilities, then the effect, timer and pool rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts through Play.load with a fresh engine, save file and seed. Time moves only
/// through Play.wait, and checks read live objects, Host.dump lines or the damage and effect calls
/// themselves.
/// </summary>
public class CombatTests
{
	/// <summary>The stage with one wave of "SPAWNPOINT ENEMY LEVEL ELEMENT" sets, one enemy each, 0.5 s apart; mana to spare.</summary>
	static void stage(params string[] sets) =>
		Play.load("DefenseScene", Play.waves("!9999\t100\t1\n" + string.Concat(sets.Select(s => "1\t" + s.Replace(' ', '\t') + "\t0.5\t1\t15\t1\t0\n"))));

	/// <summary>
	/// Num is always 0 because stage gives each set one enemy. Set numbers count within one spawn
	/// point, so in the abilities test Regener is set 0 of point 1. A name that is not present
	/// makes the lookup throw.
	/// </summary>
	static Enemy enemy(int set, int point) => Play.find<Enemy>("Wave 1 Set " + set + " Point " + point + " Num 0");

	static List<Enemy> enemies(string name) => Singleton<EnemyManager>.instance.enemies.Where(e => e.name == name).ToList();

	/// <summary>
	/// Returns the prefab behind the adjacency entry with this ammoName, so a test can take a copy
	/// from its pool and aim it by hand.
	/// </summary>
	static GameObject special(string name) => Singleton<TowerManager>.instance.adjacencyData.Find(d => d.ammoName == name).prefabAmmo;

	/// <summary>The effect sprites an enemy or tower shows (the live copies following it).</summary>
	static List<string> marks(Component c) =>
		Enumerable.Range(0, c.transform.childCount).Select(c.transform.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToList();

	/// <summary>
	/// Each row builds FIRST and SECOND on two neighbouring cells and expects a copy named SHOWN,
	/// the pair's special ammo or effect, to appear at some point.
	/// </summary>
	[Theory]
	[InlineData("Fire", "Fire", "InfernoStrikeAmmo")]
	[InlineData("Fire", "Ice", "PyroBlastAmmo")]
	[InlineData("Earth", "Earth", "GaiaWrathAmmo")]
	[InlineData("Earth", "Fire", "CrimsonRockAmmo")]
	[InlineData("Force", "Force", "ElementVortexEffect")]
	[InlineData("Force", "Gold", "ChaosBlowAmmo")]
	[InlineData("Gold", "Gold", "PhilisopherStoneEffect")]
	[InlineData("Gold", "Wood", "MegaBombAmmo")]
	[InlineData("Ice", "Ice", "IceLanceAmmo")]
	[InlineData("Ice", "Earth", "CrystalNovaAmmo")]
	[InlineData("Wood", "Wood", "DeadlyIvyAmmo")]
	[InlineData("Wood", "Force", "ThornPathAmmo")]
	public void neighbouringTowersFireTheirSpecialAmmo(string first, string second, string shown)
	{
		stage("0 Slime 100 NON_ELEMENT", "0 Slime 100 NON_ELEMENT");
		Play.build("Cell_6_1", first);
		Play.build("Cell_7_1", second);
		// Collected over every frame, since a special shot may live only between two dumps.
		HashSet<string> seen = new HashSet<string>();
		// HashSet.Add returns false for an enemy already seen, so each enemy gets exactly one
		// damage handler however many frames it stays alive.
		HashSet<Enemy> watched = new HashSet<Enemy>();
		// The largest before value that any onTakeDamage call passed in.
		float strongest = 0f;
		// 250 steps of 0.1 s give the pair 25 s of game time to fire.
		for (int i = 0; i < 250; i++)
		{
			Play.wait(0.1f);
			seen.UnionWith(Host.dump());
			foreach (Enemy e in Singleton<EnemyManager>.instance.enemies.Where(watched.Add))
				e.onTakeDamage += (Enemy hit, ref float damage, float before, Element element) => strongest = Mathf.Max(strongest, before);
		}
		// Two towers of the same kind show FusionEffect and two different kinds show HybridEffect,
		// one over each tower's cell.
		string mark = first == second ? "FusionEffect" : "HybridEffect";
		Assert.Contains(mark + "(Clone) (614, 498) " + mark, seen);
		Assert.Contains(mark + "(Clone) (702, 498) " + mark, seen);
		Assert.Contains(seen, l => l.StartsWith(shown + "(Clone) "));
		// A plain shot hits for 10, so anything above that shows a special hit landed.
		Assert.True(strongest > 10f, "no hit stronger than a plain shot (10)");
	}

	[Fact]
	public void enemyAbilitiesHealRegenSpawnTransformSpeedUpSwitchAndPay()
	{
		// Sets at spawn point 0 are numbered 0 to 2 and those at point 1 are numbered 0 to 6,
		// which is how the lookups below find each enemy.
		stage("0 Healer 10 NON_ELEMENT", "0 Slime 10 NON_ELEMENT", "0 Spawner 10 NON_ELEMENT",
			"1 Regener 10 NON_ELEMENT", "1 SpeedUp 10 NON_ELEMENT", "1 Chameleon 10 ICE", "1 Transformer 10 NON_ELEMENT",
			"1 GoldRunner 10 NON_ELEMENT", "1 CrystalGain 10 NON_ELEMENT", "1 Transformer 10 NON_ELEMENT");
		Play.wait(13.5f);
		Enemy slime = enemy(1, 0), regener = enemy(0, 1), speedUp = enemy(1, 1), chameleon = enemy(2, 1), transformer = enemy(3, 1), killed = enemy(6, 1);
		// Taking 48 of 80 hp leaves 32. That gives the 0.4 share the Golem keeps, and room for the
		// healer's 20 and the regener's 4.
		foreach (Enemy e in new[] { slime, regener, speedUp, transformer, killed })
			e.applyDamage(48f, Element.FORCE, true);
		chameleon.applyDamage(1f, Element.FIRE, true);
		// Killing the GoldRunner and the CrystalGain pays the gold and dragon crystal checked at
		// the end.
		enemy(4, 1).applyDamage(1000f, Element.FORCE, true);
		enemy(5, 1).applyDamage(1000f, Element.FORCE, true);
		Play.wait(0.2f);
		// The second Transformer also took 48 and is finished 0.2 s later, so only one Golem may
		// remain.
		killed.applyDamage(1000f, Element.FORCE, true);
		Vector3 from = speedUp.transform.position;
		Play.wait(1f);
		Assert.True(Vector3.Distance(from, speedUp.transform.position) > 80f, "speed change: hp 32/80 adds 48 to speed 50");
		Play.wait(4f);
		Assert.True(slime.hp >= 52f, "the healer heals its area by 20");
		Assert.True(regener.hp >= 36f, "the regener regains 4 every 2 s");
		Assert.Equal(Element.GOLD, chameleon.element);
		Assert.Equal(2, enemies("Minion(Clone)").Count);
		Assert.False(transformer.gameObject.activeSelf);
		Enemy golem = Assert.Single(enemies("Golem(Clone)"));
		Assert.Equal(0.4f, golem.hp / golem.maxHp, 3);
		StageManager sm = Singleton<StageManager>.instance;
		Assert.InRange(sm.goldRunnerGold, 100, 149);
		Assert.True(sm.dragonCrystal >= 1);
	}

	[Fact]
	public void stunnerAndFreezerLockNearbyTowersAndTapsShortenIt()
	{
		// Stun marks are expected over cells 6_1 and 5_2, and freeze marks over 6_5 and 5_4.
		stage("0 Stunner 100 NON_ELEMENT", "1 Freezer 100 NON_ELEMENT");
		Play.build("Cell_6_1", "Wood");
		Play.build("Cell_5_2", "Wood");
		Play.build("Cell_6_5", "Wood");
		Play.build("Cell_5_4", "Wood");
		Play.wait(16.7f);
		string[] locks = { "TowerEarthStunEffect(Clone) (614, 498)", "TowerEarthStunEffect(Clone) (524, 409)",
			"TowerIceFreezeEffect(Clone) (614, 142)", "TowerIceFreezeEffect(Clone) (524, 231)" };
		Assert.All(locks, l => Assert.True(Play.shown(l), l));
		// Eighteen taps on the frozen tower, then eight on the stunned one. The last assert checks
		// that the untapped locks still hold, so any early end comes from the taps.
		for (int i = 0; i < 18; i++)
			Play.tap("Cell_6_5");
		Assert.False(Play.shown("WoodItem"), "a tap on a frozen tower must not open the chooser");
		for (int i = 0; i < 8; i++)
			Play.tap("Cell_6_1");
		Play.wait(0.8f);
		Assert.False(Play.shown(locks[0]), "tapped stun still on");
		Assert.False(Play.shown(locks[2]), "tapped freeze still on");
		Assert.True(Play.shown(locks[1]) && Play.shown(locks[3]), "untapped locks ended too soon");
	}

	[Fact]
	public void higherPriorityOrImmunityRefusesAnEffectVortexLastsItsTimeAndChaosBlowTriesUntilOneIsTaken()
	{
		stage("0 Slime 100 NON_ELEMENT");
		Play.build("Cell_6_1", "Wood");
		Play.wait(11f);
		Enemy e = enemy(0, 0);
		TowerBase t = Play.find<TowerBase>("WoodTower(Clone)");
		// Priority 2 is taken, a lower 1 is refused while it holds, and an equal 2 is taken again,
		// yet only one stun sprite shows.
		Assert.True(e.applyEffect(new StunEffect(9f, 2)));
		Assert.False(e.applyEffect(new StunEffect(9f, 1)));
		Assert.True(e.applyEffect(new StunEffect(9f, 2)));
		Assert.Equal(new[] { "StunEffect(Clone)" }, marks(e));
		e.element = Element.ICE;
		// Of the two 10-point WOOD hits, one lands inside the 1 s vortex and one after it.
		// Together they cost 15, not the 20 of two plain hits.
		Assert.True(e.applyEffect(new ElementVortexEffect(1f, 0.5f, e)));
		float hp = e.hp;
		e.applyDamage(10f, Element.WOOD, true);
		Play.wait(1f);
		e.applyDamage(10f, Element.WOOD, true);
		Assert.Equal(15f, hp - e.hp, 3);
		e.element = Element.NON_ELEMENT;
		Assert.True(t.applyEffect(new StunEffect(9f, 1)));
		Assert.False(t.applyEffect(new StunEffect(9f, 0)));
		t.itemData.immune.Add("TOWERFREEZE");
		Assert.False(t.applyEffect(new TowerIceFrostEffect(8f, t.ownerCell, 0f)));

		// With freeze, poison and double money held at priority 9, ChaosBlow is expected to end on
		// a burn.
		foreach (EffectBase held in new EffectBase[] { new FreezeEffect(9f, 0.5f, 9), new PoisonEffect(1f, 9f, 9), new DoubleMoneyEffect(9f, 9) })
			Assert.True(e.applyEffect(held));
		GameObject shot = special("ChaosBlowAmmo").requestFromPool();
		shot.transform.position = e.transform.position;
		shot.GetComponent<AmmoMovementBase>().target = e.gameObject;
		Play.wait(0.2f);
		Assert.Contains("BurnEffect(Clone)", marks(e));
	}

	[Fact]
	public void timersRepeatStopResetAndFollowGameSpeed()
	{
		Play.load("DefenseScene");
		TimerEvent te = Singleton<TimerEvent>.instance;
		int repeats = 0, once = 0, scaled = 0, plain = 0, selfRemoving = 0, removed = 0;
		TimerEventData repeat = new TimerEventData(0.45f, () => repeats++, true, false, false);
		TimerEventData idle = new TimerEventData(0.5f, () => once++, false, false, false);
		TimerEventData victim = new TimerEventData(1f, () => removed++, false, false, true);
		TimerEventData remover = null;
		// The remover, added before the victim, fires first at 1 s and removes both itself and the
		// victim, so the victim's own call never runs.
		remover = new TimerEventData(1f, () => { selfRemoving++; te.removeOnComplete(remover); te.removeOnComplete(victim); }, true, false, false);
		foreach (TimerEventData d in new[] { repeat, idle, remover, victim,
			new TimerEventData(1f, () => scaled++, false, true, true), new TimerEventData(1f, () => plain++, false, false, true) })
			te.addOnComplete(d);
		// At speed 2 the timer whose fourth argument is true fires after 0.5 s, while the others
		// keep real seconds.
		Singleton<StageManager>.instance.gameSpeed = 2f;
		float start = Time.time;
		Play.wait(0.7f);
		Assert.Equal((1, 0), (scaled, plain));
		Play.wait(1.55f);
		Assert.Equal((4, 1, 1, 1, 0), (repeats, once, plain, selfRemoving, removed));
		// Four repeats at 0.45 s end at 1.8 s, and counter holds the time since then.
		Assert.Equal(Time.time - start - 1.8f, repeat.counter, 3);
		// After reset, idle fires again, while the removed repeat stays at 4.
		idle.reset();
		te.removeOnComplete(repeat);
		Play.wait(1.1f);
		Assert.Equal((4, 2, 1), (repeats, once, selfRemoving));
	}

	[Fact]
	public void poolHandsBackAReleasedCopyResetByOnEnable()
	{
		stage("0 Slime 100 NON_ELEMENT", "0 Slime 100 NON_ELEMENT");
		Play.wait(10.2f);
		Enemy first = enemy(0, 0);
		first.applyEffect(new StunEffect(9f, 0));
		first.applyDamage(first.maxHp, Element.FORCE, true);
		// A killed enemy is deactivated and kept for reuse rather than destroyed.
		Assert.False(first.gameObject.activeSelf);
		Play.wait(0.6f);
		// The second set's spawn takes the same object under its new name, with hp, the destroyed
		// flag and effect sprites reset.
		Assert.Same(first, enemy(1, 0));
		Assert.Equal((false, first.maxHp), (first.destroyed, first.hp));
		Assert.Empty(marks(first));
		Assert.Single(enemies(first.name));
		Vector3 from = first.transform.position;
		Play.wait(0.3f);
		Assert.NotEqual(from, first.transform.position);

		GameObject gaia = special("GaiaWrathAmmo");
		GameObject shot = gaia.requestFromPool();
		shot.GetComponent<NoMoveAmmoMovement>().targetPos = first.transform.position;
		Play.wait(0.2f);
		float hp = first.hp;
		Assert.True(hp < first.maxHp && !shot.activeSelf, "the first shot should hit and go back to the pool");
		// The released shot is handed out again, and aimed at a far cell it must leave the enemy's
		// hp alone.
		Assert.Same(shot, gaia.requestFromPool());
		shot.GetComponent<NoMoveAmmoMovement>().targetPos = GameObject.Find("Cell_0_6").transform.position;
		Play.wait(0.2f);
		Assert.Equal(hp, first.hp);

		// A reused InfernoStrike or ThornPath ticks again every second while it lies there, and a released one hurts nobody.
		first.applyEffect(new StunEffect(30f, 9));
		first.applyEffect(new BurnEffect(0f, 30f, 9));
		first.applyEffect(new PoisonEffect(0f, 30f, 9));
		// Stun holds the enemy for 30 s, burn and poison at 0 damage and priority 9 occupy those
		// kinds, and a million hp survives every tick.
		first.maxHp = first.hp = 1e6f;
		foreach (string name in new[] { "InfernoStrikeAmmo", "ThornPathAmmo" })
			for (int use = 0; use < 2; use++)
			{
				GameObject area = special(name).requestFromPool();
				area.transform.position = first.transform.position;
				AmmoMovementBase move = area.GetComponent<AmmoMovementBase>();
				// afterTime 3 should end each area between the 2.5 s and 3.2 s checks.
				move.afterTime = 3f;
				if (move is StraightAmmoMovement straight)
					straight.targetPos = first.transform.position;
				else
					move.target = first.gameObject;
				hp = first.hp;
				Play.wait(2.5f);
				Assert.True(first.hp < hp, name + " use " + use + " should tick before it ends");
				Play.wait(0.7f);
				Assert.False(area.activeSelf);
				hp = first.hp;
				Play.wait(1.5f);
				Assert.Equal(hp, first.hp);
			}
	}
}
