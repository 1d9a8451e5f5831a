// Stand-in for Unity's immediate-mode GUILayout (only Button, as OnGUI code calls it). Nothing is drawn.
// OnGUI runs only when the host clicks.
// Host API (no Unity counterpart): GUILayout.HostClick(string caption) sends OnGUI to every enabled
// behaviour (Engine.SendToAll) with the user's click on that caption, which the first Button call with
// that caption takes (returns true); it returns whether a Button took it. A click no Button takes is gone.
namespace UnityEngine
{
	public sealed class GUILayout
	{
		static string click;

		public static bool HostClick(string caption)
		{
			click = caption;
			Engine.SendToAll("OnGUI", null);
			bool taken = click == null;
			click = null;
			return taken;
		}

		public static bool Button(string text)
		{
			if (click != text)
			{
				return false;
			}
			click = null;
			return true;
		}
	}
}
