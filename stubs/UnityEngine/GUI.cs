// Stand-in for Unity's immediate-mode GUILayout (only Button, as OnGUI code calls it). Nothing is drawn.
// OnGUI runs only when the host sends it (Engine.SendToAll("OnGUI", null)).
// Host API (no Unity counterpart): GUILayout.HostClick(string caption) makes the next Button call with
// that caption return true (once), as if the user clicked it.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayout
	{
		static List<string> clicks = new List<string>();

		public static void HostClick(string caption)
		{
			clicks.Add(caption);
		}

		public static bool Button(string text)
		{
			return clicks.Remove(text);
		}

		internal static void ResetStatics()
		{
			clicks.Clear();
		}
	}
}
