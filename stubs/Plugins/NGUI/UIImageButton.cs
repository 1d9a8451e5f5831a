// Stand-in for NGUI's UIImageButton: a button that swaps its sprite on hover and press. The scripts only
// show and hide its object, so it holds nothing.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
