// Stand-in for NGUI's UIRoot: the top of an interface tree. It keeps its size settings: `automatic`
// (size follows the screen) and the manual design size (960 x 640 unless the level sets another).
// It does not rescale its transform.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualWidth = 960;
	public int manualHeight = 640;
}
