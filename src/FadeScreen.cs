/*
 * A full-screen colour fade that lives in a spawn pool and is reused while it stays spawned.
 * SpawnFadeScreen returns the spawned instance held in the static currentSpawnedFadeScreen, or
 * else spawns one from the prefab container into the main HUD pool. It then calls InitFadeScreen,
 * which sets the start and end colours and starts a TweenColor. On request, InitFadeScreen
 * schedules FadeScreenDone, which despawns the instance. OnDespawned cancels that timer and clears
 * the static reference.
 */
using UnityEngine;

public class FadeScreen : MonoBehaviour {
	public enum FadeType{
		OpaqueToTransparent,
		TransparentToOpaque,
		TransparentToCustom,
        CurrentToTransparent,
        CurrentToOpaque
	}
	
	public UITexture fadeScreenTexture;
	
	/// <summary>
	/// Set in OnSpawned and cleared in Awake and OnDespawned. While it is non-null, SpawnFadeScreen
	/// reuses this instance instead of spawning another.
	/// </summary>
	public static FadeScreen currentSpawnedFadeScreen;
	
	private string spawnPoolName;

    // Use this for initialization
    void Awake () {
		currentSpawnedFadeScreen = null;
	}
	void OnEnable () {}
	void OnDisable () {}
	
	void OnSpawned(string poolName) {
		currentSpawnedFadeScreen = this;
		spawnPoolName = poolName;
	}
	void OnDespawned(bool preload) {
        if(IsInvoking("FadeScreenDone")) {
			CancelInvoke("FadeScreenDone");
		}
		currentSpawnedFadeScreen = null;
	}
	
	public void FadeScreenDone() {
		PoolManager.Pools[spawnPoolName].Despawn(transform);
	}

	public void InitFadeScreen(float fadeDuration, float fadeDelay, FadeType fadeType, Color color, bool doneAfterDuration, bool ignoreTimeScale) {
		// A despawn still pending from an earlier fade is cancelled, so a reused screen is not
		// despawned partway through the new fade.
		if(IsInvoking("FadeScreenDone")) {
			CancelInvoke("FadeScreenDone");
		}
		
		if(fadeScreenTexture) {
			Color startColor = color;
			Color endColor = color;
			
			// Only alpha differs between the cases; RGB always comes from color.
			// TransparentToCustom keeps the alpha given in color as its end value. The Current
			// cases start from the texture's present alpha, so an interrupted fade continues
			// without a jump.
			switch(fadeType) {
				case FadeType.OpaqueToTransparent:
					startColor.a = 1;
					endColor.a = 0;
					break;
				case FadeType.TransparentToOpaque:
					startColor.a = 0;
					endColor.a = 1;
					break;
				case FadeType.TransparentToCustom:
					startColor.a = 0;
					break;
				case FadeType.CurrentToTransparent:
					startColor.a = fadeScreenTexture.color.a;
					endColor.a = 0;
					break;
				case FadeType.CurrentToOpaque:
					startColor.a = fadeScreenTexture.color.a;
					endColor.a = 1;
					break;
			}
			
			fadeScreenTexture.color = startColor;
			// A zero duration becomes 0.01 s, so the tween still runs and ends on endColor.
			TweenColor tween = TweenColor.Begin(fadeScreenTexture.gameObject, Mathf.Approximately(0, fadeDuration)?0.01f:fadeDuration, endColor);
			tween.delay = fadeDelay;
			tween.ignoreTimeScale = ignoreTimeScale;
		}
		
		if(doneAfterDuration) {
			// The despawn timer counts the delay and the duration; negative totals clamp to 0.
			this.Invoke("FadeScreenDone", Mathf.Max(0, fadeDelay + fadeDuration));
		}
	}

	public static FadeScreen SpawnFadeScreen(float fadeDuration, float fadeDelay, FadeType fadeType, Color color, bool doneAfterDuration) {
		FadeScreen fadeScreen = null;
		
		// This uses Unity's object truthiness, so a destroyed instance counts as absent.
		if(currentSpawnedFadeScreen) {
			fadeScreen = currentSpawnedFadeScreen;
		}
		else {
			if(GlobalPointer.prefabContainer == null) {
				return null;
			}
			
			FadeScreen fadeScreenPrefab = GlobalPointer.prefabContainer.fadeScreen;
				
			if(fadeScreenPrefab == null) {
				return null;
			}
			
			Transform fadeScreenTransform = PoolManager.Pools[GlobalValues.mainHudSpawnPool].Spawn(fadeScreenPrefab.transform, 
																								fadeScreenPrefab.transform.position,
																								fadeScreenPrefab.transform.rotation);
			if(fadeScreenTransform) {
				fadeScreen = fadeScreenTransform.GetComponent<FadeScreen>();
			}
		}
		
		if(fadeScreen) {
			// Screens created through this path always use scaled time. Only direct callers of
			// InitFadeScreen can choose to ignore the time scale.
			fadeScreen.InitFadeScreen(fadeDuration, fadeDelay, fadeType, color, doneAfterDuration, false);
		}
		
		return fadeScreen;
	}
}
