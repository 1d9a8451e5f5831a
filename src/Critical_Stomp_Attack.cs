using UnityEngine;
using PathologicalGames;

public class Critical_Stomp_Attack : MonoBehaviour {
	private Animation cameraAnimation;
	private AnimationState cameraAnimationState;
	private Transform animationTransform;
	
	private Transform gameCameraTransform;
	
	//use these to lerp toward the anim camera position/rotation - this is important since the animation key frames are basically
	//all over the place so having a smooth transition to/from the game camera position/rotation is key to ensuring it looks good
	private Vector3 initialGameCameraPosition;
	private Quaternion initialGameCameraRotation;
	
	private string spawnedPoolName;
	
	/// <summary>
	/// The first and last 10% of the clip blend between the game camera and the animated camera.
	/// </summary>
	private float lerpRegion = 0.1f; //10% region of the animation will be blended to and from the animation
	
	private void Awake() {
		cameraAnimation = GetComponentInChildren<Animation>();
		cameraAnimationState = cameraAnimation[cameraAnimation.clip.name];
		cameraAnimationState.wrapMode = WrapMode.ClampForever;
		animationTransform = cameraAnimation.transform;
	}
	
	private void OnEnable() {
		
	}
	
	private void OnDisable() {
		
	}
	
	private void OnSpawned(string poolName) {
		spawnedPoolName = poolName;
		// Time is reset before Play because pooled instances would otherwise start where the last
		// run stopped.
		cameraAnimationState.time = 0;
		cameraAnimation.Play( cameraAnimation.clip.name ); //override with the critical mode animation
		
		gameCameraTransform = GlobalPointer.gameCamera.transform;
		initialGameCameraPosition = gameCameraTransform.position;
		initialGameCameraRotation = gameCameraTransform.rotation;
	}
	
	private void OnDespawned(bool preload) {
		if(!preload) {		
			// The camera snaps back to its pose from spawn time, with no tween.
			gameCameraTransform.position = initialGameCameraPosition;
			gameCameraTransform.rotation = initialGameCameraRotation;
		}
	}
	
	private void Start() {
	}
	
	private void Update() {
		if( cameraAnimationState.normalizedTime >= 1.0f ) {
			PoolManager.Pools[spawnedPoolName].Despawn(transform);
		}
	}
	
	//did an introduction and outro lerp has critical can happen while the game runs, here we lerp to and from the animation
	//that we do this in the late update is VERY important to ensure that the result looks good!
	private void LateUpdate() {
		float animNormalizedTime = cameraAnimationState.normalizedTime;
		
		float animLerpComplementRegion = 1.0f - lerpRegion;
		if(animNormalizedTime < lerpRegion) { //we are at the beginning of the animation -> lerp to the animation
			// At normalizedTime 0.05 this is 0.5, halfway from the game camera to the animated
			// point.
			float lerpPercentage = animNormalizedTime / lerpRegion;
			gameCameraTransform.position = Vector3.Lerp(initialGameCameraPosition, animationTransform.position, lerpPercentage);
		}
		else if(animNormalizedTime > animLerpComplementRegion) { //we are at the end of the animation -> lerp back to the normal camera
			// At normalizedTime 0.95 this is 0.5, halfway back toward the starting camera
			// position.
			float lerpPercentage = (animNormalizedTime - animLerpComplementRegion) / lerpRegion;
			gameCameraTransform.position = Vector3.Lerp(animationTransform.position, initialGameCameraPosition, lerpPercentage);
		}
		else { //set directly according to the animation
			gameCameraTransform.position = animationTransform.position;
		}
		
		// Only position is blended; rotation always follows the animation, even during the blend
		// regions.
		Vector3 cameraForward = animationTransform.TransformDirection( Vector3.forward*-1.0f );
		gameCameraTransform.rotation = Quaternion.LookRotation(cameraForward);
	}
}
