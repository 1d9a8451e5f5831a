/*
 * Shows a timed popup, optionally over a dimming fade screen, created from a pool, from Resources
 * or by instantiating a prefab. Each path records how the popup was made in loadedType and
 * schedules PopupDone through SetStayAliveTime. When the timer fires, PopupDone fades the screen
 * back out and then either despawns the popup to its pool or destroys it, depending on how it was
 * made.
 */
using UnityEngine;

public class SimpleAnimatedSpritePopup : MonoBehaviour {
	
	[HideInInspector]
	public FadeScreen activeFadeScreen;
	
	/// <summary>
	/// Chooses how PopupDone removes the popup; with Unknown, the default, PopupDone leaves the
	/// object in place.
	/// </summary>
	[HideInInspector]
	public LoadedType loadedType;
	
	public enum LoadedType
	{
		Unknown,
		Spawned,
		ResourceLoaded,
		Instantiated,
	};
	
	void OnSpawned(string poolName)
	{
	}
	
	void OnDespawned(bool preload)
	{
		// Cancelling here stops a timer left over from the previous use from firing on this
		// instance after the pool reuses it.
		if(IsInvoking ("PopupDone"))
		{
			CancelInvoke ("PopupDone");
		}
	}
	
	public void SetStayAliveTime(float stayAliveTime)
	{
		// Only one removal timer runs at a time: a new call replaces any pending one, and a
		// negative time is treated as zero.
		if(IsInvoking ("PopupDone"))
		{
			CancelInvoke ("PopupDone");
		}
		
		if(stayAliveTime < 0)
		{
			stayAliveTime = 0;
		}
		
		Invoke ("PopupDone", stayAliveTime);
	}
	
	void PopupDone()
	{
		if(activeFadeScreen)
		{
			// The fade screen clears from its current tint to transparent over 0.2 seconds.
			float fadeScreenDuration = 0.2f;
			
			activeFadeScreen.InitFadeScreen(fadeScreenDuration, 0, FadeScreen.FadeType.CurrentToTransparent, Color.black, true, true);
		}
		
		if(loadedType == LoadedType.Spawned)
		{
			PoolManager.Pools[GlobalValues.popupSpawnPool].Despawn(transform);
		}
		else if(loadedType == LoadedType.ResourceLoaded ||
				loadedType == LoadedType.Instantiated)
		{
			Destroy(gameObject);
		}
	}
	
	public static void SpawnPopup(SimpleAnimatedSpritePopup animatedSpritePopupPrefab, float displayDuration, bool displayFadeScreen)
	{
		if (animatedSpritePopupPrefab == null)
		{
			return;
		}
		
		Transform spawnedTransform = PoolManager.Pools[GlobalValues.popupSpawnPool].Spawn (	animatedSpritePopupPrefab.transform,
		                                                                             animatedSpritePopupPrefab.transform.position,
		                                                                             animatedSpritePopupPrefab.transform.rotation);
		if (spawnedTransform)
		{
			SimpleAnimatedSpritePopup newPopup = (SimpleAnimatedSpritePopup)spawnedTransform.GetComponent<SimpleAnimatedSpritePopup>();
			
			newPopup.SetStayAliveTime(displayDuration);
			
			newPopup.loadedType = LoadedType.Spawned;
			
			if(displayFadeScreen)
			{
				// The fade-in lasts at most 0.2 seconds: a 0.05 second popup gets 0.05 / 0.5 =
				// 0.1, and any popup of 0.1 seconds or longer gets 0.2.
				float fadeScreenDuration = Mathf.Min(0.2f, displayDuration / 0.5f);
	
				newPopup.activeFadeScreen = FadeScreen.SpawnFadeScreen(fadeScreenDuration, 0.0f, FadeScreen.FadeType.TransparentToCustom, new Color(0,0,0, 0.5f), false);
			}
		}
	}
	
	public static void LoadPopup(string resourcePath, float displayDuration, bool displayFadeScreen, Transform parentTransform)
	{
		// Only an exactly empty path returns early; a path that loads nothing leaves newPopup
		// null, so nothing is shown.
		if (resourcePath == string.Empty)
		{
			return;
		}
		
		Object popupPrefab = Resources.Load(resourcePath, typeof(SimpleAnimatedSpritePopup));
		SimpleAnimatedSpritePopup newPopup = popupPrefab ? Instantiate(popupPrefab) as SimpleAnimatedSpritePopup : null;
		
		if (newPopup)
		{
			// Parenting the popup and then resetting its local position, rotation and scale places
			// it at the parent's origin at unit scale.
			newPopup.transform.parent = parentTransform;
			newPopup.transform.localPosition = Vector3.zero;
			newPopup.transform.localRotation = Quaternion.identity;
			newPopup.transform.localScale = Vector3.one;
			
			newPopup.SetStayAliveTime(displayDuration);
			
			newPopup.loadedType = LoadedType.ResourceLoaded;
			
			if(displayFadeScreen)
			{
				float fadeScreenDuration = Mathf.Min(0.2f, displayDuration / 0.5f);
	
				newPopup.activeFadeScreen = FadeScreen.SpawnFadeScreen(fadeScreenDuration, 0.0f, FadeScreen.FadeType.TransparentToCustom, new Color(0,0,0, 0.5f), false);
			}
		}
	}

	public static void InstantiatePopup(SimpleAnimatedSpritePopup animatedSpritePopupPrefab, float displayDuration, bool displayFadeScreen, Transform parentTransform)
	{
		if (animatedSpritePopupPrefab == null)
		{
			return;
		}
		
		SimpleAnimatedSpritePopup newPopup = Instantiate (animatedSpritePopupPrefab) as SimpleAnimatedSpritePopup;
			
		if (newPopup)
		{
			newPopup.transform.parent = parentTransform;
			newPopup.transform.localPosition = Vector3.zero;
			newPopup.transform.localRotation = Quaternion.identity;
			newPopup.transform.localScale = Vector3.one;
			
			newPopup.SetStayAliveTime(displayDuration);
			
			newPopup.loadedType = LoadedType.Instantiated;
			
			if(displayFadeScreen)
			{
				float fadeScreenDuration = Mathf.Min(0.2f, displayDuration / 0.5f);
	
				newPopup.activeFadeScreen = FadeScreen.SpawnFadeScreen(fadeScreenDuration, 0.0f, FadeScreen.FadeType.TransparentToCustom, new Color(0,0,0, 0.5f), false);
			}
		}
	}
}
