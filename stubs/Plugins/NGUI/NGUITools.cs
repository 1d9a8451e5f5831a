// Stand-in for NGUI's NGUITools helpers (Unity 3.5 flavor): activation, parent and camera look-ups.
// PlaySound plays nothing.
using UnityEngine;

public static class NGUITools
{
	// Activates or deactivates go and its whole tree.
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}

	// Activates or deactivates go alone.
	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.active = state;
	}

	// The T on go, or else on its nearest parent that has one; null if none.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		T comp = go.GetComponent<T>();
		Transform t = go.transform.parent;
		while (comp == null && t != null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

	// The first camera of the scene (on an active object) whose culling mask includes the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = (Camera)o;
			if ((cam.cullingMask & layerMask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	// Would play the clip through the scene's audio listener; no sound is played here.
	public static AudioSource PlaySound(AudioClip clip)
	{
		return null;
	}
}
