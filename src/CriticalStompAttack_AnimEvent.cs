/*
 * Lets animation events hide or show the enemy layer in the game camera and fade the enemy health
 * bar widgets. The camera's culling mask is saved on spawn and written back on despawn, so any
 * layer hidden by an event is visible again afterwards.
 */
using UnityEngine;

public class CriticalStompAttack_AnimEvent : MonoBehaviour  {
	
	private UIWidget[] enemyHealthWidgets;
	private int initialGameCameraCull = -1;
	
	private void Awake() {
	}
	
	private void OnSpawned(string poolName) {
		// Saved before any hide event runs, so OnDespawned restores the mask as it was at spawn.
		initialGameCameraCull = GlobalPointer.gameCamera.cullingMask;
		if(GlobalPointer.hudEnemyHealthBar) {
			// Gathered on each spawn; with no health bar the array keeps its previous value, null
			// on first spawn, and both fade events then do nothing.
			enemyHealthWidgets = GlobalPointer.hudEnemyHealthBar.GetComponentsInChildren<UIWidget>();	
		}
	}
	
	private void OnDespawned(bool preload) {
		// Skipped for preload despawns; any other despawn follows the spawn that saved the mask,
		// which may be -1 (every layer).
		if(!preload) {
			GlobalPointer.gameCamera.cullingMask = initialGameCameraCull;	
		}
	}
	
	private void AnimationEvent_HideEnemyRender() {
		// Clears only the enemy bit: with the enemy on layer 9 this is mask & ~512. The & 31 keeps
		// the shift in 0 to 31, so a missing layer name (-1) maps to layer 31.
		GlobalPointer.gameCamera.cullingMask = GlobalPointer.gameCamera.cullingMask & ~( 1 << (LayerMask.NameToLayer(GlobalValues.enemyLayerName) & 31) ) ;
	}
	
	private void AnimationEvent_UnhideEnemyRender() {
		GlobalPointer.gameCamera.cullingMask = GlobalPointer.gameCamera.cullingMask | (1 << (LayerMask.NameToLayer(GlobalValues.enemyLayerName) & 31) );
	}
	
	private void AnimationEvent_FadeOutEnemyBar() {
		if(enemyHealthWidgets != null && enemyHealthWidgets.Length > 0) {
			foreach(UIWidget widget in enemyHealthWidgets) {	
				// Fades to alpha 0 over 0.1 s; ignoreTimeScale keeps the fade at real speed while
				// the time scale is changed.
				TweenAlpha alphaTween = TweenAlpha.Begin( widget.gameObject, 0.1f, 0.0f );
				alphaTween.ignoreTimeScale = true;
				alphaTween.method = UITweener.Method.Linear;
			}
		}
	}
	
	private void AnimationEvent_FadeInEnemyBar() {
		if(enemyHealthWidgets != null && enemyHealthWidgets.Length > 0) {
			foreach(UIWidget widget in enemyHealthWidgets) {	
				TweenAlpha alphaTween = TweenAlpha.Begin( widget.gameObject, 0.1f, 1.0f );
				alphaTween.ignoreTimeScale = true;
				alphaTween.method = UITweener.Method.Linear;
			}
		}
	}
}
