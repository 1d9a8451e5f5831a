// Stand-in for NGUI's UICamera: the component on a camera that sends pointer events to the interface
// objects (those with colliders) it sees. Nothing is ray-cast here; the host names the clicked object.
// Host API:
//   UICamera.HostClick(GameObject go) -> bool
//     Delivers a click to go if go is active, has an enabled Collider, and some enabled UICamera on an
//     active object sees go's layer (its Camera is enabled and its cullingMask has that layer, as NGUI
//     casts only through enabled cameras). Sends to go, as SendMessage with DontRequireReceiver: OnPress(true),
//     OnPress(false), then OnClick. Returns whether it was delivered.
//     Disabling a UICamera (as the scripts do while comics show) thus blocks clicks on what it sees.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static bool HostClick(GameObject go)
	{
		if (go == null || !go.active)
		{
			return false;
		}
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled)
		{
			return false;
		}
		if (!IsSeen(go.layer))
		{
			return false;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static bool IsSeen(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(UICamera)))
		{
			UICamera uiCam = (UICamera)o;
			if (!uiCam.enabled || !uiCam.gameObject.active)
			{
				continue;
			}
			Camera cam = uiCam.GetComponent<Camera>();
			if (cam != null && cam.enabled && (cam.cullingMask & (1 << layer)) != 0)
			{
				return true;
			}
		}
		return false;
	}
}
