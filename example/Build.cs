// The host's part: small helpers the scene builders use to put together what Unity's scene and prefab files would hold.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Build
{
	/// <summary>One atlas for every sprite name the code asks for (SpriteManager keeps its table across scenes).</summary>
	public static readonly exAtlas atlas = new exAtlas { name = "Game" };

	public static GameObject make(string name, GameObject parent, params Type[] comps)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
		{
			g.transform.parent = parent.transform;
			g.transform.localPosition = Vector3.zero;
		}
		foreach (Type t in comps)
			if (g.GetComponent(t) == null)
				g.AddComponent(t);
		return g;
	}

	/// <summary>A prefab: kept under the host's inactive holder, so it never runs.</summary>
	public static GameObject prefab(string name, params Type[] comps) => make(name, Host.prefabRoot, comps);

	public static T get<T>(this GameObject g) where T : Component => g.GetComponent<T>() ?? g.AddComponent<T>();

	public static GameObject at(this GameObject g, float x, float y)
	{
		g.transform.position = new Vector3(x, y, 0f);
		return g;
	}

	public static GameObject off(this GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	/// <summary>A texture whose name is a sprite of the atlas.</summary>
	public static Texture2D tex(string name)
	{
		int i = atlas.GetIndexByName(name);
		if (i < 0)
		{
			atlas.elements.Add(new exAtlas.Element { name = name });
			i = atlas.elements.Count - 1;
			if (SpriteManager.spriteInfo.Count > 0)
				SpriteManager.spriteInfo[name] = new SpriteInfo(atlas, i);
		}
		return new Texture2D(64, 64) { name = name };
	}

	public static exSprite sprite(this GameObject g, string name, float width = 64f)
	{
		tex(name);
		exSprite s = g.get<exSprite>();
		s.SetSprite(atlas, atlas.GetIndexByName(name), true);
		s.width = width;
		return s;
	}

	public static SpriteFont text(string name, GameObject parent, string text, float sx = -1f, float sy = -1f)
	{
		GameObject g = make(name, parent, typeof(SpriteFont));
		g.GetComponent<SpriteFont>().text = text;
		if (sx >= 0f)
			screen(g, sx, sy);
		return g.GetComponent<SpriteFont>();
	}

	/// <summary>Keeps g at screen pixel (x, y) of the 960×640 layout, scaled by UI.</summary>
	public static GameObject screen(this GameObject g, float x, float y)
	{
		exScreenPosition p = g.get<exScreenPosition>();
		p.x = x;
		p.y = y;
		UI ui = g.get<UI>();
		ui.percentScreenPosX = x / UI.defaultScreenWidth;
		ui.percentScreenPosY = y / UI.defaultScreenHeight;
		if (Camera.main != null)
		{
			Vector3 w = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f));
			g.at(w.x, w.y);
		}
		return g;
	}

	/// <summary>A tappable box: collider, MouseListener and Layer bias (lower is nearer).</summary>
	public static MouseListener tappable(this GameObject g, float w, float h, float bias)
	{
		g.get<BoxCollider>().size = new Vector3(w, h, 1f);
		MouseListener l = g.get<MouseListener>();
		g.GetComponent<Layer>().bias = bias;
		return l;
	}

	public static MouseListener button(string name, GameObject parent, float sx, float sy, float bias = -300f)
	{
		GameObject g = make(name, parent);
		g.sprite(name);
		screen(g, sx, sy);
		return g.tappable(120f, 60f, bias);
	}

	public static SphereCollider sphere(this GameObject g, float radius, bool trigger)
	{
		SphereCollider c = g.get<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>Clips: the first is the default (loops when loop); "Name/message" sends message when a once-clip ends.</summary>
	public static exSpriteAnimation anim(this GameObject g, bool loop, params string[] clips)
	{
		exSpriteAnimation a = g.get<exSpriteAnimation>();
		foreach (string c in clips)
		{
			string[] p = c.Split('/');
			a.animations.Add(new exSpriteAnimClip { name = p[0], length = 0.5f, wrapMode = loop ? exSpriteAnimClip.WrapMode.Loop : exSpriteAnimClip.WrapMode.Once, stopMessage = p.Length > 1 ? p[1] : "" });
		}
		a.defaultAnimation = a.animations[0];
		return a;
	}

	/// <summary>A pooled picture that goes back to the pool when its clip ends.</summary>
	public static GameObject oneShot(string name)
	{
		GameObject g = prefab(name, typeof(Layer), typeof(TimedBomb_BombEffect));
		g.sprite(name);
		g.anim(false, name + "/onAnimCompleted");
		return g;
	}

	/// <summary>Service stand-ins and managers every scene holds; the survivors (SceneParameter, MusicManager) keep their own object.</summary>
	public static GameObject services(params Type[] more)
	{
		foreach (Transform old in Host.prefabRoot.GetComponentsInChildren<Transform>(true))
			if (old.parent == Host.prefabRoot.transform)
				UnityEngine.Object.Destroy(old.gameObject);
		make("SceneParameter", null, typeof(SceneParameter));
		make("MusicManager", null, typeof(MusicManager));
		GameObject m = make("Managers", null, typeof(InputManager), typeof(SaveGameManager), typeof(TimerEvent), typeof(Pool),
			typeof(GameCenterManager), typeof(AdManager), typeof(FacebookManager), typeof(HighScoreManager), typeof(SpriteAnimationManager));
		m.AddComponent<SpriteManager>().atlases.Add(atlas);
		foreach (Type t in more)
			m.AddComponent(t);
		return m;
	}

	public static Camera camera(float size)
	{
		GameObject g = make("Main Camera", null, typeof(Camera));
		g.transform.position = new Vector3(0f, 0f, -10f);
		g.GetComponent<Camera>().orthographicSize = size;
		return g.GetComponent<Camera>();
	}

	/// <summary>The tutorial pages panel (Help): page picture, "n/N", arrows and exit.</summary>
	public static Help help(GameObject parent, bool autoLoadMap)
	{
		GameObject g = make("Help", parent);
		Help h = g.AddComponent<Help>();
		h.autoLoadMap = autoLoadMap;
		h.tutorialSpr = make("tutorial", g, typeof(NewSprite)).GetComponent<NewSprite>();
		h.tutorialSpr.gameObject.screen(480f, 340f);
		h.pages = text("pages", g, "", 480f, 40f);
		h.leftButton = button("helpLeft", g, 60f, 320f);
		h.rightButton = button("helpRight", g, 900f, 320f);
		h.exitButton = button("helpExit", g, 900f, 600f);
		return h;
	}
}
