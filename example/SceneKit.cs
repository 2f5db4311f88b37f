// The start's shared scene-building helpers (scene 1 and scene 2, and the tests): named child
// objects, box colliders, texts with the shared bitmap font, sprites with the shared blank atlas,
// buttons, cameras, sounds, and finding objects by name. Plain wiring only, no game logic.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SceneKit
{
	// ---------------------------------------------------------------- data files (embedded)

	/// <summary>BMFont text descriptor (CRLF line ends) holding every character the texts use:
	/// each glyph a 16x16 cell of a blank 256x80 page.</summary>
	public const string FontFile = "PlainFont.fnt";
	/// <summary>Frame names of the blank atlas, one a line.</summary>
	public const string FramesFile = "AtlasFrames.txt";

	static string descriptor;
	static string[] frameNames;

	/// <summary>The text of a data file shipped in this assembly (example/FILE).</summary>
	public static string ReadData(string file)
	{
		using (Stream s = typeof(SceneKit).Assembly.GetManifestResourceStream(file))
		{
			if (s == null) throw new FileNotFoundException("no embedded data file " + file);
			using (StreamReader r = new StreamReader(s, System.Text.Encoding.UTF8))
			{
				return r.ReadToEnd();
			}
		}
	}

	/// <summary>The font descriptor text; line ends made CRLF whatever a checkout did to them.</summary>
	public static string FontDescriptor
	{
		get
		{
			if (descriptor == null)
			{
				descriptor = ReadData(FontFile).Replace("\r\n", "\n").Replace("\n", "\r\n");
			}
			return descriptor;
		}
	}

	public static string[] FrameNames
	{
		get
		{
			if (frameNames == null)
			{
				List<string> names = new List<string>();
				foreach (string line in ReadData(FramesFile).Split('\n'))
				{
					if (line.Trim().Length > 0) names.Add(line.Trim());
				}
				frameNames = names.ToArray();
			}
			return frameNames;
		}
	}

	// ---------------------------------------------------------------- shared assets of a scene

	static BitmapFont font;
	static JALRAVEX_TextureAtlas atlas;
	static Texture2D blank;

	/// <summary>A blank 4x4 texture (art is missing; nothing is drawn).</summary>
	public static Texture2D Blank
	{
		get
		{
			if (blank == null)
			{
				blank = new Texture2D(4, 4);
				blank.name = "Blank";
			}
			return blank;
		}
	}

	/// <summary>A new material of the sprite shader with the blank texture.</summary>
	public static Material NewMaterial(string name)
	{
		Material m = new Material(Shader.Find("Unlit/Transparent"));
		m.name = name;
		m.mainTexture = Blank;
		return m;
	}

	/// <summary>The scene's font object ("Font"), made and parsed on first use in each scene.</summary>
	public static BitmapFont Font
	{
		get
		{
			if (font == null)
			{
				GameObject go = new GameObject("Font");
				font = go.AddComponent<BitmapFont>();
				font.Descriptor = FontDescriptor;
				font.Texture = Blank;
				font.Material = NewMaterial("Font");
				font.ParseDescriptor();
			}
			return font;
		}
	}

	/// <summary>The scene's atlas object ("Atlas"): one blank image, one frame per name in FramesFile.</summary>
	public static JALRAVEX_TextureAtlas Atlas
	{
		get
		{
			if (atlas == null)
			{
				GameObject go = new GameObject("Atlas");
				JALRAVEX_Textures all = go.AddComponent<JALRAVEX_Textures>();
				atlas = go.AddComponent<JALRAVEX_TextureAtlas>();
				atlas.Texture = Blank;
				atlas.TextureSize = new Vector2(Blank.width, Blank.height);
				atlas.TextureImages = new Texture2D[] { Blank };
				atlas.TextureSizes = new Vector2[] { atlas.TextureSize };
				string[] names = FrameNames;
				atlas.Textures = new JALRAVEX_Texture[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					JALRAVEX_Texture t = ScriptableObject.CreateInstance<JALRAVEX_Texture>();
					t.name = names[i];
					t.UVX = 0; t.UVY = 0; t.UVW = 1; t.UVH = 1;
					t.Ratio = 1;
					t.Index = i;
					atlas.Textures[i] = t;
					atlas.textures.Add(t);
				}
				all.TextureAtlases.Add(atlas);
			}
			return atlas;
		}
	}

	// ---------------------------------------------------------------- objects

	/// <summary>A new top-level object, inactive: build under it, then SetActive(true), as a scene
	/// load wakes its objects only once they are all wired.</summary>
	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>A named child at a local position (rotation identity, scale 1).</summary>
	public static GameObject Child(Component parent, string name, float x = 0, float y = 0, float z = 0)
	{
		return Child(parent == null ? null : parent.gameObject, name, x, y, z);
	}

	public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>The component of that type on the object, added when missing.</summary>
	public static T Get<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		if (c == null) c = go.AddComponent<T>();
		return c;
	}

	/// <summary>Adds a component while the object is inactive, so its OnEnable runs only after
	/// the caller set its fields (then reactivates it if it was active).</summary>
	public static T AddQuiet<T>(GameObject go, Action<T> setup) where T : Component
	{
		bool was = go.activeSelf;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		go.SetActive(was);
		return c;
	}

	/// <summary>A box collider of that size (local units) centred on the object.</summary>
	public static BoxCollider Box(GameObject go, float w, float h, float d = 0.05f)
	{
		BoxCollider b = Get<BoxCollider>(go);
		b.size = new Vector3(w, h, d);
		b.center = Vector3.zero;
		return b;
	}

	/// <summary>A mesh filter and a renderer with its own plain material (a visible part).</summary>
	public static MeshRenderer Visual(GameObject go)
	{
		Get<MeshFilter>(go);
		MeshRenderer r = Get<MeshRenderer>(go);
		if (r.sharedMaterial == null) r.sharedMaterial = NewMaterial(go.name);
		return r;
	}

	/// <summary>A named child with a renderer (a plain visible part).</summary>
	public static MeshRenderer Part(Component parent, string name, float x = 0, float y = 0, float z = 0)
	{
		return Visual(Child(parent, name, x, y, z));
	}

	/// <summary>A named child with a renderer and a box collider.</summary>
	public static MeshRenderer Solid(Component parent, string name, float x, float y, float z, float w, float h, float d = 0.05f)
	{
		MeshRenderer r = Part(parent, name, x, y, z);
		Box(r.gameObject, w, h, d);
		return r;
	}

	/// <summary>A BitmapText child with the shared font. align: 0 centre, 1 right, 2 left (from
	/// the origin), as BitmapText reads horizontalAlignment.</summary>
	public static BitmapText Text(Component parent, string name, float x, float y, float z, string text = "", float height = 0.08f, int align = 0)
	{
		GameObject go = Child(parent, name, x, y, z);
		Visual(go).sharedMaterial = null;   // BitmapText takes the font's material
		BitmapFont f = Font;
		return AddQuiet<BitmapText>(go, t =>
		{
			t.Font = f;
			t.Text = text ?? string.Empty;
			t.CharHeight = height;
			t.horizontalAlignment = align;
		});
	}

	/// <summary>A BitmapText child whose text comes from the language table (Multilingual).</summary>
	public static BitmapText Label(Component parent, string name, float x, float y, float z, string key, float height = 0.08f, int align = 0)
	{
		BitmapText t = Text(parent, name, x, y, z, string.Empty, height, align);
		t.gameObject.AddComponent<Multilingual>().Path = key;
		return t;
	}

	/// <summary>A centred sprite child showing a frame of the shared atlas.</summary>
	public static JALRAVEX_Sprite Sprite(Component parent, string name, string frame, float x = 0, float y = 0, float z = 0, float w = 0.2f, float h = 0.2f)
	{
		GameObject go = Child(parent, name, x, y, z);
		return MakeSprite(go, frame, w, h);
	}

	/// <summary>Makes an existing object a centred sprite of the shared atlas.</summary>
	public static JALRAVEX_Sprite MakeSprite(GameObject go, string frame, float w, float h)
	{
		Get<MeshFilter>(go);
		Get<MeshRenderer>(go);
		JALRAVEX_Sprite s = Get<JALRAVEX_Sprite>(go);
		s.TextureAtlas = Atlas;
		if (!string.IsNullOrEmpty(frame)) s.FrameName = frame;
		s.Width = w;
		s.Height = h;
		s.HorizontalAlignment = 1;
		s.VerticalAlignment = 1;
		return s;
	}

	/// <summary>A menu Button (slides in y between hideY and showY) with a renderer and collider,
	/// parked at hideY.</summary>
	public static Button Button(Component parent, string name, float x, float showY, float hideY, float z = 0, float w = 0.5f, float h = 0.16f)
	{
		MeshRenderer r = Solid(parent, name, x, hideY, z, w, h);
		Button b = r.gameObject.AddComponent<Button>();
		b.showY = showY;
		b.hideY = hideY;
		return b;
	}

	/// <summary>A SimpleButton with a renderer and collider.</summary>
	public static SimpleButton SimpleButton(Component parent, string name, float x, float y, float z = 0, float w = 0.3f, float h = 0.16f)
	{
		MeshRenderer r = Solid(parent, name, x, y, z, w, h);
		return r.gameObject.AddComponent<SimpleButton>();
	}

	/// <summary>A slider (thumb x MinX 0 to MaxX 0.8 for values 0 to 1); its first child is the
	/// thumb "&lt;name&gt;Thumb" (SliderThumb with a collider), then the track.</summary>
	public static Slider Slider(GameObject parent, string name, float x, float y, float z = 0)
	{
		GameObject go = Child(parent, name, x, y, z);
		GameObject thumb = Part(go.transform, name + "Thumb", 0, 0, -0.01f).gameObject;
		Box(thumb, 0.12f, 0.12f);
		thumb.AddComponent<SliderThumb>();
		Part(go.transform, name + "Track", 0.4f, 0, 0);
		Slider s = go.AddComponent<Slider>();
		s.MinX = 0f;
		s.MaxX = 0.8f;
		s.MinValue = 0f;
		s.MaxValue = 1f;
		return s;
	}

	/// <summary>A settings option: a SimpleButton with its language-table label and its dot.</summary>
	public static SimpleButton Option(GameObject panel, string name, float x, float y, string label, out Renderer dot)
	{
		SimpleButton b = SimpleButton(panel.transform, name, x, y, 0, 0.7f, 0.14f);
		Label(b, name + "Label", 0.05f, 0, -0.01f, label, 0.05f);
		dot = Part(b, name + "Dot", -0.3f, 0, -0.01f);
		return b;
	}

	/// <summary>The fading loading screen (LevelLoader) under a GUI camera, with every part it
	/// looks up; used by both scenes.</summary>
	public static LevelLoader LoadingScreen(Camera gui, float z = 0.5f)
	{
		GameObject go = Child(gui, "LevelLoader", 0, 0, z);
		LevelLoader loader = go.AddComponent<LevelLoader>();
		GameObject screen = Child(go, "LoadingScreen");
		loader.LoadingScreen = screen.transform;
		loader.Background = Part(screen.transform, "LoadingBackground", 0, 0, 0.05f);
		loader.Loader = Part(screen.transform, "Loader", 0, -0.4f, 0);
		loader.LoaderTitle = Label(screen.transform, "LoaderTitle", 0, 0.2f, 0, "LoadingTitle", 0.1f).renderer;
		loader.LoaderText = Label(screen.transform, "LoaderText", 0, 0.05f, 0, "LoadingText", 0.06f).renderer;
		return loader;
	}

	/// <summary>An orthographic GUI camera (looks along its +z, sees +-size up and down) holding
	/// the InputParser, the player's clicks and touches.</summary>
	public static Camera GuiCamera(Component parent, string name, float x = 0, float y = 0, float z = 0, float size = 1f)
	{
		GameObject go = Child(parent, name, x, y, z);
		Camera c = go.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = size;
		c.nearClipPlane = 0.01f;
		c.farClipPlane = 100f;
		c.depth = 10;
		go.AddComponent<InputParser>();
		return c;
	}

	/// <summary>A named sound (its name is what the host prints when it plays).</summary>
	public static AudioClip Clip(string name)
	{
		return new AudioClip(name);
	}

	/// <summary>A named mesh (e.g. a wheel model).</summary>
	public static Mesh Mesh(string name)
	{
		Mesh m = new Mesh();
		m.name = name;
		return m;
	}

	/// <summary>The medal banner (Medal) under a GUI camera, with every part it looks up; used by
	/// both scenes.</summary>
	public static Medal MedalBanner(Camera gui, float z = 0.6f)
	{
		GameObject go = Child(gui, "Medal", 0, 1.63f, z);
		Medal m = go.AddComponent<Medal>();
		m.GUICamera = gui;
		m.Border = Sprite(go.transform, "Border", "BronzeMedalBorder.png", 0, 0, 0, 0.4f, 0.4f);
		m.Inner = Sprite(go.transform, "Inner", "BronzeMedalInner.png", 0, 0, -0.01f, 0.3f, 0.3f);
		m.Flag0 = Sprite(go.transform, "Flag0", "BronzeMedalFlag.png", -0.1f, -0.2f, 0.01f, 0.1f, 0.2f);
		m.Flag1 = Sprite(go.transform, "Flag1", "BronzeMedalFlag.png", 0.1f, -0.2f, 0.01f, 0.1f, 0.2f);
		m.Icon = Sprite(go.transform, "Icon", "Achievements_Bronze.png", 0, 0, -0.02f, 0.2f, 0.2f);
		GameObject sun = Child(go, "Sun", 0, 0, 0.05f);
		GameObject rays = Child(sun, "Rays");
		Part(rays.transform, "RaysQuad");
		m.Sun = sun.transform;
		m.Glow = Part(go.transform, "Glow", 0, 0, -0.03f);
		m.Title = Text(go.transform, "Title", 0.5f, 0.1f, 0, "", 0.08f, 2);
		m.Description = Text(go.transform, "Description", 0.5f, -0.02f, 0, "", 0.06f, 2);
		m.Money = Text(go.transform, "Money", 0.5f, -0.14f, 0, "", 0.07f, 2);
		m.Dollar = Part(go.transform, "Dollar", 0.45f, -0.14f, 0);
		m.Particle = Child(go, "Particles").AddComponent<ParticleSystem>();
		m.SwoshIn = Clip("SwoshIn");
		m.SwoshOut = Clip("SwoshOut");
		m.Bling = Clip("Bling");
		m.Success = Clip("Success");
		return m;
	}

	// ---------------------------------------------------------------- finding (commands, tests)

	/// <summary>Every object of the scene, inactive ones too.</summary>
	public static List<GameObject> AllObjects()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.parent == null) Collect(t, list);
		}
		return list;
	}

	static void Collect(Transform t, List<GameObject> list)
	{
		list.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), list);
	}

	/// <summary>The object's path from its root, names joined by '/'.</summary>
	public static string PathOf(GameObject go)
	{
		string p = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	/// <summary>Active objects named so; a name with '/' matches the end of the path
	/// ("FirstSet/LevelPhoto1").</summary>
	public static List<GameObject> FindAll(string name, bool activeOnly = true)
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in AllObjects())
		{
			if (activeOnly && !go.activeInHierarchy) continue;
			if (name.Contains("/"))
			{
				string p = PathOf(go);
				if (p == name || p.EndsWith("/" + name)) found.Add(go);
			}
			else if (go.name == name)
			{
				found.Add(go);
			}
		}
		return found;
	}

	/// <summary>The active object named so; of several, the first with an enabled collider.</summary>
	public static GameObject Find(string name)
	{
		List<GameObject> all = FindAll(name);
		foreach (GameObject go in all)
		{
			if (go.collider != null && go.collider.enabled) return go;
		}
		return all.Count > 0 ? all[0] : null;
	}

	/// <summary>A component on the active object named so (null if none).</summary>
	public static T Find<T>(string name) where T : Component
	{
		GameObject go = Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	/// <summary>The camera that shows this object: its nearest ancestor camera, else the camera
	/// holding the InputParser, else the main camera.</summary>
	public static Camera ViewOf(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Camera c = t.GetComponent<Camera>();
			if (c != null && c.enabled) return c;
		}
		return InputCamera() ?? Camera.main;
	}

	/// <summary>The active camera holding an InputParser (the one clicks go through).</summary>
	public static Camera InputCamera()
	{
		foreach (InputParser p in UnityEngine.Object.FindObjectsOfType<InputParser>())
		{
			if (p.gameObject.activeInHierarchy && p.camera != null) return p.camera;
		}
		return null;
	}

	/// <summary>The world centre of an object's collider (its position when it has none).</summary>
	public static Vector3 CentreOf(GameObject go)
	{
		BoxCollider b = go.GetComponent<BoxCollider>();
		if (b != null) return go.transform.TransformPoint(b.center);
		return go.transform.position;
	}

	/// <summary>Whether a world point lies in the camera's view (on screen, in front, within the
	/// clip planes).</summary>
	public static bool OnScreen(Camera cam, Vector3 world)
	{
		if (cam == null) return true;
		Vector3 s = cam.WorldToScreenPoint(world);
		return s.z >= cam.nearClipPlane && s.z <= cam.farClipPlane
			&& s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
	}
}
