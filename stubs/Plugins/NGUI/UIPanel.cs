// Stand-in for NGUI's UIPanel: the component that batches the widgets below it into draw calls.
// Nothing is drawn here, so Refresh does nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// Rebuilds the panel's draw calls.
	public void Refresh()
	{
	}
}
