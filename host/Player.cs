// The start: does the host program's part for the project's scripts and no more. It loads a
// scene, then turns each typed command into input and frames for the engine stand-in.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Player
{
	static bool registered;

	public static void Play(string scene, string commands)
	{
		Play(scene, new StringReader(commands));
	}

	/// <summary>
	/// Resets the engine, loads the scene, then applies each input line and runs its frames;
	/// returns at the end of input or once Application.Quit is called.
	/// </summary>
	public static void Play(string scene, TextReader input)
	{
		if (!registered)
		{
			Scenes.Register();
			registered = true;
		}
		Engine.Reset();
		Engine.LoadNow(scene);
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
			Apply(line.Trim());
	}

	static void Apply(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "":
				break;
			case "wait":
				int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Time.Step);
				for (int i = 0; i < frames && !Engine.quit; i++)
					Frame();
				break;
			case "key":
				Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Frame();
				break;
			case "tap":
				Tap(rest);
				break;
			case "swipe":
				Swipe(rest);
				break;
			case "touch":
				Input.touches.Add(new Touch { phase = TouchPhase.Began });
				Frame();
				break;
			case "show":
				Show(rest);
				break;
			default:
				Engine.Print("unknown command: " + line);
				break;
		}
	}

	static void Frame()
	{
		Engine.Frame();
		Input.ClearFrame();
	}

	/// <summary>Mouse button down for one frame and up the next, on the object's screen point.</summary>
	static void Tap(string rest)
	{
		int button = 0;
		if (rest.EndsWith(" right"))
		{
			button = 1;
			rest = rest.Substring(0, rest.Length - " right".Length);
		}
		GameObject target = GameObject.Find(rest);
		if (target == null)
		{
			Engine.Print("no object: " + rest);
			return;
		}
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Press(button, point, point);
		UICamera.Click(target);
		Frame();
	}

	static void Swipe(string direction)
	{
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Vector3 offset;
		switch (direction)
		{
			case "left": offset = new Vector3(-Screen.width / 3f, 0, 0); break;
			case "right": offset = new Vector3(Screen.width / 3f, 0, 0); break;
			case "up": offset = new Vector3(0, Screen.height / 3f, 0); break;
			case "down": offset = new Vector3(0, -Screen.height / 3f, 0); break;
			default: Engine.Print("unknown swipe: " + direction); return;
		}
		Press(0, centre, centre + offset);
		UICamera.Drag(centre, centre + offset);
		Frame();
	}

	/// <summary>Runs the down frame and leaves the up frame's input set.</summary>
	static void Press(int button, Vector3 down, Vector3 up)
	{
		Input.mousePosition = down;
		Input.buttonDown[button] = true;
		Input.buttonHeld[button] = true;
		Frame();
		Input.mousePosition = up;
		Input.buttonHeld[button] = false;
		Input.buttonUp[button] = true;
	}

	/// <summary>Prints each active object under the named one with what a player would see of it.</summary>
	static void Show(string name)
	{
		if (name.Length > 0)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
				Engine.Print("no object: " + name);
			else
				Show(go.transform, 0);
			return;
		}
		foreach (GameObject go in Engine.Objects())
			if (go.live && go.transform.parent == null)
				Show(go.transform, 0);
	}

	static void Show(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf)
			return;
		StringBuilder s = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
		Vector3 p = t.position, sc = t.localScale;
		s.AppendFormat(CultureInfo.InvariantCulture, " pos ({0:0.##}, {1:0.##}) scale ({2:0.##}, {3:0.##})", p.x, p.y, sc.x, sc.y);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
			s.Append(" label \"").Append(label.text.Replace("\n", "\\n")).Append('"');
		UIWidget widget = t.GetComponent<UIWidget>();
		if (widget != null)
		{
			s.Append(widget.enabled ? "" : " disabled").Append(" color ").Append(Format(widget.color));
			UIBasicSprite sprite = widget as UIBasicSprite;
			if (sprite != null && sprite.fillAmount < 1)
				s.AppendFormat(CultureInfo.InvariantCulture, " fill {0:0.##}", sprite.fillAmount);
			UI2DSprite sprite2D = widget as UI2DSprite;
			if (sprite2D != null && sprite2D.sprite2D != null)
				s.Append(" sprite ").Append(sprite2D.sprite2D.name);
		}
		SpriteRenderer renderer = t.GetComponent<SpriteRenderer>();
		if (renderer != null)
			s.Append(renderer.enabled ? "" : " disabled").Append(" sprite ").Append(renderer.sprite != null ? renderer.sprite.name : "none").Append(" color ").Append(Format(renderer.color));
		UIButton button = t.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
			s.Append(" button-disabled");
		Engine.Print(s.ToString());
		foreach (Transform child in t)
			Show(child, depth + 1);
	}

	static string Format(Color c)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
	}
}
