/*
 * Places a downward-facing Projector above a target and a child shadow plane below it.
 * UpdatePosition copies the target's x and z and applies the two configured heights. UpdateFOV
 * clamps the angle, applies it and switches both parts on or off, and each pool spawn resets the
 * angle to initialFieldOfView.
 */
using UnityEngine;

public class FallingProjectileShadowProjector : MonoBehaviour {
	#region Public Fields
	public float projectorYPosition = 3.8f;
	public float shadowPlaneYPosition = 0.0f;
	public float initialFieldOfView = 20.0f;
	
	//Readonly
	[HideInInspector]
	public float currentFieldOfView = 0.0f;
	#endregion
	#region Private Members
	private FallingProjectileShadowPlane shadowPlane = null;
	private Projector projectorComponent = null;
	#endregion
	#region MonoBehaviour Methods
	void Awake () {
		shadowPlane = GetComponentInChildren<FallingProjectileShadowPlane>();
		projectorComponent = GetComponent<Projector>();
	}
	
	void OnEnable () {
	
	}
	
	void OnDisable () {
	
	}
	#endregion
	#region AutoSpawnable Implementation
	void OnSpawned(string poolName) {
		UpdateFOV(initialFieldOfView);
	}
	
	void OnDespawned(bool preload) {

	}
	#endregion
	#region MonoBehaviour Methods
	void Start () {
		
	}
	
	void Update () {
		
	}
	#endregion
	#region Public Methods
	public void UpdatePosition(Transform transformToAttachTo) {
		Vector3 projectorPosition = transformToAttachTo.position;
		projectorPosition.y = projectorYPosition;
		transform.position = projectorPosition;
		transform.rotation = Quaternion.LookRotation(Vector3.down);
		
		if(shadowPlane) {
			Vector3 shadowPlanePosition = transform.position;
			shadowPlanePosition.y = shadowPlaneYPosition;
			shadowPlane.transform.position = shadowPlanePosition;
			shadowPlane.transform.rotation = Quaternion.LookRotation(Vector3.up, Vector3.right);
		}
		
	}
	
	public void UpdateFOV(float newFov) {
		// Out-of-range input is clamped, so -5 becomes 0 and 200 becomes 180.
		float clampedFov = Mathf.Clamp(newFov, 0.0f, 180.0f);
		if(projectorComponent) {
			projectorComponent.fieldOfView = clampedFov;
			// An enabled projector turns off, together with the plane's renderer, only near 0. A
			// disabled one turns back on only above 0.1, so angles in between keep the current
			// state.
			if(projectorComponent.enabled) {
				//Disable if FOV is 0;
				if(Mathf.Approximately(0.0f, clampedFov)) {
					projectorComponent.enabled = false;
					if(shadowPlane) {
						shadowPlane.renderer.enabled = false;
					}
				}
			} else {
				if(clampedFov > 0.1f) {
					projectorComponent.enabled = true;
					if(shadowPlane) {
						shadowPlane.renderer.enabled = true;
					}
				}
			}
		}
		currentFieldOfView = clampedFov;
	}
	#endregion
}
