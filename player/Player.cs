/*
 * Drives the stub engine from typed commands. The constructor sizes the screen, makes the Data and
 * Persistent folders under the run folder, registers the scenes and loads the intro. Run turns one
 * command line into one or more Frame calls on the shared static Engine state. Frame writes the
 * mouse, button, touch and escape fields that Input and GUI read, then runs one engine frame. For
 * input commands, Run then adds one idle frame and reports the events the frames queued, any files
 * new under the run folder and the controls drawn by the last repaint. Main reads the screen size
 * and platform from its arguments, then feeds standard input lines to Run until the scene quits or
 * input ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// Does the engine's part: builds the scenes, runs the frame loop, turns typed commands into input
// and prints what each command caused and the screen.
public class Player
{
	/// <summary>
	/// Number of moves a drag, touch or pinch is split into; with 5, a drag runs one press frame,
	/// five move frames and one release frame.
	/// </summary>
	const int Steps = 5;
	public readonly string Folder;
	/// <summary>
	/// Paths already reported; HashSet.Add is true only for a path it did not hold, so Run lists
	/// each file once, on the first command after it appears.
	/// </summary>
	readonly HashSet<string> files = new HashSet<string>();

	/// <summary>
	/// Screen size must be set before Engine.pixels is sized from it, and Register must fill
	/// Engine.Scenes before Load looks up the intro; Events is cleared so nothing queued earlier in
	/// the same process is reported.
	/// </summary>
	public Player(string folder, int width = 640, int height = 960, RuntimePlatform platform = RuntimePlatform.Android)
	{
		Folder = folder;
		Screen.width = width;
		Screen.height = height;
		Application.platform = platform;
		Application.dataPath = Directory.CreateDirectory(Path.Combine(folder, "Data")).FullName;
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "Persistent")).FullName;
		Engine.pixels = new Color32[width * height];
		Engine.quit = false;
		Engine.Events.Clear();
		Scenes.Register();
		Engine.Load("ARShowcase_Intro");
	}

	public static void Main(string[] args)
	{
		int width = 640, height = 960;
		var platform = RuntimePlatform.Android;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			// Expects WIDTHxHEIGHT: --screen 720x1280 gives width 720 and height 1280.
			if (args[i] == "--screen") (width, height) = (int.Parse(args[i + 1].Split('x')[0]), int.Parse(args[i + 1].Split('x')[1]));
			if (args[i] == "--platform") platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
		}
		var player = new Player(Directory.CreateTempSubdirectory("ARShowcase-").FullName, width, height, platform);
		Console.WriteLine("run folder " + player.Folder);
		// wait 0 runs no frames in its loop, but Run's closing idle frame still runs Start and the
		// first repaint, so the intro's screen prints before any input.
		Console.Write(player.Run("wait 0"));
		string line;
		// Ends when a command caused Application.Quit or input closes; an error from one command
		// is printed and the loop goes on.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try { Console.Write(player.Run(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	// One frame of input; the mouse is in pixels from the top left.
	void Frame(float x, float y, bool held = false, bool down = false, bool up = false, int clicks = 0, Vector2 move = default, Touch[] touches = null, bool escape = false)
	{
		// Commands give y from the top, the engine from the bottom: on a 960-pixel screen y 100
		// becomes 860.
		Engine.mouse = new Vector3(x, Screen.height - y, 0);
		(Engine.held, Engine.down, Engine.up, Engine.clickCount) = (held, down, up, clicks);
		(Engine.mouseMove, Engine.touches, Engine.escape) = (move, touches ?? new Touch[0], escape);
		Engine.Frame();
	}

	/// <summary>
	/// Re-flips the stored mouse y so Frame's flip puts it back unchanged; no buttons or touches
	/// are held.
	/// </summary>
	void Idle() => Frame(Engine.mouse.x, Screen.height - Engine.mouse.y);

	void Click(float x, float y, int clicks)
	{
		// Press and release are separate frames at the same point, since GUI.Button reports a
		// click only on the MouseUp event inside its rect.
		Frame(x, y, true, true, false, clicks);
		Frame(x, y, false, false, true, clicks);
	}

	// Fingers at the points that at[step] gives, from step 0 (at rest) to Steps, then lifted.
	void Touches(Func<int, Vector2[]> at)
	{
		Vector2[] last = null;
		for (int i = 0; i <= Steps; i++)
		{
			var now = at(i);
			// Finger f's delta is taken against its point in the previous step, with y negated
			// like the position; step 0 has no previous step, so its delta is zero. The mouse
			// stays where it was.
			Frame(Engine.mouse.x, Screen.height - Engine.mouse.y, touches: now.Select((p, f) => new Touch
			{
				position = new Vector2(p.x, Screen.height - p.y),
				deltaPosition = last == null ? default : new Vector2(p.x - last[f].x, last[f].y - p.y)
			}).ToArray());
			last = now;
		}
	}

	public string Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every word after the command is parsed as a float, so a word that is not a number throws
		// and Main prints the error; key is skipped because its argument is a name.
		var n = w.FirstOrDefault() == "key" ? null : w.Skip(1).Select(float.Parse).ToArray();
		var output = new StringBuilder();
		switch (w.FirstOrDefault())
		{
			case "click": Click(n[0], n[1], 1); break;
			// Two full clicks, the second with click count 2, as a double click arrives in
			// sequence.
			case "double": Click(n[0], n[1], 1); Click(n[0], n[1], 2); break;
			case "drag":
				Frame(n[0], n[1], true, true, false, 1);
				// drag 0 0 100 50 gives dx 20 and dy 10, frames at (20,10) through (100,50), each
				// with move (20,-10), since the engine's y points up.
				float dx = (n[2] - n[0]) / Steps, dy = (n[3] - n[1]) / Steps;
				for (int i = 1; i <= Steps; i++) Frame(n[0] + dx * i, n[1] + dy * i, true, move: new Vector2(dx, -dy));
				Frame(n[2], n[3], false, false, true, 1);
				break;
			case "touch":
				Touches(i => new[] { new Vector2(n[0] + (n[2] - n[0]) * i / Steps, n[1] + (n[3] - n[1]) * i / Steps) });
				break;
			case "pinch":
				Touches(i =>
				{
					// d is half the finger gap, eased from d1 to d2: pinch 320 480 100 200 starts
					// with fingers at x 270 and 370 and ends at 220 and 420.
					float d = (n[2] + (n[3] - n[2]) * i / Steps) / 2;
					return new[] { new Vector2(n[0] - d, n[1]), new Vector2(n[0] + d, n[1]) };
				});
				break;
			case "key" when w[1] == "escape": Frame(Engine.mouse.x, Screen.height - Engine.mouse.y, escape: true); break;
			case "wait":
				// 30 idle frames a second, matching the stub's fixed deltaTime of 1/30; wait 0.5
				// runs 15, plus the idle frame after the switch.
				for (int i = 0; i < (int)Math.Round(n[0] * 30); i++) Idle();
				break;
			// Only changes the camera image; no frame runs, so nothing is reported.
			case "paint": Paint(n); return "";
			case "scene": return Scene();
			default: return "commands: click x y, double x y, drag x1 y1 x2 y2, touch x1 y1 x2 y2, pinch x y d1 d2, key escape, wait s, paint r g b [x y w h], scene\n";
		}
		// A level loaded at the end of the last frame only runs Start and draws in the next one,
		// so this frame makes the screen below reflect the command; after quit no frame runs.
		if (!Engine.quit) Idle();
		foreach (var e in Engine.Events) output.AppendLine(e);
		Engine.Events.Clear();
		// GetFiles runs on every command, and the Where filter keeps only paths new to files.
		foreach (var f in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).Where(files.Add))
			output.AppendLine($"file {Path.GetRelativePath(Folder, f)} ({new FileInfo(f).Length} bytes)");
		output.AppendLine("screen:");
		foreach (var d in Engine.Drawn) output.AppendLine("  " + d);
		return output.ToString();
	}

	// What the phone's camera sees: the whole screen, or the rect x y w h from the top left.
	void Paint(float[] n)
	{
		var c = new Color32((byte)n[0], (byte)n[1], (byte)n[2], 255);
		var (x, y, w, h) = n.Length > 3 ? ((int)n[3], (int)n[4], (int)n[5], (int)n[6]) : (0, 0, Screen.width, Screen.height);
		// Clipped to the screen; rows are flipped because pixel row 0 is the bottom, so the top
		// row on a 960-pixel screen starts at index 959 times width.
		for (int row = Math.Max(0, y); row < Math.Min(Screen.height, y + h); row++)
			for (int col = Math.Max(0, x); col < Math.Min(Screen.width, x + w); col++)
				Engine.pixels[(Screen.height - 1 - row) * Screen.width + col] = c;
	}

	static string Scene()
	{
		var s = new StringBuilder("level " + Application.loadedLevelName + "\n");
		foreach (var g in Engine.objects)
		{
			var t = g.transform;
			var path = g.name;
			// Walks up the parents to print Parent/Child paths.
			for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
			s.Append($"{path}{(g.active ? "" : " (inactive)")} pos {t.position} rot {t.eulerAngles} scale {t.localScale}");
			foreach (var c in g.components)
				s.Append(c switch
				{
					LineRenderer l => $" line {(l.enabled ? "on" : "off")} {l.positions[1]}",
					Renderer r => $" renderer {(r.enabled ? "on" : "off")} {r.material}",
					Camera cam => $" fov {cam.fieldOfView:0.#}",
					Animation a => string.Concat(a.states.Select(kv => $" clip {kv.Key} time {kv.Value.time:0.##}")),
					Behaviour b when !b.enabled => $" {b.GetType().Name} off",
					_ => ""
				});
			s.AppendLine();
		}
		return s.ToString();
	}
}
