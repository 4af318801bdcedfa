// The host's part: MainMenu built in code as its Unity scene file would hold it.
using UnityEngine;
using static Build;

/// <summary>
/// Builds the main menu in code: shared services, an auto-scaling camera, version and update
/// controls, a row of bottom buttons, the play button and three upgrade buttons. buildHelp builds a
/// separate scene that holds only the tutorial panel, with autoLoadMap on.
/// </summary>
public static class MainMenu
{
	public static void build()
	{
		services();
		camera(320f).gameObject.AddComponent<CameraAutoScaleUI>();
		text("debugText", null, "", 40f, 620f);
		GameObject version = make("Version", null, typeof(Version), typeof(SpriteFont)).screen(880f, 20f);
		GameObject update = make("UpdateApp", null, typeof(UpdateApp));
		update.sprite("updateButton").gameObject.screen(880f, 70f).tappable(120f, 50f, -10f);
		update.GetComponent<UpdateApp>().versionText = version.GetComponent<Version>();
		update.GetComponent<UpdateApp>().updateStatus = text("updateStatus", null, "", 760f, 70f);

		// Each row gives the button name prefix, the target scene and the x position; an empty
		// scene makes that button a GameCenterButton instead of a scene change, as archivement's
		// is.
		string[][] bottom = { new[] { "help", "Help", "200" }, new[] { "archivement", "", "480" }, new[] { "shop", "ShopScene", "760" } };
		foreach (string[] b in bottom)
		{
			MouseListener l = button(b[0] + "Button", null, float.Parse(b[2]), 60f, -10f);
			SpriteFont t = text(b[0] + "Text", null, b[0], float.Parse(b[2]), 20f);
			if (b[1] == "")
				l.gameObject.AddComponent<GameCenterButton>().text = t.gameObject;
			else
			{
				toStageSelectScreen go = l.gameObject.AddComponent<toStageSelectScreen>();
				go.timer = 0f;
				go.targetScene = b[1];
			}
		}
		// After the buttons, so their UI has read its place before the holder moves them.
		make("BottomButtonHolder", null, typeof(BottomButtonHolder));
		button("ToRedeemSceneButton", null, 80f, 600f, -10f).gameObject.AddComponent<ToRedeemSceneButton>();
		button("ToMainMenu", null, 80f, 540f, -10f).gameObject.AddComponent<ToMainMenu>();
		toStageSelectScreen play = button("toStageSelectScreen", null, 480f, 320f, -10f).gameObject.AddComponent<toStageSelectScreen>();
		play.timer = 3f;
		play.targetScene = "selectScene";
		// The countdown label is a child of the play button, with its renderer switched off.
		text("countdown", play.gameObject, "").renderer.enabled = false;

		text("upgradePointText", null, "", 700f, 560f);
		string[] upgrades = { "upgrade_atk", "upgrade_range", "upgrade_speed" };
		for (int i = 0; i < upgrades.Length; i++)
		{
			// Substring(8) drops the upgrade_ prefix, e.g. UpgradeButton_atk; the buttons step
			// down 70 pixels from y 480 to y 340.
			MouseListener b = button("UpgradeButton_" + upgrades[i].Substring(8), null, 700f, 480f - 70f * i, -10f);
			UpgradeButton u = b.gameObject.AddComponent<UpgradeButton>();
			u.parameter = upgrades[i];
			u.upgradePrice = new System.Collections.Generic.List<int> { 1, 2, 3 };
			text("upgradeText", b.gameObject, "");
		}
	}

	/// <summary>The tutorial pages on their own (the main menu's help button opens them).</summary>
	public static void buildHelp()
	{
		services();
		camera(320f);
		// Unlike the panel in DefenseScene, this one starts active and has autoLoadMap set to
		// true.
		help(null, true);
	}
}
