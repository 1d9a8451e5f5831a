using UnityEngine;

/// <summary>
/// Obstacle Shadow Logic lets a shadow projector follow a object, think a roadblock laser, takes the transform, sets the shadow
/// the closer to the ground, sets the projector angle and position so that it looks its in the right spot
/// </summary>
public class ObstacleShadowLogic : MonoBehaviour {
	
	/// <summary>
	/// The transform to follow.
	/// </summary>
	public Transform transformToFollow;
	
	/// <summary>
	/// The shadow projector.
	/// </summary>
	public Projector shadowProjector;
	
	/// <summary>
	/// max and min projector fov
	/// </summary>
	public float maxProjectorFov = 45;
	public float minProjectorFov = 30;
	
	/// <summary>
	/// The minimum and maximum y distance where its relevant for this logic
	/// </summary>
	public float minYDistance = 0.45f;
	public float maxYDistance = 2;
	
	private void Awake() {
		
	}
	
	private void OnEnable() {
		
	}
	
	private void OnDisable() {
		
	}
	
	private void Start() {
		
	}
	
	private void LateUpdate() {
		if(!transformToFollow || !shadowProjector) return;
		
		//first calculate alpha based on height of object from ground
		float yPosition = transformToFollow.transform.position.y;
		// Height is clamped so alpha stays between 0 and 1: at y 0.45 or lower alpha is 1, at y 2
		// or higher it is 0.
		yPosition = Mathf.Clamp(yPosition, minYDistance, maxYDistance);	
		// For example y 1.225 with the defaults gives alpha 1 - 0.775/1.55 = 0.5, so a fov of
		// 37.5.
		float alpha = 1-((yPosition - minYDistance) / (maxYDistance - minYDistance));
		
		//now calculate fov from alpha of above
		float fov = Mathf.Lerp(this.minProjectorFov, this.maxProjectorFov, alpha);
		shadowProjector.fieldOfView = fov;
		
		//after FOV is setup move should be done on the fov
		Vector3 projectorPosition = shadowProjector.transform.position;
		
		// Only x and z follow the object; the projector's own height is left as it is.
		projectorPosition.x = transformToFollow.position.x;
		projectorPosition.z = transformToFollow.position.z;
		
		shadowProjector.transform.position = projectorPosition;
		
	}
}
