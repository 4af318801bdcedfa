/*
 * Plays DefenseScene and Help as a player would, through Play's taps and waits, to check skills,
 * the holy sword, pinch zoom and pan, and the win and lose summaries. stage loads once for a fresh
 * save, writes skill charges, then reloads so the stage reads them. effects reads an object's
 * private effect list by reflection. at turns a world position into the screen pixels a tap needs,
 * so taps still follow the camera after zoom or pan. Results come from Host.dump, Host.log,
 * PlayerPrefs and StageManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Each name follows item_Skill in its save key and follows Skill in its button's name.
	/// </summary>
	static readonly string[] skills = { "LifeUp", "Frog", "Meteor", "TrapBomb", "Hammer", "Buff", "TimedBomb", "Teleport" };

	/// <summary>DefenseScene with each skill's charges in the save (read as the stage starts), options as stage select hands over.</summary>
	static StageManager stage(int charges, params string[] options)
	{
		// Play.load creates the fresh save file, so the charges must be written after it. The
		// options stay in DefenseScene.options for the reload.
		Play.load("DefenseScene", options);
		foreach (string s in skills)
			PlayerPrefs.SetInt("item_Skill" + s, charges);
		Application.LoadLevel("DefenseScene");
		Play.wait(0.1f);
		return StageManager.instance;
	}

	static string[] effects(Component host)
	{
		System.Type t = host.GetType();
		// GetField does not return private fields declared on a base type, so the loop climbs to
		// the type that declares effects.
		while (t.GetField("effects", BindingFlags.NonPublic | BindingFlags.Instance) == null)
			t = t.BaseType;
		return ((List<EffectBase>)t.GetField("effects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host)).Select(e => e.getEffectName()).ToArray();
	}

	static string at(string name)
	{
		// Rounded pixels as X Y, the form Play.tap and Program.pointer take.
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}

	/// <summary>
	/// Each access takes a fresh copy of the live list.
	/// </summary>
	static List<Enemy> enemies => EnemyManager.instance.enemies.ToList();

	[Fact]
	public void skillsStrikeTheEnemiesWhereAimed()
	{
		stage(1);
		Play.wait(13f);
		Enemy first = enemies[0];
		string name = first.name;
		Play.tap("SkillFrog");
		Play.tap("480 320");
		Assert.All(enemies, e => Assert.Contains("PLAYER_FROGCURSE", effects(e)));
		Play.tap("SkillMeteor");
		Assert.True(Play.shown("Select a target"));
		string aim = at("Wave 1 Set 0 Point 1 Num 1");
		// Meteor waits for a point. Pressing shows the skillTarget marker there, releasing hides
		// it, and 1.5 s later the aimed enemy is gone.
		Program.pointer(aim, true);
		Assert.True(Play.shown("target (" + aim.Replace(" ", ", ") + ") skillTarget"));
		Program.pointer(aim, false);
		Assert.False(Play.shown("skillTarget"));
		Play.wait(1.5f);
		Assert.Null(GameObject.Find("Wave 1 Set 0 Point 1 Num 1"));
		Play.tap("SkillHammer");
		Play.tap(name);
		Play.wait(1.2f);
		Assert.Contains("STUN", effects(first));
		Play.tap("SkillTrapBomb");
		Play.tap(name);
		Play.wait(1.2f);
		Assert.Null(GameObject.Find(name));
		Play.tap("SkillTimedBomb");
		Play.tap("480 320");
		// TimedBomb marks the first five enemies, and with its one charge used its button shows
		// the Disable sprite.
		Assert.All(enemies.Take(5), e => Assert.Contains("PLAYER_TIMEDBOMB", effects(e)));
		Assert.True(Play.shown("SkillTimedBomb (920, 208) SkillTimedBombDisable"));
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void skillsOnTheStageRaiseLifeBuffAndSwapTowers()
	{
		StageManager sm = stage(2);
		Play.build("Cell_2_2", "Fire");
		Play.build("Cell_7_2", "Ice");
		GameObject fire = GameObject.Find("Cell_2_2").GetComponent<Cell>().tower;
		Play.tap("SkillLifeUp");
		Play.tap("480 320");
		// Life goes from 20 to 23, and one of the two charges is left in the save.
		Assert.Equal(23, sm.life);
		Assert.True(Play.shown("maxUse (920, 580) 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("item_SkillLifeUp"));
		Play.tap("SkillTeleport");
		Assert.True(Play.shown("Select the first tower"));
		Play.tap("Cell_2_2");
		Assert.True(Play.shown("Select the second cell"));
		Play.tap("Cell_7_2");
		// Teleport swaps the towers, so the Fire tower stands on 7_2 and an Ice tower on 2_2.
		Assert.Equal(fire, GameObject.Find("Cell_7_2").GetComponent<Cell>().tower);
		Assert.Equal("IceTower(Clone)", GameObject.Find("Cell_2_2").GetComponent<Cell>().tower.name);
		Play.tap("SkillBuff");
		Play.tap("Cell_7_2");
		Assert.Contains("TOWERBUFF", effects(fire.GetComponent<TowerBase>()));
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void skillNeedsAChargeAndItsCooldown()
	{
		StageManager sm = stage(2);
		// The first tap raises life from 20 to 23. The second comes during the cooldown and leaves
		// 23. After 5.5 s the third gives 26, and the fourth finds no charge left.
		int[] lives = { 23, 23, 26, 26 };
		for (int i = 0; i < 4; i++)
		{
			Play.tap("SkillLifeUp");
			Play.tap("480 320");
			Assert.Equal(lives[i], sm.life);
			if (i > 0)
				Play.wait(5.5f);
		}
		Assert.True(Play.shown("SkillLifeUp (920, 580) SkillLifeUpDisable"));
		Assert.Equal(0, PlayerPrefs.GetInt("item_SkillLifeUp", -1));
	}

	[Fact]
	public void tappingAnotherSkillCancelsTheWaitingOne()
	{
		stage(1);
		Play.build("Cell_2_2", "Fire");
		Play.tap("SkillMeteor");
		Play.tap("SkillHammer");
		// Tapping Hammer while Meteor waits returns Meteor to its normal sprite, so the centre tap
		// drops only a Hammer.
		Assert.True(Play.shown("SkillMeteor (920, 456) SkillMeteorNormal"));
		Play.tap("480 320");
		Assert.True(Play.shown("Hammer(Clone)"));
		Assert.False(Play.shown("Meteor(Clone)"));
		Play.tap("SkillTeleport");
		Play.tap("Cell_2_2");
		// LifeUp cancels the Teleport waiting for its second cell. The later tap on Cell_7_2
		// therefore opens the chooser, and the Fire tower stays put.
		Play.tap("SkillLifeUp");
		Assert.False(Play.shown("Select the second cell"));
		Play.tap("480 320");
		Play.tap("Cell_7_2");
		Assert.True(Play.shown("FireItem(Clone)"));
		Assert.NotNull(GameObject.Find("Cell_2_2").GetComponent<Cell>().tower);
		Assert.True(Play.shown("SkillTeleport (920, 146) SkillTeleportNormal"));
	}

	/// <summary>
	/// Spaces become tabs and | separates lines, after a fixed first line.
	/// </summary>
	static string waves(string lines) => Play.waves("!60\t100\t1\n" + lines.Replace(' ', '\t').Replace('|', '\n') + "\n");

	[Fact]
	public void holySwordChargesArmsAndStrikesTheNearest()
	{
		StageManager sm = stage(0, waves("1 0 Slime 30 WOOD 0.5 5 15 3 0"));
		HolySwordButton hb = HolySwordButton.instance;
		Play.wait(5f);
		// The gauge is half full after 5 s, and by 13 s the sword shows charged at level 1.
		Assert.Equal(0.5f, hb.frontGauge.scale.x, 1);
		Play.wait(8f);
		Assert.True(Play.shown("holySwordButton (50, 60) holySword1"));
		Play.tap("holySwordButton");
		Assert.True(Play.shown("holySwordButton (50, 60) holySwordArmed1"));
		Enemy front = enemies[0];
		Play.tap(at(front.name));
		Play.wait(0.6f);
		Assert.Equal(new[] { "HOLYSWORD" }, effects(front));
		Assert.True(Play.shown("HolySword1 (" + at(front.name).Replace(" ", ", ") + ") HolySword"));
		Assert.True(Play.shown("holySwordButton (50, 60) holySword0"));
		PlayerItemData items = sm.playerItemData;
		// With every upgrade on, the next strike hits three enemies, the tapped one among them,
		// each holding one effect besides HOLYSWORD.
		items.holySwordMultiTarget = items.holySwordBurn = items.holySwordDoubleMana = items.holySwordFreeze = items.holySwordPoison = items.holySwordStun = true;
		Play.wait(10f);
		Play.tap("holySwordButton");
		Enemy last = enemies[4];
		Play.tap(at(last.name));
		Play.wait(0.6f);
		Enemy[] struck = enemies.Where(e => effects(e).Contains("HOLYSWORD")).ToArray();
		Assert.Equal(3, struck.Length);
		Assert.Contains(last, struck);
		Assert.All(struck, e => Assert.Equal(2, effects(e).Length));
		Assert.True(Play.shown("HolySword3 ("));
	}

	[Fact]
	public void mapViewZoomsAndPansWithinTheBackgroundAndTheSwordStrikesWhereTapped()
	{
		stage(0, waves("1 0 Slime 30 WOOD 0.5 5 15 3 0"));
		Camera cam = Camera.main;
		GameObject pixelPerfect = new GameObject("pixelPerfect");
		NewSprite sprite = pixelPerfect.AddComponent<NewSprite>();
		sprite.pixelPerfect = true;
		pixelPerfect.AddComponent<UI>();
		Play.wait(1f / 30f);
		// Once the sprite is destroyed, its handler must be gone from onCameraChange.
		Object.Destroy(pixelPerfect);
		Play.wait(1f / 30f);
		Assert.DoesNotContain(sprite, PinchZoom.instance.onCameraChange.GetInvocationList().Select(d => d.Target));
		// Spreading the fingers from 160 to 960 pixels zooms in to size 160, pinching back to 100
		// returns to 320, and spreading again zooms in.
		foreach (float[] spread in new[] { new[] { 160f, 360f, 760f, 960f }, new[] { 960f, 200f, 100f }, new[] { 100f, 960f } })
		{
			foreach (float d in spread)
			{
				Host.setTouches(new Vector2(480f - d / 2f, 320f), new Vector2(480f + d / 2f, 320f));
				Play.wait(1f / 30f);
			}
			Host.setTouches();
			Play.wait(1f / 30f);
			Assert.Equal(spread[spread.Length - 1] == 960f ? 160f : 320f, cam.orthographicSize, 2);
		}
		// Press at the centre, drag to the corner and release to pan the camera.
		Program.pointer("480 320", true);
		Program.pointer("0 0", true);
		Program.pointer("0 0", false);
		Assert.Equal((205f, 151.5f), (cam.transform.position.x, cam.transform.position.y));
		Play.wait(13f);
		Assert.True(Play.shown("holySwordButton (50, 60) holySword1"));
		Play.tap("holySwordButton");
		Enemy front = enemies[0];
		Play.tap(at(front.name));
		Play.wait(0.6f);
		Assert.Equal(new[] { "HOLYSWORD" }, effects(front));
	}

	[Theory]
	[InlineData(1, EnemyClass.NORMAL)]
	[InlineData(2, EnemyClass.MINIBOSS)]
	[InlineData(3, EnemyClass.BOSS)]
	public void holySwordLevelLimitsTheClassesStruck(int level, EnemyClass hit)
	{
		stage(0, waves("1 0 Slime 30 WOOD 0.3 1 15 3 2|1 0 Slime 30 WOOD 0.3 1 15 3 1|1 0 Slime 30 WOOD 0.3 1 15 3 0"));
		Play.wait(11.5f);
		HolySwordButton.instance.level = level;
		Play.tap("holySwordButton");
		Play.tap("80 53");
		Assert.True(Play.shown("holySwordButton (50, 60) holySword" + level));
		Play.tap("holySwordButton");
		Play.tap(at(enemies[1].name));
		Play.wait(0.6f);
		// Exactly one enemy is struck, and its class is the one the row pairs with that level.
		Assert.Equal(new[] { hit }, enemies.Where(e => effects(e).Contains("HOLYSWORD")).Select(e => e.enemyClass));
	}

	static string text(string name) => Play.find<SpriteFont>(name).text;

	[Fact]
	public void winSummaryCountsUpAndLeaves()
	{
		StageManager sm = stage(0, waves("1 0 Slime 1 WOOD 1 1 15 3 0"));
		Play.build("Cell_8_1", "Fire");
		// Up to 200 steps of 0.1 s, 20 s, for the stage to end.
		for (int i = 0; i < 200 && !sm.isEnded; i++)
			Play.wait(0.1f);
		Play.wait(3.5f);
		// Midway the score is still counting up before resting at 8, and gold counts up to 100 in
		// the same way.
		Assert.InRange(int.Parse(text("score")), 1, 7);
		Play.wait(1.5f);
		Assert.Equal("8", text("score"));
		Assert.True(Play.shown("highScoreImg (600, 380) newRecord"));
		Assert.False(Play.shown("replayButton"));
		Play.wait(0.8f);
		Assert.InRange(int.Parse(text("goldText")), 1, 99);
		Play.wait(1.5f);
		Assert.Equal("100", text("goldText"));
		Assert.Equal("0", text("crystalText"));
		Assert.True(Play.shown("replayButton") && Play.shown("exitButton") && Play.shown("fbShareButton"));
		// Sharing before sign-in is only logged, and signing in then posts the score and the
		// leaderboard entry.
		Play.tap("fbShareButton");
		Assert.Contains("HighScoreManager: share 8 on Undefined (not signed in to Facebook; not shared)", Host.log);
		Play.find<FacebookManager>("Managers").signIn();
		Assert.Contains("HighScoreManager: posted 8 for 1-1 (wave 0)", Host.log);
		Assert.Contains("Leaderboard 1-1: 8", Host.log);
		Play.tap("replayButton");
		Play.wait(0.1f);
		Assert.False(StageManager.instance.isEnded);
		Assert.False(Play.shown("summaryCircle"));
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	[Theory]
	[InlineData(20, StageType.NORMAL, 3)]
	[InlineData(15, StageType.NORMAL, 2)]
	[InlineData(5, StageType.NORMAL, 1)]
	[InlineData(5, StageType.CHALLENGE, 3)]
	public void winStarsFollowLife(int life, StageType type, int stars)
	{
		StageManager sm = stage(0);
		sm.life = life;
		sm.stageType = type;
		sm.goToSummary(1);
		// A star counts once its scale passes 1.5 in any of 60 samples over 3 s. Life 20 gives 3
		// stars, 15 gives 2, 5 gives 1, and a CHALLENGE stage gives 3.
		HashSet<string> shrunkIn = new HashSet<string>();
		for (int i = 0; i < 60; i++)
		{
			Play.wait(0.05f);
			shrunkIn.UnionWith(new[] { "star1", "star2", "star3" }.Where(s => Play.find<exSprite>(s).scale.x > 1.5f));
		}
		Assert.Equal(stars, shrunkIn.Count);
	}

	[Theory]
	[InlineData(0, "Ending")]
	[InlineData(1, "selectScene")]
	public void winExitGoesToTheEndingOnlyTheFirstTimeAfter3_10(int unlocked, string scene)
	{
		StageManager sm = stage(0);
		// After stage 3-10, exit goes to Ending only while unlockEnding is 0, and it is 1
		// afterwards either way.
		PlayerPrefs.SetInt("unlockEnding", unlocked);
		Singleton<SceneParameter>.instance.setString("bgName", "3-10");
		sm.goToSummary(1);
		Play.wait(8f);
		Play.tap("exitButton");
		Play.wait(0.1f);
		Assert.Contains("Scene " + scene + " is not part of this build", Host.log);
		Assert.Equal(1, PlayerPrefs.GetInt("unlockEnding"));
	}

	[Fact]
	public void loseSummaryShowsButtonsAfterTwoSeconds()
	{
		StageManager sm = stage(0);
		// At life 0 the lose buttons appear between 1.9 s and 2.2 s, and replay restores life to
		// 20.
		sm.life = 0;
		Play.wait(1.9f);
		Assert.True(Play.shown("loseBg"));
		Assert.False(Play.shown("loseReplayButton"));
		Play.wait(0.3f);
		Assert.True(Play.shown("loseReplayButton") && Play.shown("loseExitButton") && Play.shown("loseShopButton"));
		Play.tap("loseShopButton");
		Play.tap("loseExitButton");
		Assert.Contains("Scene ShopScene is not part of this build", Host.log);
		Assert.Contains("Scene selectScene is not part of this build", Host.log);
		Play.tap("loseReplayButton");
		Play.wait(0.1f);
		Assert.False(Play.shown("loseBg"));
		Assert.Equal(20, StageManager.instance.life);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void helpTurnsPagesAndExits()
	{
		Play.load("Help");
		Assert.True(Play.shown("pages (480, 40) 1/3") && Play.shown("tutorial (480, 340) page01"));
		// The first page has no left arrow, and the last page has no right arrow.
		Assert.False(Play.shown("helpLeft"));
		Play.tap("helpRight");
		Play.tap("helpRight");
		Assert.True(Play.shown("pages (480, 40) 3/3") && Play.shown("tutorial (480, 340) page03"));
		Assert.False(Play.shown("helpRight"));
		Play.tap("helpLeft");
		Assert.True(Play.shown("pages (480, 40) 2/3") && Play.shown("helpLeft") && Play.shown("helpRight"));
		Play.tap("helpExit");
		Play.wait(0.1f);
		Assert.Contains("Scene selectScene is not part of this build", Host.log);
	}
}
