// Stand-in for NGUI's UIAnchor: keeps its object at a side or the center of the screen. Here only its
// transform is used, so it holds nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
