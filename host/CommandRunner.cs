// Part of the host: runs the typed commands, turning them into the engine stand-in's input and frames.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class CommandRunner
{
	const string Usage = "commands: look | click [NAME] | hold NAME SECONDS | drag NAME|X,Y DX DY | type NAME TEXT | key NAME | wait SECONDS | net on|off | open PREFAB | quit";
	TextWriter mOutput;

	public CommandRunner(TextWriter output)
	{
		mOutput = output;
	}

	// Runs one command line; false when the program should end (quit, or the game quit).
	public bool Execute(string line)
	{
		line = line.Trim();
		if (line == "")
			return true;
		string[] args = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		float a, b;
		switch (args[0])
		{
			case "quit":
				return false;
			case "look":
				Look();
				break;
			case "wait":
				if (args.Length != 2 || !Number(args[1], out a))
					goto default;
				EngineHost.Run(a);
				break;
			case "net":
				if (args.Length != 2 || args[1] != "on" && args[1] != "off")
					goto default;
				EngineHost.pInternetOn = args[1] == "on";
				break;
			case "click":
				if (args.Length > 2)
					goto default;
				if (Press(args.Length == 2 ? args[1] : null))
				{
					Release(3);
				}
				break;
			case "hold":
				if (args.Length != 3 || !Number(args[2], out a))
					goto default;
				if (Press(args[1]))
				{
					EngineHost.Run(a);
					Release(1);
				}
				break;
			case "drag":
				if (args.Length != 4 || !Number(args[2], out a) || !Number(args[3], out b))
					goto default;
				if (Press(args[1]))
				{
					Vector3 start = Input.mousePosition;
					for (int i = 1; i <= 10; i++)
					{
						Input.SetMousePosition(start + new Vector3(a * i / 10f, b * i / 10f, 0));
						EngineHost.Step();
					}
					Release(1);
				}
				break;
			case "type":
				if (args.Length < 2)
					goto default;
				if (Find(args[1]) != null)
				{
					int at = line.IndexOf(args[1], line.IndexOf(' ')) + args[1].Length;
					GUI.TypeText(args[1], at < line.Length ? line.Substring(at + 1) : "");
					EngineHost.Run(3 * 1f / 60f);
				}
				break;
			case "key":
				KeyCode key;
				if (args.Length != 2)
					goto default;
				if (!Enum.TryParse(args[1], true, out key))
				{
					mOutput.WriteLine("no key " + args[1]);
					break;
				}
				Input.SetKey(key, true);
				EngineHost.Step();
				Input.SetKey(key, false);
				// As after a click, the frames that show what the key did (an object made on release draws a frame later).
				for (int i = 0; i < 3; i++)
					EngineHost.Step();
				break;
			case "open":
				if (args.Length != 2)
					goto default;
				GameObject prefab = Resources.Load(args[1], typeof(GameObject)) as GameObject;
				if (prefab == null)
				{
					mOutput.WriteLine("no prefab " + args[1]);
					break;
				}
				UnityEngine.Object.Instantiate(prefab);
				EngineHost.Step();
				break;
			default:
				mOutput.WriteLine(Usage);
				break;
		}
		return !EngineHost.pQuitRequested;
	}

	static bool Number(string s, out float f)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	// The controls drawn in the last frame, then the sounds playing.
	void Look()
	{
		foreach (GUI.Record r in GUI.pLastFrame)
			mOutput.WriteLine((r.Name == "" ? "-" : r.Name) + "  " + r.Kind + "  \"" + r.Text + "\"" + (r.Enabled ? "" : "  (disabled)") + (r.Color.a == 0 ? "  (transparent)" : ""));
		foreach (AudioSource s in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			if (s.isPlaying)
				mOutput.WriteLine("sound " + s.name + "  \"" + (s.clip != null ? s.clip.name : "") + "\"" + (s.mute ? " (muted)" : "")
					+ (s.volume < 1 ? "  (volume " + s.volume.ToString(CultureInfo.InvariantCulture) + ")" : ""));
	}

	// The control of that name drawn last in the last frame.
	GUI.Record Find(string name)
	{
		for (int i = GUI.pLastFrame.Count - 1; i >= 0; i--)
			if (GUI.pLastFrame[i].Name == name)
				return GUI.pLastFrame[i];
		mOutput.WriteLine("no control " + name);
		return null;
	}

	// Moves the mouse onto the centre of the control (GUI y down, screen y up), or of the screen when no name is
	// given (a tap anywhere), and presses for one frame.
	bool Press(string name)
	{
		// "X,Y" (GUI coordinates) names a point of the screen where no control is drawn (the 3D sticker page).
		string[] xy = name != null ? name.Split(',') : null;
		float px = 0, py = 0;
		GUI.Record r = name == null ? new GUI.Record { Rect = new Rect(0, 0, Screen.width, Screen.height) }
			: xy.Length == 2 && Number(xy[0], out px) && Number(xy[1], out py) ? new GUI.Record { Rect = new Rect(px, py, 0, 0) } : Find(name);
		if (r == null)
			return false;
		Input.SetMousePosition(new Vector3(r.Rect.x + r.Rect.width / 2, Screen.height - (r.Rect.y + r.Rect.height / 2), 0));
		Input.SetMouseButton(0, true);
		EngineHost.Step();
		return true;
	}

	void Release(int frames)
	{
		Input.SetMouseButton(0, false);
		for (int i = 0; i < frames; i++)
			EngineHost.Step();
	}
}
