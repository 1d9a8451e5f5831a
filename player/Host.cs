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
		bool taken = false;
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (go.name == name && UICamera.HostClick(go))
			{
				taken = true;
				break;
			}
		}
		if (!taken && !GUILayout.HostClick(name))
		{
			Engine.Output("nothing to click: " + name);
		}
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
	/// The screen's stand-in: the loaded level, what the game camera shows of the world, then each
	/// active widget that an enabled camera draws, with what it shows.
	/// </summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder("level: " + Application.loadedLevelName + "\n");
		ShowWorld(screen);
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
		{
			// What no camera draws, is switched off, transparent or scaled to nothing is not on the screen.
			if (!Drawn(go.layer))
			{
				continue;
			}
			List<string> parts = new List<string>();
			foreach (UIWidget widget in go.GetComponents<UIWidget>())
			{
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

	static bool Drawn(int layer)
	{
		foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
		{
			if (camera.enabled && (camera.cullingMask & (1 << layer)) != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The run's world as the game camera shows it: each obstacle and what it drops, each enemy with the
	/// clip it plays, and each of their projectiles, sprays and puddles, with where it stands from the
	/// runner (ahead along x, or behind; and how high).
	/// </summary>
	static void ShowWorld(StringBuilder screen)
	{
		GameObject runner = GameObject.FindWithTag(GlobalValues.playerTag);
		GameObject cameraObject = GameObject.FindWithTag(GlobalValues.mainCameraTag);
		Camera camera = cameraObject ? cameraObject.GetComponent<Camera>() : null;
		if (!runner || !camera || !camera.enabled)
		{
			return;
		}
		List<Transform> things = new List<Transform>();
		foreach (string poolName in new string[] { GlobalValues.obstacleSpawnPool, GlobalValues.projectileSpawnPool })
		{
			foreach (Transform spawned in PoolManager.Pools[poolName].group)
			{
				things.Add(spawned);
			}
		}
		foreach (EnemyBattleManagerInfo enemy in Object.FindObjectsOfType(typeof(EnemyBattleManagerInfo)))
		{
			things.Add(enemy.transform);
		}
		foreach (Transform thing in things)
		{
			Vector3 view = camera.WorldToViewportPoint(thing.position);
			if (!thing.gameObject.active || (camera.cullingMask & (1 << thing.gameObject.layer)) == 0
				|| view.z <= 0f || view.x < 0f || view.x > 1f || view.y < 0f || view.y > 1f)
			{
				continue;
			}
			float ahead = thing.position.x - runner.transform.position.x;
			screen.Append("  " + thing.name + " (world): " + Mathf.Abs(ahead).ToString("0.0", CultureInfo.InvariantCulture)
				+ (ahead < 0f ? " behind, " : " ahead, ") + thing.position.y.ToString("0.0", CultureInfo.InvariantCulture) + " high");
			if (thing.GetComponent<EnemyBattleManagerInfo>())
			{
				screen.Append(", plays " + Playing(thing.GetComponent<Animation>()));
			}
			screen.Append("\n");
		}
	}

	// The clip that weighs most among those playing, and how far into it the move is.
	static string Playing(Animation animation)
	{
		AnimationState playing = null;
		foreach (AnimationState state in animation)
		{
			if (state.enabled && (playing == null || state.weight >= playing.weight))
			{
				playing = state;
			}
		}
		return playing == null ? "nothing" : playing.name + " at " + playing.time.ToString("0.00", CultureInfo.InvariantCulture) + " s";
	}
}
