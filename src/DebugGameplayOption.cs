using UnityEngine;

public class DebugGameplayOption : MonoBehaviour
{
	
	public bool godMode = false;
	public bool forceTimeScale = false;
	
	public UIRoot debugUIRoot = null;
	
	public float godModeSpeed = 8f;
	public float forceTimeScaleValue = 0.5f;
	
	private int frameCountAtStart = -1;
	
	// Use this for game initialization
	void Awake () {
	}
	
	// Use this for be called every time this script attach is activated
	void OnEnable () {
		
		if (godMode) {
			Debug.LogWarning("God Mode is activated at game start!!");
		}
		if (forceTimeScale) {
			Debug.LogWarning("Force Time Scale is activated at game start!!");
		}
	}
	
	// Use this for be called every time this script attach is deactivated
	void OnDisable () {
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Marks the first frame Update runs, so time scale is only forced from the following
		// frame.
		if (frameCountAtStart < 0) frameCountAtStart = Time.frameCount;
		
		if (debugUIRoot) {
			// The debug UI follows the pause menu and is shown only while that menu is active.
			if (GlobalPointer.uiPauseMenu && GlobalPointer.uiPauseMenu.gameObject.active) {
				if (!debugUIRoot.gameObject.active) {
					NGUITools.SetActive(debugUIRoot.gameObject, true);
				}
			}
			else {
				if (debugUIRoot.gameObject.active) {
					NGUITools.SetActive(debugUIRoot.gameObject, false);
				}
			}
		}
		
		if (godMode) {
			// This is written every frame, so other speed changes are overwritten while god mode
			// is on.
			GlobalPointer.runnerMovement.targetSpeedInKph = godModeSpeed;
		}
		
		if (forceTimeScale && Time.frameCount > frameCountAtStart) {
			Time.timeScale = forceTimeScaleValue;
			// The forced scale is reapplied every frame, so it is set to 0 again while paused.
			if (GlobalPointer.gameManager.gamePaused) {
				Time.timeScale = 0f;
			}
		}
	}
	
	void LateUpdate () {
	}
}
