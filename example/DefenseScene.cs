// The host's part: DefenseScene built in code as its Unity scene file would hold it (managers, map, towers, enemies, skills, summaries).
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Builds the defense scene in code. build() resets the shared services, fills SceneParameter from
/// options or the defaults table, then lays out the camera, tap catchers, cell and effect prefabs,
/// and calls the helpers for enemies, towers, skills and the two end-of-stage panels. towers() sets
/// the static crash prefab before ammo() copies it into each ammo prefab. enemy() and the special
/// ammo loop register their prefabs under resource paths, and enemies() reads some of those back
/// through Resources.Load to tune the heavy kinds.
/// </summary>
public static class DefenseScene
{
	/// <summary>What the stage-select scene would hand over (SceneParameter); empty values take the defaults below.</summary>
	public static readonly Dictionary<string, string> options = new Dictionary<string, string>();

	/// <summary>
	/// Each row is a SceneParameter key and its fallback; for mapData and waveData the fallback is
	/// a resource or file path whose text gets stored, not the path itself.
	/// </summary>
	static readonly string[][] defaults = {
		new[] { "mapData", "Stage/map" }, new[] { "waveData", "Stage/wave" },
		new[] { "bgName", "1-6" }, new[] { "stageName", "1-1" }, new[] { "difficulty", "0" } };

	public static void build()
	{
		// EnemyManager and TowerManager go onto the same Managers object alongside the common
		// managers.
		GameObject m = services(typeof(EnemyManager), typeof(TowerManager));
		SceneParameter sp = Singleton<SceneParameter>.instance;
		foreach (string[] d in defaults)
		{
			string v;
			// A key is written when options names it or SceneParameter holds nothing for it; a
			// value already held and not named in options is left alone, and with no option v
			// stays null so the fallback is used.
			if (options.TryGetValue(d[0], out v) || sp.getString(d[0], null) == null)
			{
				v = v ?? d[1];
				// A Data value naming an existing file is read from disk; otherwise it is tried as
				// a TextAsset resource, so the default Stage/map loads through Resources.Load, and
				// if no such resource is found the path is read from disk after all. Other keys
				// store v itself, e.g. stageName "1-1".
				TextAsset file = d[0].EndsWith("Data") && !System.IO.File.Exists(v) ? Resources.Load(v) as TextAsset : null;
				sp.setString(d[0], file != null ? file.text : d[0].EndsWith("Data") ? System.IO.File.ReadAllText(v) : v);
			}
		}
		// Orthographic size 320 makes the view 640 world units tall, the height of the 960×640
		// layout that screen() places things in.
		camera(320f).gameObject.AddComponent<PinchZoom>();
		make("BG", null, typeof(NewSprite));
		// Lower bias is nearer: this 4000-square CancelSelect at 100 lies behind the cells (0),
		// the chooser items (-50) and every button.
		make("CancelSelect", null, typeof(CancelSelect)).tappable(4000f, 4000f, 100f);
		// Same area as CancelSelect but at -100, in front of the cells and chooser items and
		// behind the skill buttons (-200) and the holy sword listener (-120).
		make("playerSkillMouseListener", null, typeof(PlayerSkillMouseListener)).tappable(4000f, 4000f, -100f);
		make("holySwordMouseListener", null, typeof(HolySwordMouseListener)).tappable(1f, 1f, -120f); // sized by updateSize
		make("waveRestTime", null).sprite("waveRestBg", 300f).gameObject.screen(480f, 400f);
		text("waveRestTimeText", null, "", 480f, 400f);

		GameObject stage = make("Stage", null);
		StageManager sm = stage.AddComponent<StageManager>();
		CellManager cm = stage.AddComponent<CellManager>();
		cm.uiSize = 40f;
		cm.bgTextureSize = Resources.Load("bgSize") as TextAsset;
		cm.waveText = text("waveText", null, "", 480f, 620f);
		// Four cell prefabs, each an 89-unit sprite with an 89-unit tappable box at bias 0, listed
		// in the order ground, spawnPoint, path, endPoint.
		cm.cellList = new List<GameObject>();
		foreach (string c in new[] { "ground", "spawnPoint", "path", "endPoint" })
		{
			GameObject cell = prefab(c, typeof(Cell));
			cell.sprite(c, 89f);
			cell.tappable(89f, 89f, 0f);
			if (c == "spawnPoint")
				cell.AddComponent<EnemySpawnPoint>();
			cm.cellList.Add(cell);
		}
		// Adds heartPoint to the shared atlas, and to SpriteManager's table if that is already
		// filled, so later lookups by that name find it; the returned texture is not kept.
		tex("heartPoint");

		sm.gainItemPrefab = prefab("Gain", typeof(GamePlayGain));
		sm.AudioPrefab = prefab("Audio", typeof(AudioEvent));
		foreach (string e in new[] { "StunEffect", "HybridEffect", "FusionEffect", "PhilisopherStoneEffect", "TowerIceFreezeEffect", "TowerEarthStunEffect",
			"TimedBombEffect", "ElementVortexEffect", "BurnEffect", "FreezeEffect", "PoisonEffect", "DoubleMoneyEffect" })
		{
			GameObject fx = prefab(e, typeof(Layer), typeof(EffectSprite));
			fx.sprite(e);
			// Both clips loop: the effect's own name is the default, and each effect also gets a
			// clip named TowerEarthStunEffectRemove; neither name has a '/', so neither sends a
			// stop message.
			fx.anim(true, e, "TowerEarthStunEffectRemove");
			sm.effectPrefabs.Add(fx);
		}
		enemies();
		sm.towerChooser = towers();
		skills();
		sm.summaryWin = summaryWin();
		sm.summaryLose = summaryLose();
		help(null, false).gameObject.off();
	}

	/// <summary>
	/// Shared crash animation; towers() sets it before its first ammo() call copies it into
	/// AmmoBase.crashPrefab. An ammo made while this is null plays no crash, because applyDamage
	/// skips a null crashPrefab.
	/// </summary>
	static GameObject crash;

	/// <summary>Plain ammo, the twelve special ammo prefabs (TowerManager's table finds them by name) and the six towers with the chooser ring.</summary>
	static TowerChooser towers()
	{
		crash = oneShot("Crash");
		// Parallel arrays indexed alike: Ice and Wood use the plain TowerBase and AmmoBase, and
		// Force has its own tower kind but plain ammo.
		Element[] elements = { Element.FIRE, Element.ICE, Element.WOOD, Element.EARTH, Element.GOLD, Element.FORCE };
		Type[] kinds = { typeof(FireTower), typeof(TowerBase), typeof(TowerBase), typeof(EarthTower), typeof(GoldTower), typeof(ForceTower) };
		Type[] shots = { typeof(FireAmmo), typeof(AmmoBase), typeof(AmmoBase), typeof(EarthAmmo), typeof(GoldAmmo), typeof(AmmoBase) };
		object[][] specials = {
			new object[] { "InfernoStrikeAmmo", typeof(InfernoStrikeAmmo), typeof(StraightAmmoMovement) },
			new object[] { "PyroBlastAmmo", typeof(PyroBlastAmmo), typeof(AreaAmmoMovement) },
			new object[] { "GaiaWrathAmmo", typeof(GaiaWrathAmmo), typeof(NoMoveAmmoMovement) },
			new object[] { "CrimsonRockAmmo", typeof(CrimsonRockAmmo), typeof(AreaAmmoMovement) },
			new object[] { "ElementVortexAmmo", typeof(SpecialAmmoBase), typeof(StraightAmmoMovement) },
			new object[] { "ChaosBlowAmmo", typeof(ChaosBlowAmmo), typeof(StraightAmmoMovement) },
			new object[] { "PhilosopherStoneAmmo", typeof(SpecialAmmoBase), typeof(StraightAmmoMovement) },
			new object[] { "MegaBombAmmo", typeof(MegaBombAmmo), typeof(AreaAmmoMovement) },
			new object[] { "IceLanceAmmo", typeof(IceLanceAmmo), typeof(StraightAmmoMovement) },
			new object[] { "CrystalNovaAmmo", typeof(CrystalNovaAmmo), typeof(AreaAmmoMovement) },
			new object[] { "DeadlyIvyAmmo", typeof(DeadlyIvyAmmo), typeof(AreaAmmoMovement) },
			new object[] { "ThornPathAmmo", typeof(ThornPathAmmo), typeof(AreaAmmoMovement) } };
		foreach (object[] p in specials)
		{
			GameObject a = ammo((string)p[0], (Type)p[1], (Type)p[2], 80f);
			SpecialAmmoBase s = a.GetComponent<SpecialAmmoBase>();
			s.parameterKey = "level_" + p[0];
			// Damage is 60 for all twelve kinds; the type checks below add effect settings for
			// only six of them.
			s.baseDamage = s.damage = 60f;
			if (s is InfernoStrikeAmmo inferno) { inferno.burnChance = 0.3f; inferno.burnDuration = 3f; inferno.burnDamagePerSec = 10f; }
			if (s is GaiaWrathAmmo gaia) { gaia.stunChance = 0.5f; gaia.stunTime = 1.5f; }
			if (s is CrimsonRockAmmo rock) { rock.stunChance = 0.3f; rock.stunTime = 1f; }
			if (s is MegaBombAmmo bomb) bomb.doubleMoneyChance = 0.5f;
			if (s is CrystalNovaAmmo nova) { nova.freezeChance = 0.5f; nova.freezeTime = 2f; }
			// By AmmoMovementBase.Update, ThornPath waits afterTime = 3 game seconds at its end
			// point before endMove and going back to the pool.
			if (s is ThornPathAmmo thorn) { thorn.poisonChance = 0.5f; thorn.poisonDuration = 3f; thorn.poisonDamagePerSec = 5f; a.GetComponent<AmmoMovementBase>().afterTime = 3f; }
			// Registered under prefab/Ammo/NAME, the same kind of path that enemies() later loads
			// enemy prefabs from.
			Host.registerResource("prefab/Ammo/" + p[0], a);
		}

		GameObject ring = make("TowerChooser", null);
		TowerChooser chooser = ring.AddComponent<TowerChooser>();
		chooser.radius = 80f;
		chooser.upgradeText = text("upgradeText", ring, "");
		chooser.upgradeText.gameObject.off();
		for (int i = 0; i < elements.Length; i++)
		{
			// Title-cases the element, e.g. FIRE → Fire, which names FireAmmo, FireTower and
			// FireItem.
			string name = elements[i].ToString().Substring(0, 1) + elements[i].ToString().Substring(1).ToLower();
			// Earth's plain shot stays put (NoMoveAmmoMovement) and the others fly straight;
			// radius 12 sets both the sprite width and the trigger sphere.
			GameObject shot = ammo(name + "Ammo", shots[i], elements[i] == Element.EARTH ? typeof(NoMoveAmmoMovement) : typeof(StraightAmmoMovement), 12f);
			shot.GetComponent<AmmoBase>().element = elements[i];
			GameObject t = prefab(name + "Tower", kinds[i], typeof(LayerAutoSortY));
			t.sprite(name + "Tower", 89f);
			t.sphere(160f, true);
			TowerBase tb = t.GetComponent<TowerBase>();
			tb.element = elements[i];
			tb.ammoPrefab = shot;
			tb.baseDamage = 10f;
			tb.fireRate = 1f;
			// Only Fire, Earth and Gold towers get extra settings; Ice, Wood and Force keep just
			// the shared ones above.
			if (tb is FireTower f) { f.burnChance = 0.3f; f.baseBurnDamage = 5f; f.burnDuration = 3f; }
			if (tb is EarthTower e) e.baseStunChance = 0.1f;
			if (tb is GoldTower g) g.baseDoubleMoneyChance = 0.1f;
			GameObject ranks = make("RankHolder", t, typeof(RankHolder));
			for (int r = 1; r < 5; r++)
				make(r.ToString(), ranks).sprite("rank");

			GameObject item = prefab(name + "Item", typeof(TowerChooserItem));
			item.sprite(name + "Item", 60f);
			// Bias -50 puts chooser items in front of the cells (0) but behind the skill listener
			// (-100).
			item.tappable(60f, 60f, -50f);
			TowerChooserItem ti = item.GetComponent<TowerChooserItem>();
			ti.towerPrefab = t;
			// Price climbs by 5 per element in array order: Fire 10, Ice 15, Wood 20, Earth 25,
			// Gold 30, Force 35.
			ti.price = 10f + 5f * i;
			ti.priceText = text("price", item, "");
			chooser.chooser.Add(item);
		}
		return chooser;
	}

	/// <summary>
	/// Builds one ammo prefab with its kind, movement and Layer, a looping clip of its own name and
	/// a trigger sphere of the given radius, then copies in crash, so crash must be set first.
	/// </summary>
	static GameObject ammo(string name, Type kind, Type move, float radius)
	{
		GameObject a = prefab(name, kind, move, typeof(Layer));
		a.sprite(name, radius);
		a.anim(true, name);
		a.sphere(radius, true);
		a.GetComponent<AmmoBase>().crashPrefab = crash;
		return a;
	}

	/// <summary>
	/// Builds an enemy prefab with seven looping clips (Walk first, and so the default), a
	/// non-trigger 20-unit sphere for ammo triggers to touch, the given speed and any extra
	/// components, then registers it under prefab/Enemy/NAME.
	/// </summary>
	static GameObject enemy(string name, float speed = 60f, params Type[] plugins)
	{
		GameObject e = prefab(name, typeof(Enemy), typeof(Auto4DirSprite), typeof(SpriteAnimation));
		e.sprite(name);
		e.anim(true, "Walk", "Heal", "Stun", "Freeze", "Spawn", "Transform", "FrogCurse");
		e.sphere(20f, false);
		e.GetComponent<Enemy>().speed = speed;
		e.GetComponent<Enemy>().frogCurseOffsetY = 10f;
		foreach (Type t in plugins)
			e.AddComponent(t);
		Host.registerResource("prefab/Enemy/" + name, e);
		return e;
	}

	/// <summary>Every enemy the wave script names, plus the GoldRunner and Dragon CellManager may add.</summary>
	static void enemies()
	{
		enemy("Slime");
		enemy("Ghost").GetComponent<Enemy>().isInvisible = true;
		enemy("GoldRunner", 90f, typeof(EnemyGoldRunner));
		enemy("Dragon", 40f, typeof(EnemyCrystalGain));
		enemy("CrystalGain", 50f, typeof(EnemyCrystalGain));
		enemy("Chameleon", 60f, typeof(EnemyAutoChangeElement));
		enemy("SpeedUp", 50f, typeof(EnemySpeedChange)).GetComponent<EnemySpeedChange>().hp0SpeedChange = 80f;
		EnemyHealer healer = enemy("Healer", 50f, typeof(EnemyHealer)).GetComponent<EnemyHealer>();
		healer.timeToHeal = 4f;
		healer.hpToHeal = 20f;
		make("area", healer.gameObject, typeof(EnemyHealerArea)).sphere(120f, true);
		EnemyRegener regener = enemy("Regener", 50f, typeof(EnemyRegener)).GetComponent<EnemyRegener>();
		regener.timeToRegen = 2f;
		regener.hpToRegen = 5f;
		EnemyStunner stunner = enemy("Stunner", 50f, typeof(EnemyStunner)).GetComponent<EnemyStunner>();
		stunner.radius = 200f; stunner.stunEvery = 6f; stunner.animationTime = 0.5f; stunner.animationName = "Stun";
		EnemyFreezer freezer = enemy("Freezer", 50f, typeof(EnemyFreezer)).GetComponent<EnemyFreezer>();
		freezer.radius = 200f; freezer.stunEvery = 6f; freezer.animationTime = 0.5f; freezer.animationName = "Freeze";
		EnemySpawner spawner = enemy("Spawner", 40f, typeof(EnemySpawner)).GetComponent<EnemySpawner>();
		GameObject minion = enemy("Minion", 70f);
		// Minion is added twice, so toSpawn holds two entries of one prefab.
		spawner.toSpawn.Add(minion);
		spawner.toSpawn.Add(minion);
		spawner.spawnEvery = 6f;
		spawner.animationName = "Spawn";
		EnemyTransformer transformer = enemy("Transformer", 50f, typeof(EnemyTransformer)).GetComponent<EnemyTransformer>();
		transformer.possibleTransformation.Add(enemy("Golem", 35f));
		transformer.transformEvery = 8f;
		transformer.transformWhenHpPercent = 0.5f;
		transformer.animationName = "Transform";
		transformer.animationTime = 0.5f;
		// The heavy kinds take a share off each hit (defense) and off each effect's chance (resistance).
		foreach (string heavy in new[] { "Golem", "Dragon", "CrystalGain" })
		{
			// Reads back the prefabs that enemy() registered above, so this loop has to stay after
			// those calls.
			Enemy e = ((GameObject)Resources.Load("prefab/Enemy/" + heavy)).GetComponent<Enemy>();
			e.defense = 0.3f;
			e.resistance = 0.5f;
		}
	}

	/// <summary>The item bag with the eight player skills, and the holy sword button with its three swords.</summary>
	static void skills()
	{
		GameObject bag = make("ItemHolderBag", null, typeof(ItemHolderBagButton));
		GameObject meteor = prefab("Meteor", typeof(SkillMeteorAmmo), typeof(Layer));
		meteor.sprite("Meteor").gameObject.sphere(100f, true);
		GameObject hammer = prefab("Hammer", typeof(SkillHammerAmmo), typeof(Layer));
		hammer.sprite("Hammer").gameObject.sphere(100f, true);
		hammer.anim(false, "Hammer");
		GameObject trap = prefab("TrapBomb", typeof(SkillTrapBombAmmo), typeof(Layer));
		trap.sprite("TrapBomb").gameObject.sphere(100f, true);
		trap.anim(false, "TrapBomb", "ActivateTrapBomb");
		Type[] kinds = { typeof(SkillLifeUp), typeof(SkillFrog), typeof(SkillMeteor), typeof(SkillTrapBomb), typeof(SkillHammer), typeof(SkillBuff), typeof(SkillTimedBomb), typeof(SkillTeleport) };
		for (int i = 0; i < kinds.Length; i++)
		{
			string name = kinds[i].Name;
			GameObject g = make(name, bag, kinds[i]);
			g.sprite(name + "Normal");
			// Buttons stack 62 pixels apart going down: i = 0 sits at y 580 and i = 7 at y 146.
			g.screen(920f, 580f - 62f * i);
			g.tappable(60f, 60f, -200f);
			PlayerSkillBase s = g.GetComponent<PlayerSkillBase>();
			// For example item_SkillMeteor; the item_ prefix is what Program's pref line accepts.
			s.saveName = "item_" + name;
			s.coolDown = 5f;
			s.bagButton = bag.GetComponent<ItemHolderBagButton>();
			s.normalTex = tex(name + "Normal");
			s.activeTex = tex(name + "Active");
			s.disableTex = tex(name + "Disable");
			s.maxUseText = text("maxUse", g, "");
			// Indexes 2 to 5 need a target: SkillMeteor, SkillTrapBomb, SkillHammer and SkillBuff.
			s.needTarget = i >= 2 && i <= 5;
			// Set for every kind except SkillTeleport, the targeted ones included.
			s.noTargetScreenClick = !(s is SkillTeleport);
			if (s.needTarget)
				make("target", g).off().sprite("skillTarget").gameObject.sphere(100f, false);
			text("textSelectTarget", g, "Select a target", 480f, 560f).gameObject.off();
			make("textSelectTargetBg", g).off().sprite("selectTargetBg", 400f).gameObject.screen(480f, 560f);
			if (s is SkillMeteor sm) sm.meteorPrefab = meteor;
			if (s is SkillHammer sh) sh.hammerPrefab = hammer;
			if (s is SkillTrapBomb st) st.bombPrefab = trap;
			if (s is SkillTimedBomb sb) sb.bombEffectPrefab = oneShot("BombEffect");
			if (s is SkillTeleport)
			{
				text("textSelectTarget1", g, "Select the first tower", 480f, 560f).gameObject.off();
				text("textSelectTarget2", g, "Select the second cell", 480f, 560f).gameObject.off();
			}
		}

		GameObject button = make("holySwordButton", null, typeof(HolySwordButton));
		button.sprite("holySword0", 80f);
		button.screen(50f, 60f);
		button.tappable(80f, 80f, -200f);
		HolySwordButton hb = button.GetComponent<HolySwordButton>();
		hb.frontGauge = make("holySwordGauge", button, typeof(UI)).sprite("holySwordGauge");
		hb.gaugeTime = new List<float> { 10f, 10f, 10f };
		hb.buttonsSpr = new List<Texture2D>();
		foreach (string b in new[] { "holySword0", "holySword1", "holySword2", "holySword3", "holySwordArmed1", "holySwordArmed2", "holySwordArmed3" })
			hb.buttonsSpr.Add(tex(b));
		for (int i = 1; i <= 3; i++)
		{
			// Scene objects built inactive rather than prefabs; each has one once-clip named
			// HolySword.
			GameObject sword = make("HolySword" + i, null, typeof(HolySword), typeof(Layer)).off();
			sword.sprite("HolySword");
			sword.anim(false, "HolySword");
			hb.holySword.Add(sword.GetComponent<HolySword>());
		}
	}

	static GameObject summaryWin()
	{
		// The panel root is inactive, so nothing under it is active in the scene until the root is
		// switched on.
		GameObject g = make("SummaryWin", null).off();
		SummaryWin w = g.AddComponent<SummaryWin>();
		w.bgCircle = make("bgCircle", g).sprite("summaryCircle", 400f);
		w.bgCircle.gameObject.screen(480f, 360f);
		w.challengeLose = tex("challengeLose");
		w.halo1 = make("halo1", g).sprite("halo").transform;
		w.halo2 = make("halo2", g).sprite("halo").transform;
		exSprite[] stars = new exSprite[3];
		for (int i = 0; i < 3; i++)
		{
			stars[i] = make("star" + (i + 1), g, typeof(AudioSource)).sprite("starEmpty");
			stars[i].gameObject.screen(400f + 80f * i, 480f);
		}
		w.star1 = stars[0]; w.star2 = stars[1]; w.star3 = stars[2];
		w.easyStar = tex("easyStar"); w.normalStar = tex("normalStar"); w.hardStar = tex("hardStar");
		w.hellCrown = make("hellCrown", g).off();
		w.hellCrown.sprite("hellCrown");
		w.score = text("score", g, "", 480f, 380f);
		w.difficulty = text("difficulty", g, "", 480f, 420f);
		w.goldText = text("goldText", g, "", 420f, 330f);
		w.crystalText = text("crystalText", g, "", 540f, 330f);
		w.highScoreImg = make("highScoreImg", g, typeof(AudioSource)).off().sprite("newRecord");
		w.highScoreImg.gameObject.screen(600f, 380f);
		// screen() just added a UI to highScoreImg, so this lookup finds it.
		w.highScoreUI = w.highScoreImg.GetComponent<UI>();
		w.highscorePadPrefab = prefab("HighscorePad", typeof(ChallengePadHolder));
		w.replayButton = button("replayButton", g, 360f, 200f);
		w.exitButton = button("exitButton", g, 600f, 200f);
		w.fbShareButton = button("fbShareButton", g, 480f, 120f);
		w.rateUsButton = button("rateUsButton", g, 800f, 120f);
		w.replayVideoButton = button("replayVideoButton", g, 160f, 120f);
		// rateUsButton is the one of the five left on, yet it shows only once the panel itself is
		// active.
		foreach (MouseListener b in new[] { w.replayButton, w.exitButton, w.fbShareButton, w.replayVideoButton })
			b.gameObject.off();
		w.replayText = text("replayText", g, "Replay", 360f, 200f).gameObject.off();
		w.exitText = text("exitText", g, "Exit", 600f, 200f).gameObject.off();
		w.fbShareText = text("fbShareText", g, "Share", 480f, 120f).gameObject.off();
		w.replayVideoText = text("replayVideoText", g, "Replay video", 160f, 120f).gameObject.off();
		return g;
	}

	static GameObject summaryLose()
	{
		GameObject g = make("SummaryLose", null).off();
		SummaryLose l = g.AddComponent<SummaryLose>();
		make("loseBg", g).sprite("summaryLose", 400f).gameObject.screen(480f, 360f);
		l.replayButton = button("loseReplayButton", g, 300f, 200f);
		l.exitButton = button("loseExitButton", g, 480f, 200f);
		l.shopButton = button("loseShopButton", g, 660f, 200f);
		l.replayVideoButton = button("loseReplayVideoButton", g, 480f, 120f);
		// replayVideoButton is left on here, though its label starts off with the others.
		foreach (MouseListener b in new[] { l.replayButton, l.exitButton, l.shopButton })
			b.gameObject.off();
		l.replayText = text("loseReplayText", g, "Replay", 300f, 200f).gameObject.off();
		l.exitText = text("loseExitText", g, "Exit", 480f, 200f).gameObject.off();
		l.shopText = text("loseShopText", g, "Shop", 660f, 200f).gameObject.off();
		l.replayVideoText = text("loseReplayVideoText", g, "Replay video", 480f, 120f).gameObject.off();
		return g;
	}
}
