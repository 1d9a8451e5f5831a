// The engine's host part: it registers the levels and resources that the game loads by name, runs
// frames at the engine's fixed step and carries out the user's commands (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	public const string StartLevel = "PCStart";

	/// <summary>
	/// A new world: every level and resource registered, the PC start level loaded.
	/// </summary>
	public static void Boot(string prefsPath)
	{
		Engine.Reset();
		Engine.PlayerPrefsPath = prefsPath;
		TitleLevels.Register();
		MainLevel.Register();
		Bosses.Register();
		Application.LoadLevel(StartLevel);
		Engine.Step();
	}

	/// <summary>
	/// Carries out one command line; false once the program is to end.
	/// </summary>
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return !Engine.QuitRequested;
		}
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "wait":
			Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
			break;
		case "click":
			Click(argument);
			break;
		case "tap":
			Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Input.HostMouse(0, true, centre);
			Engine.Step();
			Input.HostMouse(0, false, centre);
			Engine.Step();
			break;
		case "swipe":
			Swipe(argument);
			break;
		case "key":
			Input.HostKeyDown(argument);
			Engine.Step();
			break;
		case "show":
			Engine.Output(Show());
			break;
		case "quit":
			return false;
		default:
			Engine.Output("unknown command: " + words[0]);
			break;
		}
		return !Engine.QuitRequested;
	}

	static void Click(string name)
	{
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (go.name == name && UICamera.HostClick(go))
			{
				Engine.Step();
				return;
			}
		}
		GUILayout.HostClick(name);
		Engine.SendToAll("OnGUI", null);
		Engine.Step();
	}

	static void Swipe(string direction)
	{
		Vector3 move;
		switch (direction)
		{
		case "up": move = Vector3.up; break;
		case "down": move = Vector3.down; break;
		case "left": move = Vector3.left; break;
		case "right": move = Vector3.right; break;
		default: Engine.Output("swipe up|down|left|right"); return;
		}
		Vector3 start = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Vector3 end = start + move * (Screen.height / 4);
		Input.HostMouse(0, true, start);
		Engine.Step();
		Input.HostMousePosition((start + end) * 0.5f);
		Engine.Step();
		Input.HostMouse(0, false, end);
		Engine.Step();
	}

	/// <summary>
	/// The screen's stand-in: the loaded level, then each active widget with what it shows.
	/// </summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder("level: " + Application.loadedLevelName + "\n");
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			List<string> parts = new List<string>();
			foreach (UIWidget widget in go.GetComponents<UIWidget>())
			{
				// What is switched off, transparent or scaled to nothing is not on the screen.
				if (!widget.enabled || widget.alpha <= 0f || widget.transform.lossyScale.x == 0f)
				{
					continue;
				}
				if (widget is UILabel)
				{
					parts.Add("\"" + ((UILabel)widget).text + "\"");
				}
				if (widget is UISprite && !string.IsNullOrEmpty(((UISprite)widget).spriteName))
				{
					parts.Add("sprite " + ((UISprite)widget).spriteName);
				}
				if (widget is UIFilledSprite)
				{
					parts.Add("fill " + ((UIFilledSprite)widget).fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
				}
				if (parts.Count == 0)
				{
					parts.Add("widget");
				}
			}
			UISlider slider = go.GetComponent<UISlider>();
			if (slider)
			{
				parts.Add("slider " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			}
			UICheckbox checkbox = go.GetComponent<UICheckbox>();
			if (checkbox)
			{
				parts.Add(checkbox.isChecked ? "checked" : "unchecked");
			}
			if (parts.Count > 0)
			{
				screen.Append("  " + go.name + ": " + string.Join(", ", parts) + "\n");
			}
		}
		return screen.ToString().TrimEnd();
	}
}
