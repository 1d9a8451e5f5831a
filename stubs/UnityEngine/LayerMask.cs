// Stand-in for Unity's LayerMask: NameToLayer over Unity's built-in layers plus the user layers the
// game names (GlobalValues: Runner 8, Background 9, Enemy 10); unknown names give -1.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		internal static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "Runner", 8 },
			{ "Background", 9 },
			{ "Enemy", 10 },
		};

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
