using UnityEngine;

/// <summary>
/// Obstacle detection collider, carries along all the data needed to do the hit detection for an obstacle.
/// It is not a parent/children of any game object, since otherwise it would inherit the size of the animation,
/// instead it follows an attach transform of the obstacle
/// </summary>
public class ObstacleDetectionCollider : MonoBehaviour {
	public enum ObstacleType {
		Roadblock,
		Manhole,
		AppleTree,
		WaterBalloon,
		HangGlider
	}
	
	public ObstacleDetectionCollider.ObstacleType obstacleType;
	
	/// <summary>
	/// The transform this one will try to follow, when a transformToFollow is setup it will copy every frame its
	/// position/rotation to this object
	/// </summary>
	[HideInInspector]
	public Transform transformToFollow;
	
	private void Awake() {
		
	}
	
	private void OnEnable() {
		
	}
	
	private void OnSpawned(string poolName) {
		
	}
	
	private void OnDespawned(bool preload) {
		
	}
	
	/// <summary>
	/// Following happens in LateUpdate so it uses the attach transform's pose after this frame's
	/// animation has been applied.
	/// </summary>
	private void LateUpdate() {
		if(transformToFollow) {
			transform.position = transformToFollow.position;
			transform.rotation = transformToFollow.rotation;
		}
	}
}
