// The start's command interpreter: the player's input device and screen. Program feeds it
// standard input one line at a time; the tests call Boot and Execute the same way.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Commands, one a line (words split by blanks, numbers with a '.' decimal point):
///   wait SECONDS          run frames for that long (30 a second)
///   click NAME [DX DY]    press the mouse over the named active object's collider centre (seen
///                         through the camera holding the InputParser) for one frame, release it
///                         the next; DX DY shift the point by screen pixels (e.g. on the colour
///                         picker). A point off the screen is not clicked.
///   touch NAME SECONDS [DX]  rest a finger on the named object for that long; DX is the total
///                         x distance in screen pixels the finger slides over the touch (evenly,
///                         e.g. to drag a slider thumb). As on a phone the first finger also
///                         drives the mouse (held while it rests, released when it lifts).
///   key KEYCODE           hold a key (UnityEngine.KeyCode name, e.g. C, Escape) for one frame
///   axis NAME VALUE       hold an input axis at that value until set again
///   tilt DEGREES          turn the device like a steering wheel by that angle, clockwise (to
///                         the right) positive. The phone is held upright in landscape (Unity's
///                         LandscapeLeft: home button on the right), so gravity in the device's
///                         axes gives Input.acceleration = (-cos a, -sin a, 0); tilt 0 is
///                         (-1, 0, 0), and the angle reads back as atan2(-y, -x).
///   screen                print what a player sees: each shown text, button and slider, the
///                         GUI labels of the last frame
///   quit                  stop (end of input does the same)
/// NAME is an object's name, or the end of its path ("SecondSet/LevelPhoto1"); of several active
/// objects so named the first with an enabled collider is used.
/// </summary>
public static class Commands
{
	/// <summary>Where the interpreter prints (Program: the console).</summary>
	public static Action<string> Print = Console.WriteLine;

	/// <summary>Set by quit, or when the game asked to quit (Application.Quit).</summary>
	public static bool Finished { get { return quit || Host.QuitRequested; } }

	static bool quit;

	/// <summary>Resets the engine, sets platform and language, registers the two scenes and loads
	/// the menu (scene 1), as the player does at launch.</summary>
	public static void Boot(RuntimePlatform platform = RuntimePlatform.Android, SystemLanguage language = SystemLanguage.English)
	{
		Host.Reset();
		Host.Platform = platform;
		Host.Language = language;
		Host.FrameTime = 1f / 30f;
		quit = false;
		RegisterScenes();
		Host.LoadLevel(1);
	}

	/// <summary>Scene builders for Application.LoadLevel(Async)(1) and (2).</summary>
	public static void RegisterScenes()
	{
		Host.RegisterScene(1, "MainMenu", MenuScene.Build);
		Host.RegisterScene(2, "World", WorldScene.Build);
	}

	/// <summary>Runs one command line; returns the lines it printed (also sent to Print).</summary>
	public static List<string> Execute(string line)
	{
		List<string> output = new List<string>();
		Action<string> say = s => { output.Add(s); if (Print != null) Print(s); };
		string[] w = (line ?? string.Empty).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return output;
		try
		{
			switch (w[0].ToLowerInvariant())
			{
				case "wait":
					Host.Run(Num(w, 1));
					break;
				case "click":
					Click(w[1], w.Length > 2 ? Num(w, 2) : 0, w.Length > 3 ? Num(w, 3) : 0, say);
					break;
				case "touch":
					Touch(w[1], Num(w, 2), w.Length > 3 ? Num(w, 3) : 0, say);
					break;
				case "key":
					Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					break;
				case "axis":
					Host.Axes[w[1]] = Num(w, 2);
					break;
				case "tilt":
					Tilt(Num(w, 1));
					break;
				case "screen":
					foreach (string s in ScreenLines()) say(s);
					break;
				case "quit":
					quit = true;
					break;
				default:
					say("unknown command: " + line);
					break;
			}
		}
		catch (IndexOutOfRangeException)
		{
			say("missing argument: " + line);
		}
		catch (FormatException)
		{
			say("bad number: " + line);
		}
		catch (ArgumentException)
		{
			say("bad argument: " + line);
		}
		return output;
	}

	static float Num(string[] w, int i)
	{
		return float.Parse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	// ---------------------------------------------------------------- input

	/// <summary>Screen point of the named object's collider centre through the input camera, or
	/// null (with a note) when there is no such object or it is off the screen.</summary>
	static Vector3? PointOf(string name, float dx, float dy, string what, Action<string> say)
	{
		GameObject go = SceneKit.Find(name);
		if (go == null) { say(what + " " + name + ": no active object so named"); return null; }
		Camera cam = SceneKit.InputCamera();
		if (cam == null) { say(what + " " + name + ": no camera with an InputParser"); return null; }
		Vector3 p = cam.WorldToScreenPoint(SceneKit.CentreOf(go));
		p = new Vector3(p.x + dx, p.y + dy, 0);
		if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height)
		{
			say(what + " " + name + ": off the screen");
			return null;
		}
		if (go.collider == null || !go.collider.enabled) say(what + " " + name + ": (its collider is off)");
		return p;
	}

	static void Click(string name, float dx, float dy, Action<string> say)
	{
		Vector3? p = PointOf(name, dx, dy, "click", say);
		if (p == null) return;
		Host.MousePosition = p.Value;
		Host.MouseButtons[0] = true;
		Host.Frame();
		Host.MouseButtons[0] = false;
		Host.Frame();
	}

	static void Touch(string name, float seconds, float dx, Action<string> say)
	{
		Vector3? p = PointOf(name, 0, 0, "touch", say);
		if (p == null) return;
		int frames = Math.Max(2, (int)Math.Round(seconds / Host.FrameTime));
		int finger = 0;
		foreach (Touch t in Host.Touches) if (t.fingerId >= finger) finger = t.fingerId + 1;
		Vector2 start = new Vector2(p.Value.x, p.Value.y);
		Vector2 last = start;
		for (int k = 0; k < frames; k++)
		{
			Vector2 pos = start + new Vector2(dx * k / (frames - 1), 0);
			Touch touch = new Touch();
			touch.fingerId = finger;
			touch.position = pos;
			touch.deltaPosition = pos - last;
			touch.deltaTime = Host.FrameTime;
			touch.tapCount = 1;
			touch.phase = k == 0 ? TouchPhase.Began : k == frames - 1 ? TouchPhase.Ended : (pos != last ? TouchPhase.Moved : TouchPhase.Stationary);
			Host.Touches.RemoveAll(t => t.fingerId == finger);
			Host.Touches.Add(touch);
			if (finger == 0)
			{
				Host.MousePosition = new Vector3(pos.x, pos.y, 0);
				Host.MouseButtons[0] = k < frames - 1;
			}
			last = pos;
			Host.Frame();
		}
		Host.Touches.RemoveAll(t => t.fingerId == finger);
	}

	static void Key(KeyCode key)
	{
		Host.Keys.Add(key);
		Host.Frame();
		Host.Keys.Remove(key);
	}

	/// <summary>The device held upright in landscape (home button right) and turned like a
	/// steering wheel by that many degrees, clockwise positive: gravity in the device's axes
	/// (upright, the device's x points up and its y to the left).</summary>
	public static void Tilt(float degrees)
	{
		float a = degrees * Mathf.Deg2Rad;
		Host.Acceleration = new Vector3(-Mathf.Cos(a), -Mathf.Sin(a), 0);
	}

	// ---------------------------------------------------------------- screen

	/// <summary>What a player sees now: "text NAME: TEXT" for each shown text (active, renderer on,
	/// not empty, on the screen of the camera that shows it), "button NAME" for each shown Button
	/// or SimpleButton (" (no click)" when its collider is off), "slider NAME: VALUE" for each shown
	/// slider (its thumb on screen), "label TEXT" for each GUI label. While the loading screen
	/// covers the screen, only what is on it.</summary>
	public static List<string> ScreenLines()
	{
		List<string> lines = new List<string>();
		lines.Add("screen:");
		Transform cover = LoadingCover();
		foreach (GameObject go in SceneKit.AllObjects())
		{
			if (!go.activeInHierarchy) continue;
			if (cover != null && !go.transform.IsChildOf(cover)) continue;
			BitmapText text = go.GetComponent<BitmapText>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.Text) && Shown(go))
			{
				lines.Add("  text " + go.name + ": " + text.Text);
			}
			Slider slider = go.GetComponent<Slider>();
			if (slider != null && go.transform.childCount > 0 && Shown(go.transform.GetChild(0).gameObject))
			{
				lines.Add("  slider " + go.name + ": " + slider.Value.ToString("0.00", CultureInfo.InvariantCulture));
			}
			if ((go.GetComponent<Button>() != null || go.GetComponent<SimpleButton>() != null) && Shown(go))
			{
				bool clickable = go.collider != null && go.collider.enabled;
				lines.Add("  button " + go.name + (clickable ? string.Empty : " (no click)"));
			}
		}
		foreach (string label in Host.GuiLabels) lines.Add("  label " + label);
		return lines;
	}

	/// <summary>The loading screen while it covers everything (its background shown and fully
	/// opaque): then only what is on it can be seen.</summary>
	static Transform LoadingCover()
	{
		foreach (LevelLoader loader in UnityEngine.Object.FindObjectsOfType<LevelLoader>())
		{
			Renderer r = loader.Background;
			if (r != null && r.enabled && r.gameObject.activeInHierarchy && r.sharedMaterial != null
				&& r.sharedMaterial.GetColor("_Color").a >= 0.999f)
			{
				return loader.transform;
			}
		}
		return null;
	}

	/// <summary>Renderer on (when it has one) and centre on the screen of the camera that shows it.</summary>
	public static bool Shown(GameObject go)
	{
		Renderer r = go.GetComponent<Renderer>();
		if (r != null && !r.enabled) return false;
		return SceneKit.OnScreen(SceneKit.ViewOf(go), SceneKit.CentreOf(go));
	}
}
