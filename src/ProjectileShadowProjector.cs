/*
 * Keeps a Projector's x and z on a followed transform and widens its field of view as the target
 * gets lower. Nothing happens until transformToFollow is set and UpdatePosition is called, and
 * pool spawn and despawn both clear the target.
 */
using UnityEngine;

public class ProjectileShadowProjector : MonoBehaviour {
	#region Public Fields
	[HideInInspector]
	public Transform transformToFollow = null;
	public float minYDistance = 0.0f;
	public float maxYDistance = 2.0f;
	public float minProjectorFov = 30.0f;
	public float maxProjectorFov = 50.0f;
	#endregion
	#region Private/Protected Members
	private Projector shadowProjector = null;
	#endregion
	#region MonoBehaviour Methods
	void Awake () {
		shadowProjector = GetComponent<Projector>();
	}
	#endregion
	#region AutoSpawnable Implementation
	void OnSpawned(string poolName) { 
		transformToFollow = null;
	}
	
	
	void OnDespawned(bool preload) {
		transformToFollow = null;
	}
	#endregion
	#region Public methods
	public void UpdatePosition() {
		if(!transformToFollow || !shadowProjector) {
			return;
		}
		Vector3 objectPosition = transformToFollow.position;
		float yDistance = objectPosition.y;
		//prevent value outside of range
		yDistance = Mathf.Clamp(yDistance, minYDistance, maxYDistance);
		// Height maps inversely to angle. With the defaults, y 0 gives an invLerp of 1 and a fov
		// of 50, y 1 gives 0.5 and 40, and y 2 or more gives 30.
		float invLerp = 1.0f - (yDistance - minYDistance) / (maxYDistance - minYDistance);
		float projectorFov = Mathf.Lerp(minProjectorFov, maxProjectorFov, invLerp);
		shadowProjector.fieldOfView = projectorFov;
		
		// The projector keeps its own y.
		Vector3 desiredPosition = shadowProjector.transform.position;
		desiredPosition.x = objectPosition.x;
		desiredPosition.z = objectPosition.z;		
		shadowProjector.transform.position = desiredPosition;
	}
	#endregion
}
