// Stand-in for Unity's Input: keys, mouse buttons and mouse position, set by the host for the next frame.
// Host API:
//   Input.HostKeyDown(string name)  a key (Unity's key name: "escape", "space", "1", "`", ...) is pressed
//                                   during the next frame (GetKeyDown true for that frame only)
//   Input.HostMouse(int button, bool down, Vector3 position)  press or release a mouse button at a
//                                   screen position; the next frame sees GetMouseButtonDown/Up once
//   Input.HostMousePosition(Vector3 position)  move the mouse
// A press and a release given before the same frame are both seen in that frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		BackQuote = 96
	}

	public static class Input
	{
		static HashSet<string> pendingKeys = new HashSet<string>();
		static HashSet<string> keysDown = new HashSet<string>();
		static bool[] held = new bool[3];
		static bool[] pendingDown = new bool[3];
		static bool[] pendingUp = new bool[3];
		static bool[] downThisFrame = new bool[3];
		static bool[] upThisFrame = new bool[3];
		static Vector3 mouse = Vector3.zero;

		static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Escape:
					return "escape";
				case KeyCode.Alpha1:
					return "1";
				case KeyCode.Alpha2:
					return "2";
				case KeyCode.BackQuote:
					return "`";
				default:
					return "";
			}
		}

		public static void HostKeyDown(string name)
		{
			pendingKeys.Add(name.ToLowerInvariant());
		}

		public static void HostMouse(int button, bool down, Vector3 position)
		{
			mouse = position;
			if (held[button] == down)
			{
				return;
			}
			held[button] = down;
			if (down)
			{
				pendingDown[button] = true;
			}
			else
			{
				pendingUp[button] = true;
			}
		}

		public static void HostMousePosition(Vector3 position)
		{
			mouse = position;
		}

		internal static void BeginFrame()
		{
			keysDown = pendingKeys;
			pendingKeys = new HashSet<string>();
			for (int i = 0; i < 3; i++)
			{
				downThisFrame[i] = pendingDown[i];
				upThisFrame[i] = pendingUp[i];
				pendingDown[i] = false;
				pendingUp[i] = false;
			}
		}

		internal static void Reset()
		{
			pendingKeys.Clear();
			keysDown.Clear();
			for (int i = 0; i < 3; i++)
			{
				held[i] = pendingDown[i] = pendingUp[i] = downThisFrame[i] = upThisFrame[i] = false;
			}
			mouse = Vector3.zero;
		}

		public static bool GetKeyDown(string name)
		{
			return keysDown.Contains(name.ToLowerInvariant());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(KeyName(key));
		}

		public static bool GetMouseButton(int button)
		{
			return held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return downThisFrame[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return upThisFrame[button];
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}
	}
}
