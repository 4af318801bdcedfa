// Upgrades, main menu, shop items, screen layout, MSInt; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the constructor and Dispose clear the static
/// spriteInfo on both sides and no sprite lookup carries over.
/// </summary>
public class MenuTests : IDisposable
{
	/// <summary>WWW's static HttpClient takes HttpClient.DefaultProxy on its first request, whichever test makes it; with no Address it goes direct.</summary>
	static readonly WebProxy updateProxy = new WebProxy();

	/// <summary>
	/// A module initializer runs once as the assembly loads, before any test, so this proxy object
	/// is set before WWW's first request. Tests then change only its Address.
	/// </summary>
	[ModuleInitializer]
	internal static void routeUpdateChecks() => System.Net.Http.HttpClient.DefaultProxy = updateProxy;

	public MenuTests() => SpriteManager.spriteInfo.Clear();
	public void Dispose() => SpriteManager.spriteInfo.Clear();

	static exAtlas atlas(string name, params string[] sprites) =>
		new exAtlas { name = name, elements = sprites.Select(s => new exAtlas.Element { name = s }).ToList() };

	/// <summary>A fresh engine (screen w×h) holding only a SpriteManager over the atlases.</summary>
	static SpriteManager engine(int w, int h, params exAtlas[] atlases)
	{
		Host.reset();
		Host.setScreen(w, h);
		SpriteManager m = new GameObject("Managers").AddComponent<SpriteManager>();
		m.atlases.AddRange(atlases);
		return m;
	}

	[Fact]
	public void upgradeTapSpendsPointsSavesLevelAndHidesAtTop()
	{
		Play.load("MainMenu");
		// Six points: the first atk level leaves 5 and the next two use the rest. The range tap
		// therefore finds none and range stays at level 0, while atk at level 3 hides its button.
		PlayerPrefs.SetInt("upgradePoint", 6);
		Play.tap("UpgradeButton_atk");
		Assert.True(Play.shown("upgradeText (700, 480) Level : 1"));
		Assert.True(Play.shown("upgradePointText (700, 560) 5"));
		Play.tap("UpgradeButton_atk");
		Play.tap("UpgradeButton_atk");
		Play.tap("UpgradeButton_range");
		Assert.True(Play.shown("upgradeText (700, 480) Level : 3"));
		Assert.True(Play.shown("upgradeText (700, 410) Level : 0"));
		Assert.False(Play.shown("UpgradeButton_atk"));
		Assert.True(Play.shown("UpgradeButton_range"));
		// The save holds tab-separated key and value lines at the path Play.load chose.
		string[] saved = File.ReadAllLines(Host.prefsPath);
		Assert.Contains("upgrade_atk\t3", saved);
		Assert.Contains("upgradePoint\t0", saved);
	}

	[Fact]
	public void mainMenuShowsVersionMovesBottomButtonsFitsCameraAndLoadsScenes()
	{
		Play.load("MainMenu");
		foreach (string line in new[] { "Version (880, 20) 1.2.1", "helpButton (480, 60)", "helpText (473, 20)", "shopButton (200, 60)", "shopText (200, 20)" })
			Assert.True(Play.shown(line), line);
		Assert.False(Play.shown("archivement"));
		GameObject before = GameObject.Find("Version");
		// Resizing and reloading rebuilds the menu: the old Version object is gone, and the
		// orthographic size becomes 300, half the new 600-pixel height.
		Host.setScreen(960, 600);
		Play.tap("ToMainMenu");
		Play.wait(0.1f);
		Assert.True(before == null);
		Assert.Equal(300f, Camera.main.orthographicSize);
		Assert.True(Play.shown("debugText (40, 581) 300"));

		// A scene outside this build is only logged, so the log line shows which scene was asked
		// for.
		Play.tap("ToRedeemSceneButton");
		Assert.Contains("Scene RedeemScene is not part of this build", Host.log);
		// The countdown reads 2 after 1 s. A second tap cancels it, so nothing loads in the next 3
		// s, and a third tap lets it run out and ask for selectScene.
		Play.tap("toStageSelectScreen");
		Play.wait(1f);
		Assert.True(Play.shown("countdown (480, 300) Time left : 2"));
		Play.tap("toStageSelectScreen");
		Play.wait(3f);
		Assert.False(Play.shown("Time left"));
		Assert.DoesNotContain("Scene selectScene is not part of this build", Host.log);
		Play.tap("toStageSelectScreen");
		Play.wait(3.2f);
		Assert.Contains("Scene selectScene is not part of this build", Host.log);
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void updateCheckAsksServerShowsReadyAndTapOpensInstallLink()
	{
		// Port 0 lets the system pick a free port. The loop records each request line and answers
		// with the 8-byte body OK 1.2.2.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		List<string> asked = new List<string>();
		_ = Task.Run(async () =>
		{
			try
			{
				while (true)
				{
					using TcpClient c = await server.AcceptTcpClientAsync();
					NetworkStream s = c.GetStream();
					string request = "";
					byte[] buf = new byte[4096];
					for (int n; !request.Contains("\r\n\r\n") && (n = await s.ReadAsync(buf)) > 0;)
						request += Encoding.ASCII.GetString(buf, 0, n);
					lock (asked) asked.Add(request.Split("\r\n")[0]);
					await s.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 8\r\nConnection: close\r\n\r\nOK 1.2.2"));
				}
			}
			catch (Exception) { }
		});
		// Through a proxy the client puts the absolute URL in its request line, which is why the
		// expected line carries the full address.
		updateProxy.Address = new Uri("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try
		{
			Play.load("MainMenu");
			Play.wait(0.1f);
			Assert.True(Play.shown("updateStatus (760, 70) Latest version Ready"));
			Play.tap("UpdateApp");
			Assert.Contains("OpenURL http://updates.example/build/msp.plist", Host.log);
			lock (asked) Assert.Equal(new[] { "GET http://updates.example/build/checkmspMD5.php HTTP/1.1" }, asked);
		}
		finally
		{
			// With no Address, later requests go direct again. Stop ends the pending accept, and
			// the loop swallows the resulting exception.
			updateProxy.Address = null;
			server.Stop();
		}
	}

	[Fact]
	public void shopItemReadsTableShowsImageKeepsPriceCopiesAndEquipsPerElement()
	{
		engine(960, 640, atlas("shop", "meteorIcon")).gameObject.AddComponent<Pool>();
		GameObject icon = new GameObject("icon");
		icon.AddComponent<exSprite>();
		ShopItem item = new ShopItem("meteor", "meteorIcon", "N/A", icon, 2, 100, 5, 4.99f, 9);
		Assert.Equal(("Meteor", "Drops a meteor that damages every enemy where it lands.", ""), (item.inGameName, item.description, item.inAppKey));
		Assert.Equal("meteorIcon", icon.GetComponent<exSprite>().spriteName);
		// 4.99 is held as 499, the price times 100.
		Assert.Equal(499, item.inAppPrice);
		item.setIsEquipped("FIRE", true);
		Assert.True(item.getIsEquipped("FIRE"));
		Assert.False(item.getIsEquipped("EARTH"));

		// The copy gets its own game object with the same sprite name and counts.
		ShopItem copy = new ShopItem(item);
		Assert.NotSame(icon, copy.gameObject);
		Assert.Equal(("Meteor", 2, 9, "meteorIcon"), (copy.inGameName, copy.numLeft, copy.maxStoreItem, copy.gameObject.GetComponent<exSprite>().spriteName));

		TowerItemData bonus = new TowerItemData { fusionSpeedMultiplier = 1.25f, teleportStunMultiplier = 0.8f };
		bonus.immune.Add("TOWERSTUN");
		bonus.immune.Add("TOWERFREEZE");
		// 1.25 reads as 25%, 0.8 as -20%, and the two immunities together make one line.
		Assert.Equal(new[] { "Fusion speed 25%", "Teleport cooldown -20%", "Immune to stun and freeze" }, bonus.getDiff());
	}

	[Fact]
	public void uiPlacesAndScalesAgainst960x640AndNewSpriteBuildsItsQuad()
	{
		// 1920×1280 is twice 960×640, so position 480, 160 doubles to 960, 320. The 64×32
		// texture's half-size quad of 32×16 doubles to 64×32.
		engine(1920, 1280);
		GameObject g = new GameObject("quad");
		exScreenPosition p = g.AddComponent<exScreenPosition>();
		(p.x, p.y) = (480f, 160f);
		NewSprite n = g.AddComponent<NewSprite>();
		n.tex = new Texture2D(64, 32);
		g.AddComponent<UI>();
		Play.wait(0.01f);
		Assert.Equal((960f, 320f), (p.x, p.y));
		Mesh m = g.GetComponent<MeshFilter>().mesh;
		Assert.Equal(new[] { new Vector3(-64, -32, 0), new Vector3(-64, 32, 0), new Vector3(64, 32, 0), new Vector3(64, -32, 0) }, m.vertices);
		// Two triangles, 0-1-2 and 0-2-3, cover the quad, with the UVs following the corners in
		// the same order.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, m.triangles);
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) }, m.uv);
		// scaleX replaces the doubled factor, giving 32 × 4 = 128, and the same Mesh object is
		// rewritten.
		n.scaleX = 4f;
		Assert.Same(m, g.GetComponent<MeshFilter>().mesh);
		Assert.Equal(new Vector3(-128, -32, 0), m.vertices[0]);
		Assert.Same(n.tex, g.renderer.material.mainTexture);
	}

	[Fact]
	public void spriteManagerFindsAcrossAtlasesAndButtonSwapsOnPressLeaveReenter()
	{
		engine(960, 640, atlas("ui", "play"), atlas("ui2", "playDown"));
		GameObject g = new GameObject("button");
		Button b = g.AddComponent<Button>();
		b.normal = new Texture2D(8, 8) { name = "play" };
		b.down = new Texture2D(8, 8) { name = "playDown" };
		Play.wait(0.01f);
		MouseListener l = g.GetComponent<MouseListener>();
		exSprite s = g.GetComponent<exSprite>();
		List<string> seen = new List<string>();
		foreach (Action a in new Action[] { () => l.mouseDown(Vector3.zero), l.mouseOut, l.mouseIn, l.mouseUp, l.mouseOut, l.mouseIn })
		{
			a();
			seen.Add(s.spriteName + "@" + s.atlas.name);
		}
		// Pressing shows playDown from ui2, leaving while held shows play, and coming back shows
		// playDown again. After release, out and in change nothing.
		Assert.Equal(new[] { "playDown@ui2", "play@ui", "playDown@ui2", "play@ui", "play@ui", "play@ui" }, seen);
	}

	[Fact]
	public void msIntMasksGivesBackSurvivesEncryptionAndDoesArithmetic()
	{
		// A fixed seed makes the masking repeatable. The stored d64.data differs from 1234, while
		// getData gives 1234 back.
		MSInt.randomizer = new System.Random(1);
		MSInt a = new MSInt(1234);
		Assert.NotEqual(1234, a.d64.data);
		Assert.Equal(1234, a.getData);
		MSInt loaded = new MSInt(a.getEncryptedData());
		Assert.Equal(1234, (int)loaded);
		// Loading masks the value anew, so the encrypted form differs while the number stays 1234.
		Assert.NotEqual(a.getEncryptedData(), loaded.getEncryptedData());
		Assert.Equal(new[] { 1240, 1334, 1200, -66, -1234, -2468 },
			new int[] { a + new MSInt(6), a + 100, a - 34, a - new MSInt(1300), -a, a * new MSInt(-2) });
	}

	// Rules the tests above rest on.

	[Fact]
	public void mouseListenerIgnoresInputWhileDisabledAndEnableRestoresSavedBlocked()
	{
		engine(960, 640);
		MouseListener l = new GameObject("l").AddComponent<MouseListener>();
		int calls = 0;
		l.mouseDownFunc = l.mouseUpFunc = l.mouseClickFunc = l.mouseMoveFunc = l.mouseInFunc = l.mouseOutFunc = l.mouseCancelFunc = () => calls++;
		l.blocked = false;
		// Disabling saves blocked as false, and that saved value must win over the true set
		// afterwards.
		l.setEnable(false);
		l.blocked = true;
		l.mouseDown(new Vector3(5, 5, 0));
		l.mouseMove(new Vector3(9, 2, 0));
		l.mouseIn(); l.mouseOut(); l.mouseUp(); l.mouseClick(); l.cancel();
		Assert.Equal((0, Vector3.zero), (calls, l.currentPos));
		l.setEnable(true);
		Assert.False(l.blocked);
		// Going from 10, 5 to 14, 2 gives diffPos 4, -3, and down, move and click make three
		// calls.
		l.mouseDown(new Vector3(10, 5, 0));
		l.mouseMove(new Vector3(14, 2, 0));
		l.mouseClick();
		Assert.Equal((3, new Vector3(4, -3, 0)), (calls, l.diffPos));
		MouseListener neverDisabled = new GameObject("n").AddComponent<MouseListener>();
		neverDisabled.setEnable(true);
		// Enabling a listener that was never disabled leaves blocked true.
		Assert.True(neverDisabled.blocked);
	}

	/// <summary>
	/// Rows pick which of exSprite, NewSprite and exSpriteFont the object has. On the doubled
	/// screen only the first one present goes from 0.5 to 1, and with autoScale off none does,
	/// though the position still doubles.
	/// </summary>
	[Theory]
	[InlineData(true, false, true, true)]
	[InlineData(false, true, true, true)]
	[InlineData(false, false, true, true)]
	[InlineData(true, false, false, false)]
	public void uiScalesOnlyTheFirstOfSpriteNewSpriteFontAndNoneWithAutoScaleOff(bool sprite, bool newSprite, bool font, bool autoScale)
	{
		engine(1920, 1280);
		GameObject g = new GameObject("ui");
		exScreenPosition p = g.AddComponent<exScreenPosition>();
		(p.x, p.y) = (96f, 64f);
		exSprite s = sprite ? g.AddComponent<exSprite>() : null;
		NewSprite n = newSprite ? g.AddComponent<NewSprite>() : null;
		exSpriteFont f = font ? g.AddComponent<exSpriteFont>() : null;
		if (s) s.scale = new Vector2(0.5f, 0.5f);
		if (n) n.scaleX = n.scaleY = 0.5f;
		if (f) f.scale = new Vector2(0.5f, 0.5f);
		g.AddComponent<UI>().autoScale = autoScale;
		Play.wait(0.01f);
		float first = autoScale ? 1f : 0.5f;
		Assert.Equal((192f, 128f), (p.x, p.y));
		if (s) Assert.Equal(new Vector2(first, first), s.scale);
		if (n) Assert.Equal((first, first), (n.scaleX, n.scaleY));
		if (f) Assert.Equal(sprite || newSprite ? new Vector2(0.5f, 0.5f) : new Vector2(first, first), f.scale);
	}

	[Fact]
	public void spriteManagerRejectsDuplicateAndUnknownNamesButLetsFontNamesRepeat()
	{
		SpriteManager m = engine(960, 640, atlas("A", "x"), atlas("B", "x", "y"));
		exSprite s = new GameObject("s").AddComponent<exSprite>();
		// Atlases A and B both hold x, so even asking for y fails on the duplicate.
		Assert.Equal("SpriteDuplicateException", Assert.ThrowsAny<Exception>(() => m.changeSprite(s, "y")).GetType().Name);
		SpriteManager.spriteInfo.Clear();
		// With a font material named x present, the repeat no longer throws and x resolves to
		// atlas B.
		m.spriteFont.Add(new Material { name = "x" });
		m.changeSprite(s, "x");
		Assert.Equal("B", s.atlas.name);
		// An unknown name throws, and an empty one leaves the sprite as it was.
		Assert.Equal("SpriteNotFoundException", Assert.ThrowsAny<Exception>(() => m.changeSprite(s, "z")).GetType().Name);
		m.changeSprite(s, "");
		Assert.Equal("x", s.spriteName);
	}
}
