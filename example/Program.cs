/*
 * Plays the game from text commands without a screen. Main reads standard input one line at a
 * time. Run turns each line into input calls on Host plus a fixed number of frames, and Print
 * writes the resulting state as text. Start must run before Run or Print, because it builds the
 * scene and runs the first frame. Print empties Host.Log, so each log line is printed once, after
 * the command that produced it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part on a console: builds the scene, reads one command a line, runs frames at 60
/// a second and prints what the screen shows after each command.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// "--debug" may appear anywhere among the arguments.
		Host.DebugBuild = Array.IndexOf(args, "--debug") >= 0;
		Console.Write(Start());
		string line;
		// The loop ends when input ends, and a blank or comment-only line prints nothing.
		while ((line = Console.ReadLine()) != null) {
			string screen = Run(line);
			if (screen != null) {
				Console.Write("> " + line.Trim() + "\n" + screen);
			}
		}
	}

	/// <summary>
	/// Loads the scene and runs its first frame.
	/// </summary>
	public static string Start()
	{
		// With the invariant culture, float.Parse in Run and the number formats in Print both use
		// '.' whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene.Build();
		Host.Frame();
		return Print();
	}

	/// <summary>
	/// Runs one command; returns the screen after it, or null for an empty line or a comment.
	/// </summary>
	public static string Run(string line)
	{
		// Everything from '#' on is dropped, so "wait 1 # pause" runs as "wait 1".
		int comment = line.IndexOf('#');
		line = (comment >= 0 ? line.Substring(0, comment) : line).Trim();
		if (line == string.Empty) {
			return null;
		}
		// This splits at most once, so the rest keeps its spaces: "click Game Start" gives "click"
		// and "Game Start".
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0]) {
		case "click":
			Host.Click(rest);
			Host.Frame();
			// MissedClick is checked between the two frames, after the first frame has handled the
			// click.
			if (Host.MissedClick != null) {
				Debug.Log("no button \"" + rest + "\" on the screen");
			}
			Host.Frame();
			break;
		case "touch":
			// A touch at the screen centre with zero steps makes Press send only Began and Ended,
			// one frame each.
			Press(Find(rest), new float[] { Screen.width / 2, Screen.height / 2, 0, 0, 0 });
			break;
		case "swipe":
			// A swipe needs five numbers: x, y, dx, dy and steps.
			float[] values = Array.ConvertAll(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries), float.Parse);
			Press(Find("Stage/NutSet/Nut"), values);
			break;
		case "type":
			Host.Type(rest);
			Host.Frame();
			Host.Frame();
			break;
		case "key":
			// Enum.Parse is case-sensitive here, so the key name must match a KeyCode member
			// exactly.
			Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest));
			Host.Frame();
			Host.Frame();
			break;
		case "send":
			// The last space splits the object path from the message name, so the path may contain
			// spaces but the name cannot; a rest with no space throws.
			int space = rest.LastIndexOf(' ');
			Find(rest.Substring(0, space)).SendMessage(rest.Substring(space + 1));
			Host.Frame();
			break;
		case "wait":
			// Seconds become frames at 60 a second, rounded: "wait 7" runs 420 frames, "wait 0.01"
			// runs one, and zero or a negative number runs none.
			for (int i = (int)Math.Round(float.Parse(rest) * 60); i > 0; i--) {
				Host.Frame();
			}
			break;
		default:
			Debug.Log("unknown command: " + words[0]);
			break;
		}
		return Print();
	}

	private static GameObject Find(string path)
	{
		GameObject obj = GameObject.Find(path);
		if (obj == null) {
			// Throwing here stops the run with the missing path named in the message.
			throw new ArgumentException("no object " + path);
		}
		return obj;
	}

	/// <summary>
	/// Presses target at (x, y), drags it by (dx, dy) over the given frames and releases it.
	/// </summary>
	private static void Press(GameObject target, float[] v)
	{
		Host.Pointer(target, TouchPhase.Began, new Vector2(v[0], v[1]));
		Host.Frame();
		// Move i lands at i/steps of the drag. For "swipe 100 400 300 0 10", each frame adds 30
		// px, ending at (400,400); zero steps skips the moves.
		for (int i = 1; i <= v[4]; i++) {
			Host.Pointer(target, TouchPhase.Moved, new Vector2(v[0] + v[2] * i / v[4], v[1] + v[3] * i / v[4]));
			Host.Frame();
		}
		Host.Pointer(target, TouchPhase.Ended, new Vector2(v[0] + v[2], v[1] + v[3]));
		Host.Frame();
	}

	/// <summary>
	/// The game UI's shown sprites and texts, the stage, the GUI drawn, the sounds and the log.
	/// </summary>
	public static string Print()
	{
		StringBuilder screen = new StringBuilder("ui:");
		GameObject panel = GameObject.Find("Game/GameUIRoot/Panel Game");
		foreach (MonoBehaviour part in panel.GetComponentsInChildren<MonoBehaviour>()) {
			// Only active objects whose renderer is enabled are listed: a sprite as path=name, a
			// font as path="text".
			if (part.gameObject.activeInHierarchy && part.renderer.enabled) {
				if (part is exSprite) {
					screen.Append(" " + PathOf(part.transform, panel.transform) + "=" + ((exSprite)part).spriteName);
				}
				else if (part is exSpriteFont) {
					screen.Append(" " + PathOf(part.transform, panel.transform) + "=\"" + ((exSpriteFont)part).text + "\"");
				}
			}
		}
		screen.Append("\nstage: ");
		if (GameObject.Find("Stage/StageCamera").activeInHierarchy) {
			GameObject nut = GameObject.Find("Stage/NutSet/Nut");
			Color nutColor = nut.renderer.material.color;
			Color boltColor = GameObject.Find("Stage/BoltSet/Bolt0/Bolt0_1").renderer.material.color;
			screen.AppendFormat("face={0} height={1:0.000} nut=({2:0.00},{3:0.00},{4:0.00}) bolt=({5:0.00},{6:0.00},{7:0.00}) scenery fac_01={8:0.00}",
				GameObject.Find("Stage/NutSet/NutFace/Face1").GetComponent<exSprite>().spriteName, -GameObject.Find("Stage/BoltSet").transform.position.y,
				nutColor.r, nutColor.g, nutColor.b, boltColor.r, boltColor.g, boltColor.b, GameObject.Find("BackGroundSet/BackGround/fac_01").transform.position.y);
			// Effects are listed only while the stage camera is active.
			foreach (GameObject effect in GameObject.FindGameObjectsWithTag("Effect")) {
				screen.Append(" " + effect.name);
			}
		}
		else {
			screen.Append("hidden");
		}
		screen.Append("\ngui: " + string.Join(" | ", Host.Drawn));
		List<string> sounds = new List<string>();
		foreach (SoundManager.Sound sound in App.Sound.Playing()) {
			sounds.Add(sound.name + " " + sound.source.volume.ToString("0.00") + (sound.paused ? " paused" : string.Empty));
		}
		screen.Append("\nsound: " + string.Join(" | ", sounds) + "\n");
		foreach (string log in Host.Log) {
			screen.Append("log: " + log + "\n");
		}
		Host.Log.Clear();
		return screen.ToString();
	}

	private static string PathOf(Transform part, Transform root)
	{
		// The path is relative to root and leaves root out: a child gives "B", a grandchild "A/B".
		return part.parent == root ? part.gameObject.name : PathOf(part.parent, root) + "/" + part.gameObject.name;
	}
}
